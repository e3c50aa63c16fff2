// Stand-in for Unity's runtime services: Time, Screen, Input, Application, Debug, Gizmos, Resources,
// PlayerPrefs (in memory), Shader and Material. There is no art or sound here: Resources gives a
// blank clip of the asked name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = Engine.FrameTime;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedTime { get { return (float)Engine.s_FixedTime; } }
    }

    /// <summary>
    /// Settable, so the host can stand in for a phone of any shape.
    /// </summary>
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Japanese, Korean, Spanish }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static void OpenURL(string url)
        {
            Engine.Print("[url] " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print("[log] " + message);
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return typeof(T) == typeof(AudioClip) ? (T)(Object)new AudioClip { name = path } : null;
        }

        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void DeleteAll() { s_Values.Clear(); }
    }

    /// <summary>
    /// Every shader is taken to be in the build.
    /// </summary>
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
