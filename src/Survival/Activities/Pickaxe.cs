/*
 * Handles the pickaxe. IsActual stores the selected cell and reads the tool's reach and damage
 * from arms data. Act plays the swing animation with Hit as its callback. Hit raycasts from the
 * screen centre and passes a struck resource node to the resource manager.
 */
using Containers.Controllers;
using JetBrains.Annotations;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Ux;
using Survival.Windows;
using UnityEngine;

namespace Survival.Activities
{
    public class Pickaxe : IActivity
    {
        private readonly StackContainer _container;
        private Containers.Models.Cell _selected;
        private readonly Arms _arms;
        private readonly ArmsData _armsData;
        private readonly ResourcesManager _resourcesManager;
        private float _distance;
        private int _damage;

        public Pickaxe(StackContainer container, Arms arms, ArmsData armsData, ResourcesManager resourcesManager)
        {
            _container = container;
            _arms = arms;
            _armsData = armsData;
            _resourcesManager = resourcesManager;
        }

        public string Icon => "function_icon_04";
        public int Priority => 200;

        /// <summary>
        /// Off the base screen the selection is cleared and the result is false in both branches.
        /// </summary>
        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.Base)
            {
                if (_selected != null)
                {
                    _selected = null;
                    return false;
                }
                return false;
            }
            
            _selected = _container.Selected();
            var isToolSelected = _selected != null && _selected.Thing != null && _selected.Thing.Use == Things.Enums.ThingUse.Pickaxe;
            if (isToolSelected)
            {
                _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                // Reach and damage are read again on every positive check, so switching to another
                // pickaxe takes effect at once.
                _distance = _armsData.Get(_selected.Thing.Uid.ToString()).Distance;
                _damage = _armsData.Get(_selected.Thing.Uid.ToString()).Damage;
            }

            return isToolSelected;
        }

        public void Act()
        {
            _arms.Use(_selected.Thing.Use, Hit);
        }

        public bool Check()
        {
            return false;
        }

        public void Hit()
        {
            // The ray goes through the screen centre, reaches as far as the tool's distance and
            // tests all layers; only the first hit counts.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            if (Physics.Raycast(ray, out RaycastHit hit, _distance))
            {
                Collider coll = hit.collider;

                if (coll != null)
                {
                    if (coll.CompareTag("Resources"))
                    {
                        // The hit object's ResourcesId and the tool use that struck it are handed
                        // to the resource manager.
                        _resourcesManager.Take(coll.GetComponent<ResourcesId>(), _selected.Thing.Use);
                    }
                    else if (coll.CompareTag("Enemy"))
                    {
                        Debug.Log($"Damege {_damage} {coll.name}");
                    }
                }
            }
        }
    }
}
