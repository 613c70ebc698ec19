/*
 * Registers the game's prefabs, assigned in the inspector on this ScriptableObject, with the
 * Zenject container. HUD and window views go through two generic helpers. Each helper hides the
 * prefab's root object and hands creation to a per-type factory, either controller-style or
 * interface-style. Other prefabs are instantiated directly with FromComponentInNewPrefab. Every
 * binding is single, so each injected type resolves to one shared instance per container. Only the
 * sun is built during install; the rest appear when first requested.
 */
using Acme.Gui;
using Survival.Ai.Raft;
using Survival.Ai.Shark;
using Survival.Controllers;
using Survival.Drawers;
using Survival.Map;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Views.UIPanels;
using Survival.Widgets;
using UnityEngine;
using Zenject;

namespace Installers
{
    [CreateAssetMenu(menuName = "Survival/Settings", fileName = "PrefabsInstaller")]
    public class PrefabsInstaller : ScriptableObjectInstaller<PrefabsInstaller>
    {
        [Header("Windows")]
        [SerializeField] private HudPanelView _hudPanel;
        [SerializeField] private UIBackpackView _backpack;
        [SerializeField] private UICraftingView _craftingView;
        [SerializeField] private UIHudQuestPanel _questPanel;
        [SerializeField] private UIUpdatesAnnounceView _updatesAnounce;
        [SerializeField] private Markers.UIHudMarkerView _hudMarker;
        [SerializeField] private UIPauseView _pause;
        [SerializeField] private Survival.Views.UIView.UIThirstHungerAlertView _thirstHungerAlert;
        [SerializeField] private Survival.Views.UIView.UIHpAlertView _hpAlertView;
        [SerializeField] private Survival.Views.UIView.UIAlertPopup _alertPopup;
        [SerializeField] private EnemyNotificationSystem.Static.UIStaticENSPanel _staticEnsPanel;

        [SerializeField, Header(" Player Interface ")]
        private Survival.Views.UIView.UIHudControlsPanel _hudControls;
        [SerializeField] private UIHudDamagePanel _hudDamage;
        [SerializeField] private UIHudBeltPanel _hudBelt;
        [SerializeField] private UIHudStatusBar _healthBar;

        [Header("Panels")]
        [SerializeField] private UIInventoryPanel _inventory;
        [SerializeField] private UIDragItem _dragItem;
        [SerializeField] private UIChestPanel _chest;
        [SerializeField] private UIManufacturePanel _manufacture;
        [SerializeField] private UIFabricPanel _fabric;
        [SerializeField] private UICollectorPanel _collector;
        [SerializeField] private UIRecipesPanel _recipes;
        [SerializeField] private UICraftInfoPanel _craftInfo;
        [SerializeField] private UIInventoryInfoPanel _inventoryInfo;
        [SerializeField] private Survival.Views.Panels.UIChristmasPanel _christmas;
        [SerializeField] private UIConsoleView _console;

        [Header("AI")]
        [SerializeField] private Shark _shark;
        [SerializeField] private Raft _raft;

        [Header("Environment")]
        [SerializeField] private Other.Sun _sun;

        [Header("Other")]
        [SerializeField] private HookDrawer _hook;
        [SerializeField] private FishingDrawer _fishing;
        [SerializeField] private UIFishingBobber _fishingBobber;

        [SerializeField] private InteractableInterface.View.InteractableView _interactableView;
        [SerializeField] private InteractableSelecterInventory _inventorySelecter;

        [Header("Map")]
        [SerializeField] private LocationsView _locationsView;
        [SerializeField] private MapView _map;

        [SerializeField] private UIRewardView _rewardView;

