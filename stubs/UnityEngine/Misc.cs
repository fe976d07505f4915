// Stands in for the Unity engine: Application, Debug, JsonUtility, Sprite, AudioClip, Animator, Rigidbody2D, AudioSource, WWW.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>UNITY_PERSISTENT_DATA_PATH if set, else ~/.config/unity3d/Game; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>Asks the host to end (Engine.QuitRequested).</summary>
        public static void Quit() { Engine.QuitRequested = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    /// <summary>The game's log, on standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    /// <summary>Public fields (not properties), through System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = Options();

        static JsonSerializerOptions Options()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                    if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
            });
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                TypeInfoResolver = resolver,
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            };
        }

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    /// <summary>Blank art: only a name.</summary>
    public class Sprite : Object { }

    /// <summary>A blank sound: only a name.</summary>
    public class AudioClip : Object { }

    /// <summary>No animation runs: keeps the last trigger.</summary>
    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) { lastTrigger = name; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }

    /// <summary>No physics.</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    /// <summary>No sound device: remembers the last clip played.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;
        public AudioClip clip;

        public AudioClip lastPlayed { get; private set; }

        public void Play() { lastPlayed = clip; }

        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }

    /// <summary>Sends nothing: done at once, with empty text.</summary>
    public class WWW
    {
        public WWW(string url, WWWForm form) { }

        public string text { get { return ""; } }
    }

    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }

        public void AddBinaryData(string fieldName, byte[] contents) { }
    }
}

namespace UnityEngine.Networking
{
    // The game only names this namespace; a namespace with no type in it does not exist for another assembly.
    static class NetworkingNamespace { }
}
