using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene with its own saved data, by its buttons and frames, and reads
/// what the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Console.SetOut(output);
        EnginePlayer.Errors.Clear();
        Boot();
    }

    /// <summary>Loads the scene anew over the same saved data and runs its first frame.</summary>
    protected void Boot(Action beforeFirstFrame = null)
    {
        GameOverScreen.count = 0;
        SceneBuilder.Build(prefsFile);
        if (beforeFirstFrame != null) beforeFirstFrame();
        Host.Frame();
    }

    public void Dispose()
    {
        EnginePlayer.EndScene();
        Console.SetOut(console);
        File.Delete(prefsFile);
        Assert.Empty(EnginePlayer.Errors);
    }

    protected string Log { get { return output.ToString(); } }

    protected static GameConfiguration Config { get { return GameUtility.GetGameConfiguration(); } }

    protected static bool Shown(string path)
    {
        return Host.Find(path).activeInHierarchy;
    }

    protected static string TextOf(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    protected static void Save(Action<GameConfiguration> change)
    {
        GameConfiguration config = Config;
        change(config);
        GameUtility.Save(config);
    }

    /// <summary>From Home to a running level: play, the train arrives, a tap, the countdown and the shoot.</summary>
    protected static void StartLevel(int level)
    {
        Save(config => config.currentLevel = level);
        Host.Click("Home/play_button");
        Host.Wait(3.5f);
        Host.Tap();
        Host.Wait(3);
    }

    /// <summary>The photos of the current level's grid that are shown.</summary>
    protected static List<Image> Photos()
    {
        List<Image> photos = new List<Image>();
        string grid = "Game Play/Photo Holder/Type" + LevelManager.SharedInstance().currentLevel.type;
        for (int i = 1; i <= 12; i++)
        {
            GameObject photo = Host.Find(grid + "/Photo" + i);
            if (photo != null && photo.activeSelf) photos.Add(photo.GetComponent<Image>());
        }
        return photos;
    }

    /// <summary>The path of the first photo shown that is, or is not, the odd one.</summary>
    protected static string Photo(bool correct)
    {
        Image photo = Photos().Find(image => image.sprite.name.StartsWith("correct") == correct);
        return "Game Play/Photo Holder/Type" + LevelManager.SharedInstance().currentLevel.type + "/" + photo.name;
    }

    /// <summary>Picks wrong photos, then lets the next frame see the time run out.</summary>
    protected static void LoseByWrongPicks(int picks)
    {
        for (int i = 0; i < picks; i++) Host.Click(Photo(false));
        Host.Frame();
    }

    protected static int TimeLeft
    {
        get { return int.Parse(TextOf("Game Play/Timer")); }
    }
}
