/*
 * Registers the game's bindings in one Zenject container. It declares signals, binds asset
 * databases loaded from Resources and the serialized settings, binds scene components found in the
 * hierarchy, then binds managers and activities as singles. Activities are bound to their
 * interfaces, so ActivitiesManager receives them through its List<IActivity>. HudManager and
 * Stepper are also bound to their interfaces, so Zenject calls their Initialize and Tick. The
 * inventory is created eagerly and subscribes to AddItem.
 */
using Acme.Cloud.DataService.Controllers;
using Acme.Gui;
using Construct.Model;
using Containers.Controllers;
using Containers.Models;
using DamageSystem;
using DefaultNamespace.Survival.Ai.Enemy;
using EnemyNotificationSystem.Static;
using Markers.Signals;
using Quests;
using Setting.Models;
using Spreadsheets.Stepables;
using Survival.Activities;
using Survival.Ai.Raft;
using Survival.Ai.Shark;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Models;
using Survival.Signals;
using Survival.Views;
using Survival.Windows.Panels;
using Things.Models;
using Tutorial;
using UnityEngine;
using Zenject;

namespace Installers
{
    /// <summary>
    /// Корень композиции игры: сигналы, данные, настройки, менеджеры и действия.
    /// </summary>
    public class SurvivalInstaller : MonoInstaller
    {
        /// <summary>
        /// Serialized settings: _inventory feeds CreateInventory, _station and _pickup give those
        /// activities their raycast layers, and _modelEnemy lists enemy prefabs.
        /// </summary>
        [SerializeField] private Storage.Settings _inventory;
        [SerializeField] private Station.Settings _station;
        [SerializeField] private Pickup.Settings _pickup;
        [SerializeField] private GameSettings _settings;
        [SerializeField] private UIModelEnemy _modelEnemy;

        public override void InstallBindings()
        {
            // Each signal declared here can then be injected or resolved, as CreateInventory does
            // with AddItem and the example host does with EventMessage.
            Container.DeclareSignal<Damage>();
            Container.DeclareSignal<DamageOnZombieRaft>();
            Container.DeclareSignal<DamageWithPosition>();
            Container.DeclareSignal<Pause>();
            Container.DeclareSignal<EventMessage>();
            Container.DeclareSignal<EnemyCreate>();
            Container.DeclareSignal<EnemyDestroy>();
            Container.DeclareSignal<EnemyActionDone>();
            Container.DeclareSignal<PlayerLookAt>();
            Container.DeclareSignal<Survival.Signals.Swimming>();
            Container.DeclareSignal<HideBeltBar>();
            Container.DeclareSignal<AddItem>();
            Container.DeclareSignal<AddItemMessage>();
            Container.DeclareSignal<AddExpirience>();
            Container.DeclareSignal<AddSpecialItem>();
            Container.DeclareSignal<OpenStation>();
            Container.DeclareSignal<ListenMarker>();
            Container.DeclareSignal<UnlistenMarker>();
            Container.DeclareSignal<TutorialStepDone>();

            // Databases are loaded by path from a Resources folder. Pickables is read by
            // PickablesManager and ArmsData by AudioActivity.
            Container.BindInstance(Resources.Load<Items>("Items"));
            Container.BindInstance(Resources.Load<Pickables>("Pickables"));
            Container.BindInstance(Resources.Load<ArmsData>("ArmsData"));
            Container.BindInstance(Resources.Load<EnemyModels>("EnemyModels"));
            Container.BindInstance(_modelEnemy);
            Container.BindInstance(_station);
            Container.BindInstance(_pickup);
            Container.BindInstance(_settings);

            // FromComponentInHierarchy takes a component that already exists in the scene, so each
            // of these objects must be present before the container runs. AsSingle shares that one
            // instance.
            Container.Bind<Movement>().FromComponentInHierarchy().AsSingle();
            Container.Bind<Canvas>().FromComponentInHierarchy().AsSingle();
            Container.Bind<Arms>().FromComponentInHierarchy().AsSingle();
            Container.Bind<Other.AudioPlayer>().FromComponentInHierarchy().AsSingle();
            Container.Bind<Other.UnityHelper>().FromComponentInHierarchy().AsSingle();

            // Binding its interfaces as well lets PlayerManager receive it as IDataService.
            Container.BindInterfacesAndSelfTo<LocalDataService>().AsSingle();
            Container.Bind<ContainersFactory>().AsSingle();
            // NonLazy creates the inventory when the container starts rather than on first
            // request, so it listens to AddItem from the start.
            Container.Bind<StackContainer>().FromMethod(CreateInventory).AsSingle().NonLazy();
            Container.Bind<PlayerManager>().AsSingle();
            Container.Bind<PickablesManager>().AsSingle();
            Container.Bind<ResourcesManager>().AsSingle();
            Container.Bind<Caster>().AsSingle();
            Container.Bind<Builder>().AsSingle();
            Container.Bind<Quests.Signals.QuestSignals>().AsSingle();
            Container.Bind<TutorialManager>().AsSingle();
            Container.Bind<DamageManager>().AsSingle();
            Container.Bind<EnemyFabric>().AsSingle();
            // RaftManager is likewise created at startup even when nothing asks for it.
            Container.Bind<RaftManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<SharkManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<StaticENSManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<HudFishingBobber>().AsSingle();

            // Each activity is bound to its interfaces, which places it in the IActivity list that
            // ActivitiesManager orders by priority.
            Container.BindInterfacesAndSelfTo<Pickup>().AsSingle();
            Container.BindInterfacesAndSelfTo<Station>().AsSingle();
            Container.BindInterfacesAndSelfTo<Pickaxe>().AsSingle();
            Container.BindInterfacesAndSelfTo<Spear>().AsSingle();
            Container.BindInterfacesAndSelfTo<Fishing>().AsSingle();
            Container.BindInterfacesAndSelfTo<Hook>().AsSingle();
            Container.BindInterfacesAndSelfTo<Survival.Activities.Swimming>().AsSingle();
            Container.BindInterfacesAndSelfTo<Nothing>().AsSingle();

            // ActivitiesManager is an IStepable, so Stepper, as an ITickable, steps it every frame
            // through Tick.
            Container.BindInterfacesAndSelfTo<ActivitiesManager>().AsSingle();
            Container.BindInterfacesAndSelfTo<Stepper>().AsSingle();
            // HudManager is an IInitializable, so Zenject runs its Initialize once the container
            // is built.
            Container.BindInterfacesAndSelfTo<HudManager>().AsSingle();
        }

        /// <summary>
        /// Инвентарь игрока: в него попадают вещи сигнала AddItem.
        /// </summary>
        private StackContainer CreateInventory(InjectContext context)
        {
            // Builds the stack container from the _inventory settings, then subscribes it so each
            // AddItem uid and count is put into it as a ThingType.
            var inventory = context.Container.Resolve<ContainersFactory>().Stack(_inventory);
            context.Container.Resolve<AddItem>().Listen((uid, count) => inventory.Put(new ThingType(uid), count));
            return inventory;
        }
    }
}
