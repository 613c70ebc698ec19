// The host's part (Unity is not here): what Unity does when it opens the game's scene. It builds the
// scene's objects and the blank placeholder prefab assets with the serialized values the code needs,
// as Unity deserializes them, and runs a SceneContext with the game's installers.
using System;
using System.Reflection;
using Construct.Model;
using Containers.Models;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Ai.Enemy.ZombieAI;
using EnemyNotificationSystem.Static;
using Installers;
using Other;
using Setting.Models;
using Survival.Activities;
using Survival.Ai.Enemy;
using Survival.Ai.Raft;
using Survival.Ai.Shark;
using Survival.Components;
using Survival.Drawers;
using Survival.Ux;
using Survival.Views;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Builds the game's scene in code and keeps handles to the parts callers need afterwards. Open
    /// returns the scene with its container ready, and Play then runs frames.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Set from the SceneContext after Run, so it resolves every binding the installers made,
        /// such as Shark and the EventMessage signal that Program uses.
        /// </summary>
        public Zenject.DiContainer Container;
        public GameObject Player;
        public Camera Camera;
        /// <summary>
        /// Handles to the barrel, rock and workbench that Open builds, for callers that aim at or
        /// inspect them.
        /// </summary>
        public PickableComponent Loot;
        public ResourcesId Rock;
        public UIStationComponent Station;

        /// <summary>
        /// Opens the scene: builds it, runs the installers. Saves go to dataPath.
        /// </summary>
        public static Scene Open(string dataPath)
        {
            World.Unload();
            // A fixed seed makes UnityEngine.Random draws, such as AudioActivity's clip choice,
            // repeat on every run.
            UnityEngine.Random.InitState(1);
            // LocalDataService writes its JSON files under this path. A new directory per run
            // means no Player.Data save exists, so PlayerManager.GetPlayerJson returns null.
            Application.persistentDataPath = dataPath;
            var scene = new Scene();

            scene.Player = new GameObject("Player");
            scene.Player.transform.position = new Vector3(0, 1, 0);
            // Movement, Arms, AudioPlayer, UnityHelper and Canvas must exist in the scene before
            // the installers run, because SurvivalInstaller binds each of them
            // FromComponentInHierarchy.
            scene.Player.AddComponent<Movement>();
            // The MainCamera tag is what Camera.main looks up. The camera is parented to the
            // player 0.7 above it, so it moves with the player.
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.SetParent(scene.Player.transform);
            camera.transform.localPosition = new Vector3(0, 0.7f, 0);
            scene.Camera = camera.AddComponent<Camera>();
            camera.AddComponent<Animator>();
            var arms = new GameObject("Arms");
            arms.transform.SetParent(camera.transform);
            // Set fills private serialized fields as the inspector would; here Arms gets the
            // Animator on its own object.
            Set(arms.AddComponent<Arms>(), "_animator", arms.AddComponent<Animator>());
            var audio = new GameObject("Audio");
            Set(audio.AddComponent<AudioPlayer>(), "_source", audio.AddComponent<AudioSource>());
            new GameObject("UnityHelper").AddComponent<UnityHelper>();
            new GameObject("Canvas").AddComponent<Canvas>();

            // Places four foundations on a 2 by 2 grid. i % 2 * 2 - 1 gives x = -1, 1, -1, 1 and i
            // / 2 * 2 - 1 gives z = -1, -1, 1, 1, so i = 3 sits at (1, 0, 1).
            for (var i = 0; i < 4; i++)
            {
                // The Construction layer is the mask the shark prefab gets in _layer, so checks on
                // that mask see these colliders.
                var construction = Collide(new GameObject("Foundation." + i), "Construction", 1f,
                    new Vector3(i % 2 * 2 - 1, 0, i / 2 * 2 - 1));
                // Builder.RemoveObject finds a construction by this uid and destroys only the
                // first match, so each uid must be distinct.
                Set(construction.AddComponent<ConstructionInstance>(), "_uid", "Foundation." + i);
            }
            // The Pickable layer is the one Pickup.Settings.RayCastLayer masks below, so the
            // pickup ray can hit the barrel.
            scene.Loot = Collide(new GameObject("Barrel"), "Pickable", 0.5f, new Vector3(0, 0, 7))
                .AddComponent<PickableComponent>();
            scene.Loot.Uid = "Barrel";
            // Tagged Resources and put on the Default layer. Its private _uid and _health are set
            // next through Set.
            scene.Rock = Collide(new GameObject("Rock") { tag = "Resources" }, "Default", 0.5f, new Vector3(-2, 1.2f, 0))
                .AddComponent<ResourcesId>();
            Set(scene.Rock, "_uid", "Rock");
            Set(scene.Rock, "_health", 2);
            // Put on the Station layer, which Station.Settings.RayCastLayer masks.
            scene.Station = Collide(new GameObject("Workbench"), "Station", 0.5f, new Vector3(0, 1.2f, -1.5f))
                .AddComponent<UIStationComponent>();

            var installers = new GameObject("Installers");
            var survival = installers.AddComponent<SurvivalInstaller>();
            // SurvivalInstaller.CreateInventory builds the player's stack container from these
            // settings, with uid Player.Inventory and size 20.
            Set(survival, "_inventory", new Storage.Settings { Uid = "Player.Inventory", Size = 20 });
            Set(survival, "_station", new Station.Settings { RayCastLayer = LayerMask.GetMask("Station") });
            Set(survival, "_pickup", new Pickup.Settings { RayCastLayer = LayerMask.GetMask("Pickable") });
            Set(survival, "_settings", new GameSettings());
            // The enemy model list holds one prefab, the one Zombie() builds.
            var models = ScriptableObject.CreateInstance<UIModelEnemy>();
            models.EnemyPrefabs = new() { Zombie() };
            Set(survival, "_modelEnemy", models);

            // Installers are added before Run, which installs them and starts the container, so
            // Container is usable only after that call returns.
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Installers.Add(survival);
            context.Installers.Add(installers.AddComponent<StatisticInstaller>());
            context.ScriptableObjectInstallers.Add(Prefabs());
            context.Run();
            scene.Container = context.Container;
            return scene;
        }

        /// <summary>
        /// Plays the world's frames for the given seconds of game time.
        /// </summary>
        public static void Play(float seconds, Action<float> everyFrame = null)
        {
            // end is fixed from the time at the start, so seconds counts game time. The loop exits
            // only once Time.time reaches end, so it relies on World.Frame advancing Time.time.
            for (var end = Time.time + seconds; Time.time < end;)
            {
                World.Frame();
                // Called after each frame with the new time; Program uses it to print the shark
                // every 5 seconds.
                everyFrame?.Invoke(Time.time);
            }
        }

        /// <summary>
        /// Gives each private instance field of PrefabsInstaller whose type is a MonoBehaviour a
        /// blank prefab carrying that component. It then replaces the prefabs that need children or
        /// values with configured ones.
        /// </summary>
        private static PrefabsInstaller Prefabs()
        {
            var installer = ScriptableObject.CreateInstance<PrefabsInstaller>();
            foreach (var field in typeof(PrefabsInstaller).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (typeof(MonoBehaviour).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(installer, World.Prefab(field.FieldType.Name).AddComponent(field.FieldType));
                }
            }
            // These run after the loop so they overwrite the blank prefabs the loop put in the
            // same fields.
            Set(installer, "_shark", Shark());
            Set(installer, "_raft", Raft());
            Set(installer, "_staticEnsPanel", EnsPanel());
            var hook = World.Prefab("HookDrawer").AddComponent<HookDrawer>();
            Set(hook, "_hook", Child(hook.gameObject, "Hook").transform);
            Set(installer, "_hook", hook);
            var fishing = World.Prefab("FishingDrawer").AddComponent<FishingDrawer>();
            Set(fishing, "_float", Child(fishing.gameObject, "Float").transform);
            Set(installer, "_fishing", fishing);
            return installer;
        }

        private static Shark Shark()
        {
            var prefab = World.Prefab("Shark");
            prefab.tag = "Enemy";
            prefab.layer = LayerMask.NameToLayer("Enemy");
            var shark = prefab.AddComponent<Shark>();
            prefab.AddComponent<Animator>();
            prefab.AddComponent<SharkView>();
            var character = prefab.AddComponent<CharacterController>();
            character.radius = 1.5f;
            Set(shark, "_character", character);
            Set(shark, "_area", Child(prefab, "Waypoints").AddComponent<SharkWaypoints>());
            Set(shark, "_body", Child(prefab, "Body"));
            Set(shark, "_circles", Child(prefab, "Circles"));
            Set(shark, "_audioSource", prefab.AddComponent<AudioSource>());
            Set(shark, "_soundEnter", Resources.Load<AudioClip>("Audio/shark_enter"));
            Set(shark, "_soundDestroy", Resources.Load<AudioClip>("Audio/shark_destroy"));
            // The cast wraps the int from GetMask as a LayerMask. FieldInfo.SetValue applies no
            // implicit conversion and would reject a bare int for a LayerMask field.
            Set(shark, "_layer", (LayerMask)LayerMask.GetMask("Construction"));
            Set(shark, "_moveSpeed", 1f);
            Set(shark, "_stopSpeed", 8f);
            Set(shark, "_rate", 10);
            Set(shark, "_eventTime", 40f);
            Set(shark, "_destroyTime", 10f);
            return shark;
        }

        private static Raft Raft()
        {
            var prefab = World.Prefab("ZombieRaft");
            // The prefab is made inactive first. Instantiate copies the active state, so raft
            // instances start inactive until they are activated.
            prefab.SetActive(false);
            var raft = prefab.AddComponent<Raft>();
            Set(raft, "_startDistanceFromPlayer", 30f);
            Set(raft, "_endDistanceFromPlayer", 6f);
            Set(raft, "_timeForMoved", 5f);
            Set(raft, "_depthForSink", 3f);
            Set(raft, "_timeToSink", 3f);
            return raft;
        }

        private static GameObject Zombie()
        {
            var prefab = World.Prefab("Zombie");
            // Each serialized reference points at a component on the same prefab or its child, so
            // the wiring is copied into every instance.
            Set(prefab.AddComponent<ZombieMove>(), "_animator", prefab.AddComponent<Animator>());
            Set(prefab.AddComponent<BaseDamageableView>(), "_healthBar", Child(prefab, "HealthBar").AddComponent<Slider>());
            return prefab;
        }

        private static UIStaticENSPanel EnsPanel()
        {
            var panel = World.Prefab("StaticENSPanel").AddComponent<UIStaticENSPanel>();
            Set(panel, "_icon", Child(panel.gameObject, "Icon").AddComponent<Image>());
            var button = Child(panel.gameObject, "Button");
            // The Button child holds both Button and UISimpleButton, and the panel's _button gets
            // the UISimpleButton read back from that child.
            Set(button.AddComponent<UISimpleButton>(), "_button", button.AddComponent<Button>());
            Set(panel, "_button", button.GetComponent<UISimpleButton>());
            return panel;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            // With worldPositionStays false, the child sits at the parent's origin with default
            // local values.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>
        /// Looks the layer up by name and returns the same object so callers can chain
        /// AddComponent.
        /// </summary>
        private static GameObject Collide(GameObject obj, string layer, float radius, Vector3 position)
        {
            obj.layer = LayerMask.NameToLayer(layer);
            obj.AddComponent<SphereCollider>().radius = radius;
            obj.transform.position = position;
            return obj;
        }

        /// <summary>
        /// A serialized field's value, as Unity deserializes it.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            // Walks up the base types because GetField with NonPublic does not return private
            // fields declared on a base class. The first type that declares the name wins, and
            // MissingFieldException is thrown when no type does.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info == null) continue;
                info.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
