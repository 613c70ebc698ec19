// Stand-in for Unity's UnityEngine engine API (not served by any registry): Camera, Canvas, Animator, AudioSource, AudioClip, Sprite, Handheld, Time, Screen, Debug, Gizmos, Application, inspector attributes. Animator, AudioSource and Handheld keep what they are given for a run to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView = 60f;
    public static Camera main => World.objects.Where(g => g.IsLive && g.CompareTag("MainCamera")).SelectMany(g => g.comps).OfType<Camera>().FirstOrDefault(c => c.enabled);
    // From the camera through the screen point: the centre goes along its forward, others tilt by the vertical field of view.
    public Ray ScreenPointToRay(Vector3 pos)
    {
        float h = Screen.height / 2f, tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        return new Ray(transform.position, transform.rotation * new Vector3((pos.x - Screen.width / 2f) / h * tan, (pos.y - h) / h * tan, 1f));
    }
}

// The UI root: its UI elements live under it; nothing is drawn.
public class Canvas : Behaviour { }

public class Animator : Behaviour
{
    [NonSerialized] readonly Dictionary<string, object> values = new();
    // Not Unity's, for a run to read: every SetTrigger and Play, in order, and the state last played.
    [NonSerialized] public readonly List<string> Triggers = new(), Played = new();
    [field: NonSerialized] public string CurrentState { get; private set; }
    T Get<T>(string name) => values.TryGetValue(name, out var v) && v is T t ? t : default;
    public void SetBool(string name, bool value) => values[name] = value;
    public bool GetBool(string name) => Get<bool>(name); // a set trigger reads true, as in Unity
    public void SetInteger(string name, int value) => values[name] = value;
    public int GetInteger(string name) => Get<int>(name);
    public void SetFloat(string name, float value) => values[name] = value;
    public float GetFloat(string name) => Get<float>(name);
    public void SetTrigger(string name) { values[name] = true; Triggers.Add(name); }
    public void ResetTrigger(string name) => values[name] = false;
    public void Play(string stateName) { CurrentState = stateName; Played.Add(stateName); }
}

public class AudioClip : Object { }
public class Sprite : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public float volume = 1f;
    [field: NonSerialized] public bool isPlaying { get; private set; }
    // Not Unity's, for a run to read: paused by Pause(), how often Play() ran, the clips given to PlayOneShot.
    [field: NonSerialized] public bool Paused { get; private set; }
    [field: NonSerialized] public int PlayCount { get; private set; }
    [NonSerialized] public readonly List<AudioClip> OneShots = new();
    public void Play() { isPlaying = true; Paused = false; PlayCount++; }
    public void Stop() => isPlaying = Paused = false;
    public void Pause() { if (isPlaying) { isPlaying = false; Paused = true; } }
    public void UnPause() { if (Paused) { isPlaying = true; Paused = false; } }
    public void PlayOneShot(AudioClip clip) => OneShots.Add(clip);
}

public static class Handheld
{
    public static int VibrateCount { get; internal set; } // not Unity's: calls since the world was loaded
    public static void Vibrate() => VibrateCount++;
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static int frameCount { get; internal set; }
}

public static class Screen
{
    public static int width => 1920;
    public static int height => 1080;
}

public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine("[Log] " + message);
    public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
    public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
    public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
}

public static class Gizmos
{
    public static void DrawSphere(Vector3 center, float radius) { } // editor drawing in Unity: nothing to do here
}

public static class Application
{
    static string path = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
    public static string persistentDataPath { get { Directory.CreateDirectory(path); return path; } set => path = value; } // the host may set it
    public static bool isPlaying => true;
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute(string header) : Attribute { public readonly string header = header; }
[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute(string tooltip) : Attribute { public readonly string tooltip = tooltip; }
[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute(float min, float max) : Attribute { public readonly float min = min, max = max; }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute(float height) : Attribute { public readonly float height = height; public SpaceAttribute() : this(8f) { } }
[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
// AddComponent adds the required components first when they are missing.
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent(Type t0, Type t1 = null, Type t2 = null) : Attribute { public Type m_Type0 = t0, m_Type1 = t1, m_Type2 = t2; }
