/*
 * Follows the shark through the example scene: patrol, hunting a player in the water, raids on
 * constructions, and pause. It also checks that a new player is left alone until the spear is
 * crafted. The constructor logs every event message as uid and type, so tests can wait on the
 * raid's messages and assert them. SharkManager keeps the bite count that drives the bite rate,
 * and the count survives a save.
 */
using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Construct.Model;
using Markers.Signals;
using Save.Models;
using Statistics;
using Statistics.Signals;
using Survival.Ai.Raft;
using Survival.Ai.Shark;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using Xunit;
using Scene = Example.Scene;

namespace Survival.Tests
{
    public class SharkTests
    {
        private readonly Scene _scene = Game.Open();
        private readonly List<string> _messages = new();

        public SharkTests()
        {
            // Registered before each test runs, so the log holds every message since the scene
            // opened.
            Get<EventMessage>().Listen((uid, type) => _messages.Add(uid + " " + type));
        }

        private T Get<T>() => _scene.Container.Resolve<T>();

        private double Statistic(string uid) => Get<StatisticsManager>().GetEntry(uid)?.Total ?? 0;

        [Fact]
        public void SharkPatrolsTowardItsNextWaypoint()
        {
            var shark = Get<Shark>();
            Scene.Play(0.1f);
            // The waypoint is read after a short play, once the shark has picked its current one.
            var target = shark.GetComponentInChildren<Other.SharkWaypoints>().GetPoint(shark.CurrentWaypoint);
            var start = shark.transform.position;

            Scene.Play(5f);

            // After five seconds the shark must be more than 2 units closer to the waypoint.
            Assert.True(Vector3.Distance(shark.transform.position, target) < Vector3.Distance(start, target) - 2f);
        }

        [Fact]
        public void SharkHuntsThePlayerInTheWaterAndItsSavedBitesRaiseTheRate()
        {
            var bites = new List<int>();
            var positions = 0;
            Get<Damage>().Listen((uid, rate) => bites.Add(rate));
            Get<DamageWithPosition>().Listen((uid, rate, position) => positions++);
            var manager = Get<SharkManager>();
            manager.Create();
            // At y = -1, over 30 seconds, every Damage comes with a DamageWithPosition, and the
            // first two rates are 5 and then 10.
            _scene.Player.transform.position = new Vector3(0, -1, 0);

            Scene.Play(30f);

            Assert.True(bites.Count > 2 && positions == bites.Count);
            Assert.Equal(new[] { 5, 10 }, bites.Take(2));
            manager.Save();
            // A new SharkManager over the same data service reads the saved bite count back.
            var loaded = new SharkManager(Get<IDataService>(), Get<Shark>(), Get<Damage>(), Get<RaftManager>());
            Assert.Equal(bites.Count, loaded.GetJson().BitesCount);
        }

        [Fact]
        public void SharkRaidsTheNearestConstructionAndDestroysItOnTheSecondRaid()
        {
            var shark = Get<Shark>();
            var markers = 0;
            Get<ListenMarker>().Listen(_ => markers++);
            var enemies = 0;
            Get<EnemyCreate>().Listen(_ => enemies++);
            Get<EnemyDestroy>().Listen(_ => enemies--);
            ConstructionInstance target = null;
            // On each Start message the target becomes the construction nearest the shark; other
            // message types keep the current target.
            Get<EventMessage>().Listen((uid, type) => target = type != EventMessageType.Start ? target : Object
                .FindObjectsOfType<ConstructionInstance>()
                .OrderBy(c => Vector3.Distance(c.transform.position, shark.transform.position)).First());

            // By 55 seconds one raid has started: one marker, one enemy, one shark.event, and the
            // camera shaking near the target.
            Scene.Play(55f);
            Assert.Equal(new[] { "SharkAttack Start" }, _messages);
            Assert.Equal((1, 1, 1.0), (markers, enemies, Statistic("shark.event")));
            Assert.True(Camera.main.GetComponent<Animator>().GetBool("Shaking"));
            Assert.True(Vector3.Distance(target.transform.position, shark.transform.position) < 3.2f);

            // After the damage, the second raid destroys the target. The last message is
            // SharkDestroy Timer, with one destroyBuild, 3 constructions left, no enemies, and the
            // shaking stopped.
            shark.ApplyDamage();
            Scene.Play(60f);

            Assert.Equal("SharkDestroy Timer", _messages.Last());
            Assert.Equal((2.0, 1.0), (Statistic("shark.event"), Statistic("shark.destroyBuild")));
            Assert.True(target == null);
            Assert.Equal(3, Object.FindObjectsOfType<ConstructionInstance>().Length);
            Assert.Equal(0, enemies);
            Assert.False(Camera.main.GetComponent<Animator>().GetBool("Shaking"));
        }

        [Fact]
        public void PausedSharkStopsWithItsSound()
        {
            var shark = Get<Shark>();
            var sound = shark.GetComponent<AudioSource>();
            Scene.Play(1f);
            // While paused the shark holds its position; unpausing lets it move again.
            Get<Pause>().Fire(true);
            var position = shark.transform.position;
            Scene.Play(2f);
            Assert.True(Get<SharkManager>().IsPaused);
            Assert.Equal(position, shark.transform.position);
            Get<Pause>().Fire(false);
            Scene.Play(2f);
            Assert.NotEqual(position, shark.transform.position);

            shark.OnEvent();
            while (_messages.Count == 0) Scene.Play(1f);
            // During a raid, pausing stops the shark's sound and unpausing starts it again.
            Get<Pause>().Fire(true);
            Assert.False(sound.isPlaying);
            Get<Pause>().Fire(false);
            Assert.True(sound.isPlaying);
        }

        [Fact]
        public void NewPlayerIsLeftAloneUntilHeCraftsTheSpear()
        {
            var bites = 0;
            Get<Damage>().Listen((_, _) => bites++);
            // An empty PlayerJson under Player.Data marks a new player: a minute in the water
            // brings no bites and no messages.
            Get<IDataService>().SetObject("Player.Data", new PlayerJson());
            _scene.Player.transform.position = new Vector3(0, -1, 0);

            Scene.Play(60f);
            Assert.Equal((0, 0), (bites, _messages.Count));

            // Recording the craft of a WoodenSpear lets the shark attack within 20 seconds.
            Get<StatisticsInc>().Fire("craft.item.WoodenSpear");
            Scene.Play(20f);
            Assert.Contains("SharkAttack Start", _messages);
        }
    }
}