        public override void InstallBindings()
        {
            // These four HUD views go through UiControllerFactory, and every view bound below
            // through BindInterfaceWindow uses UiInterfaceFactory.
            BindControllWindow(_hudPanel);
            BindControllWindow(_hudControls);
            BindControllWindow(_hudDamage);
            BindControllWindow(_hudBelt);

            BindInterfaceWindow(_updatesAnounce);
            BindInterfaceWindow(_questPanel);
            BindInterfaceWindow(_hudMarker);
            BindInterfaceWindow(_map);
            BindInterfaceWindow(_craftingView);
            BindInterfaceWindow(_backpack);
            BindInterfaceWindow(_pause);
            BindInterfaceWindow(_thirstHungerAlert);
            BindInterfaceWindow(_hpAlertView);
            BindInterfaceWindow(_alertPopup);
            BindInterfaceWindow(_staticEnsPanel);

            BindInterfaceWindow(_inventory);
            BindInterfaceWindow(_dragItem);
            BindInterfaceWindow(_chest);
            BindInterfaceWindow(_manufacture);
            BindInterfaceWindow(_collector);
            BindInterfaceWindow(_fabric);
            BindInterfaceWindow(_recipes);
            BindInterfaceWindow(_craftInfo);
            BindInterfaceWindow(_inventoryInfo);
            BindInterfaceWindow(_christmas);
            BindInterfaceWindow(_fishingBobber);
            BindInterfaceWindow(_healthBar);
            BindInterfaceWindow(_console);
            BindInterfaceWindow(_locationsView);
            BindInterfaceWindow(_rewardView);

            // Each of these creates its own instance from the prefab on first resolution and
            // reuses that instance afterwards.
            Container.Bind<InteractableInterface.View.InteractableView>().FromComponentInNewPrefab(_interactableView).
                      AsSingle();
            Container.Bind<InteractableSelecterInventory>().FromComponentInNewPrefab(_inventorySelecter).AsSingle();

            Container.Bind<HookDrawer>().FromComponentInNewPrefab(_hook).AsSingle();
            Container.Bind<FishingDrawer>().FromComponentInNewPrefab(_fishing).AsSingle();

            // BindInterfacesAndSelfTo also exposes every interface that the Shark and Raft
            // components implement, so consumers can inject them by interface as well as by
            // concrete type.
            Container.BindInterfacesAndSelfTo<Shark>().FromComponentInNewPrefab(_shark).AsSingle();
            Container.BindInterfacesAndSelfTo<Raft>().FromComponentInNewPrefab(_raft).AsSingle();

            // NonLazy makes the container create the sun at install time even if nothing injects
            // it.
            Container.BindInterfacesAndSelfTo<Other.Sun>().FromComponentInNewPrefab(_sun).AsSingle().NonLazy();
        }

        /// <summary>
        /// Binds a HUD window type so that consumers receive the product of
        /// UiControllerFactory&lt;T&gt;, while the factory itself receives the raw prefab asset.
        /// </summary>
        private void BindControllWindow<T>(T prefab) where T : UnityEngine.Object
        {
            // The root GameObject of the prefab asset is deactivated, so copies instantiated from
            // it start inactive; objects that are not MonoBehaviours are bound without this step.
            if(prefab is MonoBehaviour behaviour)
            {
                behaviour.gameObject.SetActive(false);
            }
            // This binding applies only inside UiControllerFactory<T> and returns the same prefab
            // every time; it is what lets the factory see the asset rather than its own output.
            Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<UiControllerFactory<T>>();
            // AsSingle caches the factory's result, so the factory runs once and every other
            // injection of T gets that instance.
            Container.Bind<T>().FromFactory<UiControllerFactory<T>>().AsSingle();
        }

        /// <summary>
        /// Same pattern as BindControllWindow but creating through UiInterfaceFactory&lt;T&gt;;
        /// using both helpers for one T would leave two unconditional bindings of T.
        /// </summary>
        private void BindInterfaceWindow<T>(T prefab) where T : UnityEngine.Object
        {
            if(prefab is MonoBehaviour behaviour)
            {
                behaviour.gameObject.SetActive(false);
            }
            Container.Bind<T>().FromMethod(x => prefab).WhenInjectedInto<UiInterfaceFactory<T>>();
            Container.Bind<T>().FromFactory<UiInterfaceFactory<T>>().AsSingle();
        }
    }
}
