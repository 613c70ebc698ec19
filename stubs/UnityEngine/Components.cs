// Stand-in for Unity's UnityEngine engine API (not served by any registry): Camera, Canvas, Animator, AudioSource, AudioClip, Sprite, Handheld, Time, Screen, Debug, Gizmos, Application and the inspector attributes. Animator, AudioSource and Handheld keep what they are given so a run can read it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView = 60f;
    public static Camera main => World.objects.Where(g => g.IsLive && g.CompareTag("MainCamera"))
        .SelectMany(g => g.comps).OfType<Camera>().FirstOrDefault(c => c.enabled);

    // From the camera's position through the screen point; the centre is the camera's forward (vertical field of view).
    public Ray ScreenPointToRay(Vector3 pos)
    {
        float half = Screen.height / 2f, tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        var local = new Vector3((pos.x - Screen.width / 2f) / half * tan, (pos.y - half) / half * tan, 1f);
        return new Ray(transform.position, transform.rotation * local);
    }
}

/// <summary>UI root: holds UI elements in its hierarchy; draws nothing here.</summary>
public class Canvas : Behaviour { }

public class Animator : Behaviour
{
    [NonSerialized] readonly Dictionary<string, bool> bools = new();
    [NonSerialized] readonly Dictionary<string, int> ints = new();
    [NonSerialized] readonly Dictionary<string, float> floats = new();
    /// <summary>Not Unity's: every SetTrigger and Play call, in order, for a run to read.</summary>
    [NonSerialized] public readonly List<string> Triggers = new(), Played = new();
    /// <summary>Not Unity's: the state last given to Play.</summary>
    [field: NonSerialized] public string CurrentState { get; private set; }

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v; // a trigger reads as a bool, as in Unity
    public void SetInteger(string name, int value) => ints[name] = value;
    public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    public void SetTrigger(string name) { bools[name] = true; Triggers.Add(name); }
    public void ResetTrigger(string name) => bools[name] = false;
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
    /// <summary>Not Unity's: paused by Pause().</summary>
    [field: NonSerialized] public bool Paused { get; private set; }
    /// <summary>Not Unity's: clips given to PlayOneShot, in order; and how often Play() was called.</summary>
    [NonSerialized] public readonly List<AudioClip> OneShots = new();
    [field: NonSerialized] public int PlayCount { get; private set; }

    public void Play() { isPlaying = true; Paused = false; PlayCount++; }
    public void Stop() { isPlaying = false; Paused = false; }
    public void Pause() { if (isPlaying) { isPlaying = false; Paused = true; } }
    public void UnPause() { if (Paused) { isPlaying = true; Paused = false; } }
    public void PlayOneShot(AudioClip clip) => OneShots.Add(clip);
}

public static class Handheld
{
    /// <summary>Not Unity's: how often Vibrate was called since the world was loaded.</summary>
    public static int VibrateCount { get; internal set; }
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
    /// <summary>Editor-only drawing in Unity: nothing to draw here, does nothing.</summary>
    public static void DrawSphere(Vector3 center, float radius) { }
}

public static class Application
{
    static string path = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
    /// <summary>A folder (created when asked for); the host may set another.</summary>
    public static string persistentDataPath { get { Directory.CreateDirectory(path); return path; } set => path = value; }
    public static bool isPlaying => true;
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) => this.header = header; }
[AttributeUsage(AttributeTargets.Field)]
public sealed class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) => this.tooltip = tooltip; }
[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() : this(8f) { } public SpaceAttribute(float height) => this.height = height; }
[AttributeUsage(AttributeTargets.Class)]
public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
/// <summary>AddComponent adds the required components first when missing.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) => m_Type1 = requiredComponent2;
    public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) => m_Type2 = requiredComponent3;
}

