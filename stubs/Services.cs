// Stand-in for the Unity engine's services (UnityEngine, UnityEngine.SceneManagement):
// time, input, cursor, log, data folder, JSON, attributes and the build list of scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each frame is a fixed 0.02 s here; Unity's deltaTime is the measured time of the last
        /// frame.
        /// </summary>
        public const float frameTime = 0.02f;
        public static float timeScale = 1;
        public static float deltaTime => frameTime * timeScale;
    }

    public enum KeyCode { Space, Escape }

    // What the host says is pressed, held or moved in the current frame.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseButtons = new HashSet<int>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<int> mouseButtonsBefore = new HashSet<int>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // pressed in this frame, not held since the frame before
        public static bool GetMouseButtonDown(int button) => mouseButtons.Contains(button) && !mouseButtonsBefore.Contains(button);

        internal static void NextFrame()
        {
            mouseButtonsBefore.Clear();
            mouseButtonsBefore.UnionWith(mouseButtons);
            Clear();
        }

        public static void Clear()
        {
            keysDown.Clear();
            mouseButtons.Clear();
            axes.Clear();
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // UNITY_PERSISTENT_DATA_PATH points it elsewhere
        public static string persistentDataPath => Directory.CreateDirectory(
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program")).FullName;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new InstanceID() } };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        // a reference to an object is written as {"instanceID": N} and not read back
        class InstanceID : JsonConverter<GameObject>
        {
            public override GameObject Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                reader.Skip();
                return null;
            }

            public override void Write(Utf8JsonWriter writer, GameObject value, JsonSerializerOptions options)
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value.GetInstanceID());
                writer.WriteEndObject();
            }
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class WaitForEndOfFrame { }

    public class ScriptableObject : Object { }

    public class Texture2D : Object { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        // the scene names of the build, set by the host
        public static string[] buildList = { };
        static int active;

        // set by LoadScene, even of the active scene; the host then loads the scene anew, as Unity does on the next frame
        public static bool loading;

        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = buildList[active] };

        public static void LoadScene(int sceneBuildIndex) => (active, loading) = (sceneBuildIndex, true);

        /// <summary>
        /// An unknown name gives index -1 here, and GetActiveScene then throws; Unity logs an error
        /// and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(buildList, sceneName));
    }
}
