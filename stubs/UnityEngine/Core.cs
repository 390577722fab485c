// Stands in for UnityEngine's Debug, Time, Application, TextAsset and the inspector attributes.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>One line each to Console.Out.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        /// <summary>
        /// The context is dropped; Unity uses it to link the message to that object.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        /// <summary>
        /// Only the exception's type name, message and first stack-trace line are written, where
        /// Unity logs the whole trace.
        /// </summary>
        public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message
            + " | " + (exception.StackTrace ?? "").Split('\n')[0].Trim());
        public static void LogException(Exception exception, Object context) => LogException(exception);
    }

    /// <summary>Game time: a fixed 0.02 s a frame (times timeScale).</summary>
    public static class Time
    {
        public static float time => (float)World.time;
        public static float deltaTime => (float)(World.FrameSeconds * World.timeScale);
        public static float unscaledDeltaTime => (float)World.FrameSeconds;
        public static float timeScale { get => World.timeScale; set => World.timeScale = value; }
        public static int frameCount => World.frame;
    }

    public static class Application
    {
        /// <summary>Stands in for the device's browser: logs the address only.</summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        /// <summary>The host's folder (Host.PersistentDataPath); made if missing, as Unity's always exists.</summary>
        public static string persistentDataPath => Directory.CreateDirectory(World.persistentDataPath).FullName;
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public readonly float height;
        public SpaceAttribute() : this(8f) { }
        public SpaceAttribute(float height) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
