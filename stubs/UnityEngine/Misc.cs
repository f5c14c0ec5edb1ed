// Stand-in for Unity's UnityEngine (engine host): Application, Screen, Time, Debug, attributes, assets, audio, sprites, CanvasGroup, SceneManager.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// Always English in this stub, while Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        // Under the user's local data folder, read on each get so HOME / XDG_DATA_HOME changes move it.
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "MimicKnight");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => EngineLoop.quit = true;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public enum SystemLanguage { English, Japanese }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 × 1920 in this stub, while Unity reports the actual screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step of one frame at EngineLoop.fps, while Unity measures each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime => 1f / EngineLoop.fps;
        public static float time => (float)EngineLoop.now;
        /// <summary>
        /// The same loop clock as time in this stub, while Unity's value counts real time since
        /// startup.
        /// </summary>
        public static float realtimeSinceStartup => (float)EngineLoop.now;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Stop are empty, so nothing is emitted, unlike Unity's ParticleSystem.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    // Sound is a log line: "BGM: name" on Play, "SFX: name" on PlayOneShot.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("BGM: " + clip?.name);
        }

        public void Stop() => isPlaying = false;

        /// <summary>
        /// volumeScale is ignored and only the clip name is logged, while Unity plays the clip
        /// scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Debug.Log("SFX: " + clip?.name);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame the current scene is destroyed and the named one built.
        public static void LoadScene(string sceneName) => EngineLoop.nextScene = sceneName;
    }
}
