/*
 * Turns a tool hit on a resource into loot. With a pickaxe, every item entry listed for the
 * resource's uid is handed out through the AddItem signal and counted under a
 * "resource.collected." statistics key. Then the resource takes one hit, and its game object is
 * destroyed once its health runs out.
 */
using Statistics.Signals;
using Survival.Signals;
using Survival.Ux;
using Things.Enums;
using UnityEngine;

namespace Survival.Controllers
{
    public class ResourcesManager
    {
        private readonly PickablesManager _pickables;
        private readonly AddItem _addItem;
        private readonly StatisticsAdd _statisticsAdd;

        public ResourcesManager(PickablesManager pickables, AddItem addItem, StatisticsAdd statisticsAdd)
        {
            _pickables = pickables;
            _addItem = addItem;
            _statisticsAdd = statisticsAdd;
        }

        /// <summary>
        /// Удар инструментом по ресурсу.
        /// </summary>
        public void Take(ResourcesId resource, ThingUse use)
        {
            // A null or destroyed resource, or any tool but the pickaxe, does nothing. The loot
            // loop runs before Hit, so each hit pays the full yield, the final one included; with
            // the default health of 1 the first hit both pays and destroys.
            if (resource == null || use != ThingUse.Pickaxe) return;
            foreach (var entry in _pickables.Get(resource.Uid).GetEntries())
            {
                _addItem.Fire(entry.Uid, entry.Count);
                _statisticsAdd.Fire("resource.collected." + entry.Uid, entry.Count);
            }
            if (resource.Hit())
            {
                Object.Destroy(resource.gameObject);
            }
        }
    }
}
