// Stand-in for Unity's UnityEngine engine API (not served by any registry): Camera, Canvas, Animator, AudioSource, AudioClip, Sprite, Handheld, Time, Screen, Debug, Gizmos, Application, inspector attributes. Animator, AudioSource and Handheld keep what they are given for a run to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
    public static Camera main => World.objects.Where(g => g.IsLive && g.CompareTag("MainCamera")).SelectMany(g => g.comps).OfType<Camera>().FirstOrDefault(c => c.enabled);
    // From the camera along its forward: the game only asks for the screen's centre.
    public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.forward);
}

// The UI root: its UI elements live under it; nothing is drawn.
public class Canvas : Behaviour { }

public class Animator : Behaviour
{
    [NonSerialized] readonly Dictionary<string, object> values = new();
    T Get<T>(string name) => values.TryGetValue(name, out var v) && v is T t ? t : default;
    public void SetBool(string name, bool value) => values[name] = value;
    public bool GetBool(string name) => Get<bool>(name); // a set trigger reads true, as in Unity
    public void SetInteger(string name, int value) => values[name] = value;
    public int GetInteger(string name) => Get<int>(name);
    public void SetTrigger(string name) => values[name] = true;
}

public class AudioClip : Object { }
public class Sprite : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    [field: NonSerialized] public bool isPlaying { get; private set; }
    [NonSerialized] bool paused; // by Pause(), for UnPause()
    public void Play() { isPlaying = true; paused = false; }
    public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
    public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
    [NonSerialized] public readonly List<AudioClip> OneShots = new(); // not Unity's: what PlayOneShot played, for a run to read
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
    public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
}

public static class Gizmos
{
    public static void DrawSphere(Vector3 center, float radius) { } // editor drawing in Unity: nothing to do here
}

public static class Application
{
    static string path = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
    public static string persistentDataPath { get { Directory.CreateDirectory(path); return path; } set => path = value; } // the host may set it
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }
