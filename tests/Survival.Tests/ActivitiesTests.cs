/*
 * Drives the example scene through the player's activities. Each test aims the camera at a target
 * and lets the ActivitiesManager pick its current activity, then acts and plays on. It then checks
 * the inventory counts, statistics and signals that follow. Everything is resolved from the
 * scene's container, so the test sees the same StackContainer, StatisticsManager and signals that
 * the activities use. Press reads Current before calling Act, so it returns the activity chosen
 * for the target, whatever the manager moves on to while the scene keeps playing.
 */
using System.Collections.Generic;
using Containers.Controllers;
using Statistics;
using Survival.Activities;
using Survival.Ai.Shark;
using Survival.Components;
using Survival.Signals;
using Survival.Windows;
using Things.Enums;
using Things.Models;
using UnityEngine;
using Xunit;
using Scene = Example.Scene;

namespace Survival.Tests
{
    public class ActivitiesTests
    {
        /// <summary>
        /// Each test class instance opens its own scene over a newly created temporary save folder,
        /// so no test sees another test's inventory or statistics.
        /// </summary>
        private readonly Scene _scene = Game.Open();

        private T Get<T>() => _scene.Container.Resolve<T>();

        private int Count(string uid) => Get<StackContainer>().Count(new ThingType(uid));

        /// <summary>
        /// A statistic that was never recorded has no entry and reads as 0, so tests can assert on
        /// counts that should stay untouched.
        /// </summary>
        private double Statistic(string uid) => Get<StatisticsManager>().GetEntry(uid)?.Total ?? 0;

        /// <summary>
        /// Puts one of the tool into the player inventory and selects that type, which every tool
        /// test needs before pressing.
        /// </summary>
        private void Take(string tool)
        {
            Get<StackContainer>().Put(new ThingType(tool));
            Get<StackContainer>().Select(new ThingType(tool));
        }

        private IActivity Press(Vector3 target, float seconds = 0.5f)
        {
            _scene.Camera.transform.LookAt(target);
            // Current is read only after this short play, so it reflects the new view direction
            // rather than the one before the camera turned.
            Scene.Play(0.1f);
            // Read before Act so the returned activity is the one picked for this target, even if
            // acting changes Current.
            var current = Get<ActivitiesManager>().Current;
            Get<ActivitiesManager>().Act();
            Scene.Play(seconds);
            return current;
        }

        [Fact]
        public void PickupTakesTheFloatingLootInFront()
        {
            var experience = 0;
            Get<AddExpirience>().Listen(value => experience += value);
            _scene.Loot.transform.position = new Vector3(0, 1.2f, 1.5f);

            Assert.IsType<Pickup>(Press(_scene.Loot.transform.position));

            // One loot object yields 3 Wood and 2 Plastic, and the hook test expects the same pair
            // from it.
            Assert.Equal((3, 2), (Count("Wood"), Count("Plastic")));
            Assert.Equal(3, Statistic("resource.collected.Wood"));
            Assert.Equal(20, experience);
            Assert.False(_scene.Loot.gameObject.activeSelf);
        }

        [Fact]
        public void StationOpensTheStationInFront()
        {
            UIStationComponent opened = null;
            Get<OpenStation>().Listen(station => opened = station);

            Assert.IsType<Station>(Press(_scene.Station.transform.position));

            Assert.Same(_scene.Station, opened);
        }

        [Fact]
        public void PickaxeGivesTheResourceItemsUntilItIsSpent()
        {
            Take("Pickaxe");

            Assert.IsType<Pickaxe>(Press(_scene.Rock.transform.position));
            Assert.Equal(2, Count("Stone"));
            // While mining, the arms animator reports the tool as the integer value of
            // ThingUse.Pickaxe and sets the Use flag.
            var arms = Get<Arms>().GetComponent<Animator>();
            Assert.Equal((int)ThingUse.Pickaxe, arms.GetInteger("Tool"));
            Assert.True(arms.GetBool("Use"));
            Press(_scene.Rock.transform.position);

            // Each press gives 2 Stone, 4 in all, and the second press spends the rock; Unity's
            // overloaded equality reports a destroyed object as null.
            Assert.Equal(4, Count("Stone"));
            Assert.True(_scene.Rock == null);
        }

