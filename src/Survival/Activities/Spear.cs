/*
 * Handles the spear against the shark. Check raycasts from the screen centre on the Enemy layer
 * within the spear's reach and remembers whether an Enemy-tagged collider is in front. Act plays
 * the throw animation and sound, with Hit as the animation callback. Hit damages the shark only if
 * the last Check succeeded, and also adds a statistic, a sound and vibration.
 */
using Containers.Controllers;
using JetBrains.Annotations;
using Survival.Ai.Shark;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Ux;
using Survival.Windows;
using UnityEngine;
using Other;
using Setting.Models;
using Statistics.Signals;
using Things.Models;

namespace Survival.Activities
{
    public class Spear : AudioActivity, IActivity
    {
        private readonly StackContainer _container;
        private Containers.Models.Cell _selected;
        private readonly Arms _arms;
        private readonly ArmsData _armsData;
        private readonly ResourcesManager _resourcesManager;
        private readonly Shark _shark;
        private readonly GameSettings _settings;
        private readonly StatisticsInc _statisticsInc;
        private readonly DamageSystem.DamageManager _damageManager;
        private float _distance;
        private int _damage;
        /// <summary>
        /// Built once in the constructor; Check ignores colliders on any other layer.
        /// </summary>
        private int _layerMask;
        private Collider _coll;
        /// <summary>
        /// Result of the last Check; Hit uses it instead of casting again.
        /// </summary>
        private bool _isCheck;

        public Spear(StackContainer container,
            Arms arms,
            ArmsData armsData,
            ResourcesManager resourcesManager,
            AudioPlayer audioPlayer, 
            Shark shark, 
            GameSettings settings,
            DamageSystem.DamageManager damageManager,
            StatisticsInc statisticsInc) : base(armsData, audioPlayer)
        {
            _container = container;
            _arms = arms;
            _armsData = armsData;
            _resourcesManager = resourcesManager;
            _shark = shark;
            _settings = settings;
            _statisticsInc = statisticsInc;
            _damageManager = damageManager;
            _layerMask = LayerMask.GetMask("Enemy");
        }

        public string Icon => "function_icon_04";
        public int Priority => 200;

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

            // Reach and damage come from arms data for the spear's uid and are refreshed on every
            // positive check.
            _selected = _container.Selected();
            var isToolSelected = _selected != null && _selected.Thing != null &&
                       _selected.Thing.Use == Things.Enums.ThingUse.Spear;
            if (isToolSelected)
            {
                _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                UpdateAudioData(_selected.Thing.Uid.Uid);
                _distance = _armsData.Get(_selected.Thing.Uid.ToString()).Distance;
                _damage = _armsData.Get(_selected.Thing.Uid.ToString()).Damage;
            }

            return isToolSelected;
        }

        public void Act()
        {
            _arms.Use(_selected.Thing.Use, Hit);
            PlayRandomInAudio();
        }

        public bool Check()
        {
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            if (Physics.Raycast(ray, out RaycastHit hit, _distance, _layerMask))
            {
                _coll = hit.collider;

                // A collider on the Enemy layer also needs the Enemy tag to count.
                if (_coll != null && _coll.CompareTag("Enemy"))
                {
                    _isCheck = true;
                    return true;
                }
            }

            _isCheck = false;
            return false;
        }

        public void Hit()
        {
            if (_isCheck)
            {
                _statisticsInc.Fire("player.damage.shark");
                // Damage goes to the single injected shark.
                _shark.ApplyDamage();
                PlayRandomActionAudio();
                _settings.HandleVibration();
            }
        }
    }
}
