/*
 * Asset holding the item list. Both Get overloads give null for null input. Otherwise they return
 * the first item whose uid string matches, or null.
 */
using System.Linq;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// База данных игровых вещей.
    /// </summary>
    [CreateAssetMenu(menuName = "Things/Items", fileName = "Items")]
    public class Items : ScriptableObject
    {
        [SerializeField] private Item[] _items;

        public Item Get(ThingType thing)
        {
            return thing is null ? null : Get(thing.Uid);
        }

        public Item Get(string uid)
        {
            // Each call scans the whole array and builds a ThingType for every item it checks,
            // through Item.Uid.
            return uid == null ? null : _items.FirstOrDefault(item => item.Uid.Uid == uid);
        }
    }
}
