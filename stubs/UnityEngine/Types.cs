// Stand-in for the Unity engine (UnityEngine): its values, statics, assets, yield instructions and
// WWW. There is no screen, sound or input device: those keep their state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        /// <summary>
        /// From min up to but not including max; min when max is not above it.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? s_Random.Next(min, max) : min;
        }

        public static float value => (float)s_Random.NextDouble();
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub, where Unity gives the time the last
        /// frame really took.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static int targetFrameRate;
        public static bool runInBackground;
        /// <summary>
        /// Fixed in this stub; Unity reads the identifier from the build's player settings.
        /// </summary>
        public static string identifier => "com.DefaultCompany.SlotGame";
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3,
        AutoRotation = 5,
    }

    public static class Screen
    {
        private static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;

        /// <summary>
        /// Start at 1080 by 1920 and change only when orientation swaps them, unlike Unity, which
        /// reports the real display size.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static bool autorotateToPortrait;
        public static bool autorotateToPortraitUpsideDown;
        public static bool autorotateToLandscapeLeft;
        public static bool autorotateToLandscapeRight;

        /// <summary>
        /// Portrait makes the screen taller than wide, a landscape value wider than tall;
        /// AutoRotation keeps it as it is.
        /// </summary>
        public static ScreenOrientation orientation
        {
            get { return s_Orientation; }
            set
            {
                s_Orientation = value;
                bool portrait = value == ScreenOrientation.Portrait;
                if (value != ScreenOrientation.AutoRotation && portrait != width < height)
                {
                    int w = width;
                    width = height;
                    height = w;
                }
            }
        }
    }

    /// <summary>
    /// Kept in a file under Application.persistentDataPath, written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> s_Values;

        private static string filePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, int> values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(filePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(filePath)) : new Dictionary<string, int>();
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(filePath, JsonSerializer.Serialize(values));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A prefab the host registered under that path; for an asset type, a blank placeholder of
        /// that name (there is no art).
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!Engine.s_Resources.TryGetValue(path, out Object found) && !typeof(Component).IsAssignableFrom(typeof(T)))
            {
                found = (Object)Activator.CreateInstance(typeof(T), true);
                found.name = path;
                Engine.s_Resources[path] = found;
            }
            return found as T ?? (found as GameObject)?.GetComponent<T>();
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// Play, Stop and PlayOneShot have empty bodies in this stub, so no clip sounds; Unity
        /// plays the clip through the source.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Canvas : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// A coroutine yielding one waits each frame while keepWaiting holds.
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// A real HTTP GET that finishes in the background; error is set when it failed.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        private readonly Task<string> m_Request;

        public WWW(string url)
        {
            m_Request = Networking.UnityWebRequest.Get(url);
        }

        public override bool keepWaiting => !m_Request.IsCompleted;

        public string error => m_Request.IsCompleted && !m_Request.IsCompletedSuccessfully ? m_Request.Exception?.GetBaseException().Message ?? "cancelled" : null;
    }
}

namespace UnityEngine.Networking
{
    internal static class UnityWebRequest
    {
        private static readonly System.Net.Http.HttpClient s_Client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        internal static Task<string> Get(string url)
        {
            return s_Client.GetStringAsync(url);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads from the host's build list at the end of the frame (Engine.AddScene).
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.QueueLoad(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.QueueLoad(sceneName);
        }
    }
}
