/*
 * Checks what the scene's installers provide: windows and world objects made from prefabs on first
 * resolve, the statistics signals, Pickable loot, and the bobbing MapRaftMovement. Tests look
 * objects up in the scene as well as in the container. This confirms that each binding yields
 * exactly one instance and shows where it was placed.
 */
using System.Collections.Generic;
using System.Linq;
using EnemyNotificationSystem.Static;
using Statistics;
using Statistics.Signals;
using Survival.Ai.Raft;
using Survival.Ai.Shark;
using Survival.Components;
using Survival.Drawers;
using Survival.Views;
using UnityEngine;
using Xunit;
using Scene = Example.Scene;

namespace Survival.Tests
{
    public class InstallersTests
    {
        [Fact]
        public void WindowsAreMadeOnceFromTheirPrefabsUnderTheCanvasWhenFirstAskedFor()
        {
            var scene = Game.Open();
            var canvas = Object.FindObjectOfType<Canvas>().transform;
            // No HUD exists until the container is first asked for one.
            Assert.Empty(Object.FindObjectsOfType<HudPanelView>(true));

            var hud = scene.Container.Resolve<HudPanelView>();
            var ens = scene.Container.Resolve<UIStaticENSPanel>();

            // Resolving again returns the same object. The scene still holds only one, named as a
            // prefab clone and parented to the canvas.
            Assert.Same(hud, scene.Container.Resolve<HudPanelView>());
            Assert.Same(ens, scene.Container.Resolve<UIStaticENSPanel>());
            Assert.Equal(new[] { hud }, Object.FindObjectsOfType<HudPanelView>(true));
            Assert.Equal(new[] { ens }, Object.FindObjectsOfType<UIStaticENSPanel>(true));
            Assert.Equal(("HudPanelView(Clone)", canvas), (hud.name, hud.transform.parent));
            Assert.Equal(("StaticENSPanel(Clone)", canvas), (ens.name, ens.transform.parent));
        }

        [Fact]
        public void SharkRaftDrawersAndSunComeFromTheirPrefabs()
        {
            var c = Game.Open().Container;
            var made = new Component[] { c.Resolve<Shark>(), c.Resolve<Raft>(), c.Resolve<HookDrawer>(), c.Resolve<FishingDrawer>(), c.Resolve<Other.Sun>() };

            // Each object comes from its prefab, so its name ends in (Clone), and the scene holds
            // only one instance of each type.
            Assert.Equal(new[] { "Shark", "ZombieRaft", "HookDrawer", "FishingDrawer", "Sun" }.Select(n => n + "(Clone)"), made.Select(m => m.name));
            Assert.All(made, m => Assert.Equal(new[] { m }, Object.FindObjectsOfType<Component>(true).Where(m.GetType().IsInstanceOfType)));
            // Reflection shows that the shark's private _player field holds the Movement the
            // container resolves.
            Assert.Same(c.Resolve<Movement>(), typeof(Shark).GetField("_player", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(made[0]));
        }

        [Fact]
        public void StatisticsCountsIncAndAddFiredAnywhere()
        {
            var c = Game.Open().Container;
            // Two Incs and an Add of 2.5 give 4.5 in both the total and the local entry.
            c.Resolve<StatisticsInc>().Fire("Kills");
            c.Resolve<StatisticsInc>().Fire("Kills");
            c.Resolve<StatisticsAdd>().Fire("Kills", 2.5);

            var statistics = c.Resolve<StatisticsManager>();
            Assert.Equal((4.5, 4.5), (statistics.GetEntry("Kills").Total, statistics.GetLocalEntry("Kills").Total));
        }

        [Fact]
        public void StatisticEventFiresOnlyForListenedUids()
        {
            var c = Game.Open().Container;
            var events = new List<(string, double)>();
            c.Resolve<StatisticEvent>().Listen((uid, entry) => events.Add((uid, entry.Total)));
            // Only uids passed to Listen raise StatisticEvent, with the running total: Fish goes
            // to 1, then 3, and Wood never appears.
            c.Resolve<StatisticsManager>().Listen("Fish");

            c.Resolve<StatisticsInc>().Fire("Fish");
            c.Resolve<StatisticsAdd>().Fire("Wood", 3);
            c.Resolve<StatisticsAdd>().Fire("Fish", 2);

            Assert.Equal(new[] { ("Fish", 1.0), ("Fish", 3.0) }, events);
        }

        [Fact]
        public void PickableEnableAndDisableSwitchItsCollider()
        {
            var loot = Game.Open().Loot;
            // Disable turns the collider off, and Enable turns it back on and reactivates the game
            // object.
            loot.Disable();
            Assert.False(loot.GetComponent<Collider>().enabled);
            loot.gameObject.SetActive(false);
            loot.Enable();
            Assert.True(loot.GetComponent<Collider>().enabled && loot.gameObject.activeSelf);
        }

        [Fact]
        public void PickableDestroyTakesItOutAndRaisesOnDestroyOnce()
        {
            var loot = Game.Open().Loot;
            loot.transform.SetParent(new GameObject("Water").transform);
            var raised = 0;
            loot.OnDestroy += () => raised++;

            // Destroy deactivates the loot and takes it out of its parent; after Enable, a second
            // Destroy does not raise OnDestroy again.
            loot.Destroy();
            loot.Enable();
            loot.Destroy();

            Assert.Equal((false, null, 1), (loot.gameObject.activeSelf, loot.transform.parent, raised));
        }

        [Fact]
        public void MapRaftBobsUpToItsHeightAndBackAgainAndAgain()
        {
            Game.Open();
            var raft = new GameObject("MapRaft").AddComponent<MapRaftMovement>();
            // With a duration of 1 and a height of 2, over 4.5 seconds the raft tops out within
            // 0.01 of 2. It rises to the top twice and returns to the bottom twice.
            Scene.Set(raft, "_duration", 1f);
            Scene.Set(raft, "_height", 2f);
            var heights = new List<float>();

            // The callback records the height at each played step, so crossings can be counted
            // between neighbouring samples.
            Scene.Play(4.5f, t => heights.Add(raft.transform.position.y));

            var steps = heights.Zip(heights.Skip(1)).ToList();
            Assert.InRange(heights.Max(), 1.99f, 2f);
            Assert.Equal((2, 2), (steps.Count(s => s.First < 1.99f && s.Second >= 1.99f), steps.Count(s => s.First > 0.01f && s.Second <= 0.01f)));
        }
    }
}
