/*
 * Turns text commands into player input for the built scene: each command becomes a click, a tap,
 * a native-dialog button, a pause change or a run of frames. Each input that is carried out is
 * followed by at least one frame of 1/30 s, so its effects land before the next command. Button
 * listeners and dialog actions run inside Handle, so an exception there is logged through
 * EnginePlayer and the run goes on. Find and Show both walk ScreenManager's screens array, and
 * Show prints each active screen with the active children below it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the scene as the engine player does: frames of 1/30 s, the player's clicks and taps, the
/// native dialog's buttons, going to the background, and the screen shown as text.
/// </summary>
public static class Host
{
    public const float FrameSeconds = 1f / 30;

    public static void Frame()
    {
        EnginePlayer.RunFrame(FrameSeconds);
    }

    public static void Wait(float seconds)
    {
        // Rounds to the nearest whole frame: 0.5 s gives 15 frames, 1 s gives 30, and 0.01 s gives
        // none.
        for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0; i--)
        {
            Frame();
        }
    }

    /// <summary>Clicks a button by its path, such as Home/play_button; refused if it is hidden or not interactable.</summary>
    public static bool Click(string path)
    {
        GameObject target = Find(path);
        Button button = target == null ? null : target.GetComponent<Button>();
        // A null target covers an unknown screen or child; activeInHierarchy also refuses a button
        // inside a hidden screen or parent.
        if (button == null || !target.activeInHierarchy || !button.interactable)
        {
            Console.WriteLine("(cannot click " + path + ")");
            return false;
        }
        EventSystem.current.SetSelectedGameObject(target);
        Handle(button.onClick.Invoke);
        // One frame follows the handler, so work it starts for the next frame has run before the
        // next command is read.
        Frame();
        return true;
    }

    /// <summary>A press on the screen, away from any button.</summary>
    public static void Tap()
    {
        EnginePlayer.Press();
        Frame();
        Frame();
    }

    /// <summary>Presses the native dialog's positive or negative button.</summary>
    public static void DialogButton(bool positive)
    {
        PlatformDialog receiver = UnityEngine.Object.FindObjectOfType<PlatformDialog>();
        Handle(() =>
        {
            // PlatformDialog clears both stored actions before running one, so a second ok or
            // cancel for the same dialog runs nothing.
            if (positive) receiver.OnSubmit("");
            else receiver.OnCancel("");
        });
        Frame();
    }

    public static void Pause(bool background)
    {
        EnginePlayer.SendApplicationPause(background);
        Frame();
    }

    /// <summary>Each screen and dialog shown, with its visible texts, images and buttons.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (BaseScreen shown in ScreenManager.SharedInstance().screens)
        {
            if (!shown.gameObject.activeInHierarchy) continue;
            screen.AppendLine("[" + shown.name + "]");
            Describe(shown.transform, "", screen);
        }
        return screen.ToString();
    }

    public static void Run(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            // Only the first space splits: "click Game Play/pause_button" gives the command click
            // and the path Game Play/pause_button, so screen names with spaces still work.
            string[] words = line.Split(' ', 2);
            switch (words[0])
            {
                case "click": Click(words.Length > 1 ? words[1] : ""); break;
                case "tap": Tap(); break;
                // With no number it waits one second; the invariant culture makes 0.5 parse the
                // same under any locale.
                case "wait": Wait(float.Parse(words.Length > 1 ? words[1] : "1", CultureInfo.InvariantCulture)); break;
                case "show": Console.Write(Show()); break;
                case "ok": DialogButton(true); break;
                case "cancel": DialogButton(false); break;
                case "background": Pause(true); break;
                case "foreground": Pause(false); break;
                case "quit": return;
                default: Console.WriteLine("commands: click <path>, tap, wait <seconds>, show, ok, cancel, background, foreground, quit"); break;
            }
        }
    }

    private static void Handle(Action action)
    {
        try
        {
            action();
        }
        catch (Exception exception)
        {
            EnginePlayer.LogError(exception);
        }
    }

    /// <summary>A screen's object by its path, such as Home/play_button, shown or not.</summary>
    public static GameObject Find(string path)
    {
        // The first segment names the screen and Transform.Find takes the rest: Home alone gives
        // the screen itself, and Game Play/Photo Holder/Type1/Photo4 gives a photo; only the first
        // screen with that name is searched.
        string[] parts = path.Split('/', 2);
        foreach (BaseScreen screen in ScreenManager.SharedInstance().screens)
        {
            if (screen.name != parts[0]) continue;
            Transform found = parts.Length > 1 ? screen.transform.Find(parts[1]) : screen.transform;
            return found == null ? null : found.gameObject;
        }
        return null;
    }

    private static void Describe(Transform parent, string path, StringBuilder screen)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            if (!child.activeSelf) continue;
            string name = path + child.name;
            Text text = child.GetComponent<Text>();
            Image image = child.GetComponent<Image>();
            Button button = child.GetComponent<Button>();
            Animator animator = child.GetComponent<Animator>();
            if (text != null) screen.AppendLine("  " + name + ": " + text.text);
            if (image != null && image.sprite != null)
            {
                screen.AppendLine("  " + name + " [" + image.sprite.name + "]" + (image.color.r < 1 ? " " + image.color : ""));
            }
            else if (button != null) screen.AppendLine("  " + name + " (button)" + (button.interactable ? "" : " disabled"));
            if (animator != null && animator.bools.Count > 0)
            {
                foreach (var parameter in animator.bools) screen.AppendLine("  " + name + ": " + parameter.Key + "=" + (parameter.Value ? "on" : "off"));
            }
            // Children get the parent's path plus a slash, so each printed name is a path that
            // Find and Click accept after the screen name.
            Describe(child.transform, name + "/", screen);
        }
    }
}
