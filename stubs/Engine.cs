// Stand-in for the Unity engine's services and plain components: Time, Debug, PlayerPrefs (kept in
// memory), Input (the mouse button, set by the host), Application, the inspector attributes,
// Animator, AnimationCurve, Canvas, CanvasGroup and the audio classes. No renderer, no device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine($"Error: {message}");
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new();

        public static float GetFloat(string key, float default_value = 0f) => _values.TryGetValue(key, out object value) ? (float)value : default_value;
        public static int GetInt(string key, int default_value = 0) => _values.TryGetValue(key, out object value) ? (int)value : default_value;
        public static void SetFloat(string key, float value) => _values[key] = value;
        public static void SetInt(string key, int value) => _values[key] = value;
        public static bool HasKey(string key) => _values.ContainsKey(key);
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which writes the prefs to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => _values.Clear();
    }

    public static class Input
    {
        private static readonly bool[] _mouseButtons = new bool[3];

        public static bool GetMouseButton(int button) => _mouseButtons[button];

        /// <summary>The host's part: the player presses or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool is_held) => _mouseButtons[button] = is_held;
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host ends its loop on it.</summary>
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();

        internal static void Reset() => quitting = null;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> _bools = new();
        public bool keepAnimatorStateOnDisable;

        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;
    }

    public class AnimationCurve { }

    public class Canvas : Component
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which updates every canvas's layout at once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new();

        /// <summary>
        /// Always returns true in this stub, unlike Unity, which returns false when the mixer
        /// exposes no parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name, out value);
    }
}
