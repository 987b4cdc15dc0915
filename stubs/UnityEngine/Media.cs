// Stand-in for the game engine's media, rendering, physics and platform types (UnityEngine): audio, animators, sprites, cameras, Social and the Android bridge.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class AudioListener
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Prints the clip's name where a speaker would play it, unless the listener is paused or silent.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (AudioListener.pause || AudioListener.volume <= 0) return;
            Console.WriteLine(clip == null ? "PlayOneShot was called with a null AudioClip." : "[sound] " + clip.name);
        }
    }

    public class AnimationClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; } = new AnimationClip[0];
    }

    /// <summary>
    /// Keeps its bool parameters and the triggers set on it.
    /// </summary>
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal readonly List<string> triggers = new List<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; } = new Material();
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = position, direction = Vector3.forward };
        }
    }

    /// <summary>
    /// The scene holds no colliders, so no ray hits anything.
    /// </summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// The phone's Java side is not here: each static call is printed, which is the native dialog on this machine.
    /// </summary>
    public class AndroidJavaClass : IDisposable
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("[native] " + className + "." + methodName + "(" + string.Join(", ", Array.ConvertAll(args, arg => arg == null ? "null" : arg is string ? "\"" + arg + "\"" : arg.ToString())) + ")");
        }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}
