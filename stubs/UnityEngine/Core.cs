// Stand-in for the engine, written for this project: not the real engine. Static services:
// time, input, application paths, logging, resources and the cursor.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameStep * Engine.timeScale;
        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = value < 0f ? 0f : value;
        }
    }

    public enum KeyCode { BackQuote = 96, Return = 13 }

    /// <summary>Keys and mouse buttons pressed by the host are down during the next frame only.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.KeyDown(key);
        public static bool GetMouseButtonDown(int button) => Engine.MouseDown(button);
        public static Vector3 mousePosition => Engine.MousePosition;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public enum RuntimePlatform { LinuxPlayer, WebGLPlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url) => Console.Out.WriteLine("Application.OpenURL: " + url);

        public static void Quit()
        {
            Console.Out.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }

        /// <summary>GAME_PERSISTENT_DATA_PATH, else a card-game-data folder in local application data; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "card-game-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>GAME_STREAMING_ASSETS_PATH, else StreamingAssets beside the program.</summary>
        public static string streamingAssetsPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_STREAMING_ASSETS_PATH");
                return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "StreamingAssets") : p;
            }
        }
    }

    /// <summary>Writes to the console; errors are also kept in Engine.Errors.</summary>
    public static class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));

        public static void LogError(object message)
        {
            string text = Text(message);
            Console.Out.WriteLine("Error: " + text);
            Engine.Errors.Add(text);
        }
    }

    /// <summary>Art, sound and video are missing: each request gives a blank placeholder named after the path.</summary>
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type)
                || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            if (loaded.TryGetValue((path, type), out Object o) && o) return (T)o;
            o = (Object)Activator.CreateInstance(type, true);
            o.name = path;
            if (o is Sprite sprite) sprite.m_Texture = Load<Texture2D>(path);
            loaded[(path, type)] = o;
            return (T)o;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>No layout here: the local point is the screen point.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint;
            return true;
        }
    }
}