        [Fact]
        public void SpearEndsTheSharkRaid()
        {
            var shark = Get<Shark>();
            var messages = new List<(string, EventMessageType)>();
            Get<EventMessage>().Listen((uid, type) => messages.Add((uid, type)));
            var destroyed = 0;
            Get<EnemyDestroy>().Listen(_ => destroyed++);
            Take("WoodenSpear");
            _scene.Station.gameObject.SetActive(false);
            Scene.Play(0.1f);
            shark.OnEvent();
            while (!messages.Contains(("SharkAttack", EventMessageType.Start))) Scene.Play(1f);
            // The baseline is taken after the raid starts, so the final check counts only
            // vibrations caused by the spear hit.
            var vibrations = Handheld.VibrateCount;

            Assert.IsType<Spear>(Press(shark.transform.position));

            Assert.Equal(1, destroyed);
            Assert.Contains(("SharkAttack", EventMessageType.Finish), messages);
            Assert.Equal(1, Statistic("player.damage.shark"));
            Assert.True(Handheld.VibrateCount > vibrations);
        }

        [Fact]
        public void FishingCatchesOnlyInsideTheCatchWindow()
        {
            var messages = new List<string>();
            Get<EventMessage>().Listen((uid, _) => messages.Add(uid));
            Take("FishingRod");
            var water = new Vector3(0, 0, 5);

            // The first press casts, and IsLight is expected after 4.5 seconds; a quick second
            // press then lands one fish and one fishCaught.
            Assert.IsType<Fishing>(Press(water, 4.5f));
            Assert.True(Get<ActivitiesManager>().IsLight);
            Press(water, 0.1f);
            Assert.Equal((1, 1.0), (Count("FishFresh"), Statistic("player.fishCaught")));

            // Waiting 3.5 seconds before pulling misses the catch window, so the count stays at 1.
            Press(water, 3.5f);
            Press(water, 0.1f);
            Assert.Equal(1, Count("FishFresh"));

            // Water half a unit away is too close to cast, and the refusal comes back as a
            // RodNotEnoughDistance event message.
            Press(new Vector3(0, 0, 0.5f));
            Assert.Contains("RodNotEnoughDistance", messages);
        }

        [Fact]
        public void HookBringsTheLootOnItsWayBack()
        {
            Take("Hook");

            Assert.IsType<Hook>(Press(new Vector3(0, 0, 9), 6f));

            Assert.Equal((3, 2), (Count("Wood"), Count("Plastic")));
            // The recorded drop distance matches the 9-unit throw to one decimal place.
            Assert.Equal(9, Statistic("hook.dropDistance"), 1);
            Assert.False(_scene.Loot.gameObject.activeSelf);
        }

        [Fact]
        public void HookMissesWhenThrownTooShortOrLeftForAWindow()
        {
            Take("Hook");

            // A throw one unit out brings nothing: no Wood, no hook.dropDistance, and the loot
            // stays in the scene.
            Press(new Vector3(0, 0, 1), 6f);

            Assert.Equal((0, 0.0), (Count("Wood"), Statistic("hook.dropDistance")));
            Assert.True(_scene.Loot.gameObject.activeSelf);

            Take("MetalHook");
            Press(new Vector3(0, 0, 9), 1.5f);
            // After a MetalHook throw, calling IsActual with ScreenState.None and playing six
            // seconds yields no Wood; the next full throw still brings the 3 Wood.
            Get<Hook>().IsActual(ScreenState.None);
            Scene.Play(6f);
            Assert.Equal(0, Count("Wood"));
            Assert.True(_scene.Loot.gameObject.activeSelf);
            Press(new Vector3(0, 0, 9), 6f);
            Assert.Equal(3, Count("Wood"));
        }

        [Fact]
        public void SwimmingIsCurrentBelowTheWaterLine()
        {
            // At y = -1 Swimming is the current activity; moved back to y = 1, it is no longer
            // current after a short play.
            _scene.Player.transform.position = new Vector3(0, -1, 0);
            Assert.IsType<Activities.Swimming>(Press(Vector3.forward * 10));

            _scene.Player.transform.position = new Vector3(0, 1, 0);
            Scene.Play(0.1f);
            Assert.IsNotType<Activities.Swimming>(Get<ActivitiesManager>().Current);
        }

        [Fact]
        public void NothingIsCurrentWithNothingToDo()
        {
            Assert.IsType<Nothing>(Press(new Vector3(0, 5, 10)));
        }
    }
}
