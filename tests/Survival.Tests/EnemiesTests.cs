/*
 * Covers enemies in the example scene: the quest-driven zombie raft that the shark sinks, damage
 * that updates an enemy's health bar and removes it at zero, and the notification panel that
 * follows the nearest enemy. DamageManager finds its target by the game object's instance id, so a
 * manager added to EnemyFabric by hand is hit the same way as a made enemy.
 */
using System;
using DamageSystem;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Ai.Enemy.ZombieAI;
using EnemyNotificationSystem.Static;
using Quests.Signals;
using Survival.Ai.Raft;
using Survival.Ai.Shark;
using Survival.Signals;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Scene = Example.Scene;

namespace Survival.Tests
{
    public class EnemiesTests
    {
        private readonly Scene _scene = Game.Open();

        private T Get<T>() => _scene.Container.Resolve<T>();

        /// <summary>
        /// Makes a tutorial zombie at the given point through EnemyFabric.
        /// </summary>
        private BaseEnemyManager Zombie(Vector3 point) => Get<EnemyFabric>().Create("Zombie", TypeManager.ZombieTutorial, point);

        [Fact]
        public void QuestBringsTheZombieRaftWhichTheSharkSinks()
        {
            var raft = Get<Raft>();
            var bites = 0;
            Get<DamageOnZombieRaft>().Listen((_, rate) => bites += rate);

            // Firing the quest's Awake signal brings the raft, and after a second the zombie
            // stands close to a fixed offset on it.
            Get<QuestSignals>().Awake.Fire("Tutorial");
            Scene.Play(1f);
            var zombie = UnityEngine.Object.FindObjectOfType<ZombieMove>();
            Assert.True(raft.gameObject.activeSelf);
            Assert.True(Vector3.Distance(raft.transform.position + new Vector3(0, 0.08f, 1.2f), zombie.transform.position) < 0.5f);

            // Five seconds later the raft has stopped at (0, 0.25, -6) and the zombie's Action is
            // 1; after another minute the bites total 50 and the raft is gone.
            Scene.Play(5f);
            Assert.Equal(new Vector3(0, 0.25f, -6), raft.transform.position);
            Assert.Equal(1, zombie.GetComponent<Animator>().GetInteger("Action"));

            Scene.Play(60f);
            Assert.Equal(50, bites);
            Assert.False(raft.gameObject.activeSelf);
        }

        [Fact]
        public void DamagedEnemyShowsItsHealthAndDiesAtZero()
        {
            var enemy = Zombie(new Vector3(0, 0, 3));
            var bar = enemy.GetObject.GetComponentInChildren<Slider>(true);
            var damage = new Damaged { Type = Damaged.EType.Enemy, Uid = enemy.GetObject.GetInstanceID(), Value = 10 };
            // Each enemy gets its own model rather than the shared one from EnemyModels, with a
            // MaxHP of 30.
            Assert.NotSame(Get<EnemyModels>().Get("Zombie"), enemy.GetModel);
            Assert.Equal(30, enemy.GetModel.MaxHP);
            // Ghost resolves to the first prefab in the list.
            Assert.Same(Get<UIModelEnemy>().EnemyPrefabs[0], Get<UIModelEnemy>().Get("Ghost"));

            Get<DamageManager>().DoDamage(damage);
            Assert.True(bar.gameObject.activeSelf);
            // 10 damage from 30 leaves 20, shown as a bar value of 20/30.
            Assert.Equal(20f / 30f, bar.value, 3);

            damage.Value = 25;
            // 25 more takes health past zero, so the bar hides and the object is destroyed.
            Get<DamageManager>().DoDamage(damage);
            Assert.False(bar.gameObject.activeSelf);
            Assert.True(enemy.GetObject == null);
            // Damage aimed at a building is not handled here and throws.
            Assert.Throws<Exception>(() => Get<DamageManager>().DoDamage(new Damaged { Type = Damaged.EType.Building }));

            // A ManagerShark registered for a zombie prefab instance is found by instance id;
            // after 10 damage its bar shows 30/40.
            var obj = _scene.Container.InstantiatePrefab(Get<UIModelEnemy>().Get("Zombie"));
            var other = new ManagerShark();
            other.SetObj(obj, "shark_icon");
            Get<EnemyFabric>().AddManager(obj, other);
            Get<DamageManager>().DoDamage(new Damaged { Type = Damaged.EType.Enemy, Uid = obj.GetInstanceID(), Value = 10 });
            Assert.Equal(30f / 40f, obj.GetComponentInChildren<Slider>(true).value, 3);
        }

        [Fact]
        public void NotificationShowsTheNearestEnemyAndLooksAtIt()
        {
            var shark = Get<Shark>();
            var panel = Get<UIStaticENSPanel>();
            var icon = panel.GetComponentInChildren<Image>(true);
            var looked = Vector3.zero;
            Get<PlayerLookAt>().Listen(position => looked = position);
            Scene.Play(0.1f);
            // The shark raid puts the panel up with the shark icon.
            shark.OnEvent();
            while (!panel.IsActive) Scene.Play(1f);
            Assert.Equal("shark_icon", icon.sprite.name);

            // A zombie two units away is nearer, so the icon switches to it, and the button looks
            // at the zombie's position.
            var zombie = Zombie(new Vector3(0, 0, 2));
            Get<EnemyCreate>().Fire(zombie);
            Scene.Play(0.1f);
            Assert.Equal("zombie_icon", icon.sprite.name);
            panel.GetComponentInChildren<Button>(true).onClick.Invoke();
            Assert.Equal(zombie.GetObject.transform.position, looked);

            // With the zombie gone the shark is shown again; once the shark is damaged no enemy is
            // left and the panel closes.
            Get<EnemyDestroy>().Fire(zombie);
            Scene.Play(0.1f);
            Assert.Equal("shark_icon", icon.sprite.name);
            panel.GetComponentInChildren<Button>(true).onClick.Invoke();
            Assert.Equal(shark.transform.position, looked);
            shark.ApplyDamage();
            Scene.Play(0.1f);
            Assert.False(panel.IsActive);

            // Creating enemies again brings the panel back.
            Get<EnemyCreate>().Fire(zombie);
            Get<EnemyCreate>().Fire(Zombie(new Vector3(0, 0, 4)));
            Scene.Play(0.1f);
            Assert.True(panel.IsActive);
        }
    }
}
