/*
 * Lets the player collect the pickable object in front of them. IsActual sphere-casts for a
 * PickableComponent and caches it in _current. Act then consumes that cached target. A normal
 * pickable has its item entries read from PickablesManager, each entry turned into item,
 * statistics and experience signals, and the object is destroyed. A special pickable only fires
 * the special-item signal. Check reports the last cast's result without casting again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Setting.Models;
using Things.Models;
using Statistics.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using Zenject;
using AddExpirience = Survival.Signals.AddExpirience;
using AddItem = Survival.Signals.AddItem;
using AddSpecialItem = Survival.Signals.AddSpecialItem;
using PickablesManager = Survival.Controllers.PickablesManager;

namespace Survival.Activities
{
    public class Pickup : IActivity
    {
        /// <summary>
        /// Target found by the most recent IsActual; Act depends on IsActual having run first and
        /// found something.
        /// </summary>
        private PickableComponent _current;

        private readonly Settings _settings;
        private readonly Caster _caster;
        private readonly PickablesManager _pickables;
        private readonly AddItem _addItem;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly AddExpirience _addExpirience;
        private readonly AddSpecialItem _addSpecialItem;
        /// <summary>
        /// Cached result of the last IsActual, returned by Check.
        /// </summary>
        private bool _isCheck;

        [Serializable]
        public class Settings
        {
            public LayerMask RayCastLayer;
            public float Distance = 2f;
        }

        public Pickup(Settings settings, 
            Caster caster, 
            PickablesManager pickables, 
            AddItem addItem,
            StatisticsAdd statisticsAdd,
            AddExpirience addExpirience,
            AddSpecialItem addSpecialItem)
        {
            _settings = settings;
            _caster = caster;
            _pickables = pickables;
            _addItem = addItem;
            _statisticsAdd = statisticsAdd;
            _addExpirience = addExpirience;
            _addSpecialItem = addSpecialItem;
        }

        public string Icon => "function_icon_06";
        public int Priority => 1000;

        public bool IsActual(ScreenState state)
        {
            // Outside the base screen state no cast happens, so _current and _isCheck keep their
            // previous values.
            if (state != ScreenState.Base) return false;

            _current = _caster.SphereCast<PickableComponent>(_settings.Distance,  _settings.RayCastLayer);
            _isCheck = _current != null;    
            return _isCheck;
        }

        public void Act()
        {
            if (!_current.Special)
            {
                var entries = _pickables.Get(_current.Uid).GetEntries();

                // Materialised once because the entries are walked by the loop and then counted
                // for experience.
                var tempEnt = entries as IList<IItemEntry> ?? entries.ToList();
                var count = 0;
                foreach (var entry in tempEnt)
                {
                    count += entry.Count;
                    _addItem.Fire(entry.Uid, entry.Count);
                    _statisticsAdd.Fire("resource.collected." + entry.Uid, entry.Count);
                }
                // Fired even when there are no entries, in which case the total is 0.
                _statisticsAdd.Fire("resource.collected.all", count);
                
                // Experience counts entries, not item quantities: three entries holding 12 items
                // in total give 30.
                var expirience = 10 * tempEnt.Count;
                
                if (expirience > 0) _addExpirience.Fire(expirience);
            }
            else
            {
                _addSpecialItem.Fire(_current.Uid);
            }     

            // The object is destroyed in both branches.
            _current.Destroy();
        }

        public bool Check()
        {
            return _isCheck;
        }
    }
}
