// Starts the game on the stand-in host: opens the scene and plays it for the seconds given (60 by default),
// printing the log, the shark's position every few seconds and each EventMessage.
using System;
using System.Globalization;
using System.IO;
using Survival.Ai.Shark;
using Survival.Signals;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60f;
            var scene = Scene.Open(Path.Combine(Path.GetTempPath(), "survival-" + Guid.NewGuid().ToString("N")));
            scene.Container.Resolve<EventMessage>().Listen((uid, type) =>
                Console.WriteLine($"[{Time.time:0.0}s] EventMessage {uid} {type}"));
            var shark = scene.Container.Resolve<Shark>();
            var next = 0f;
            Scene.Play(seconds, time =>
            {
                if (time < next) return;
                next += 5f;
                Console.WriteLine($"[{time:0.0}s] shark at {shark.transform.position}, waypoint {shark.CurrentWaypoint}");
            });
        }
    }
}
