/*
 * Asset table of what each pickable object yields. Get returns the first Pickable whose uid
 * matches, or null. Each Pickable lists item uid and count pairs, which callers read through
 * IItemEntry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Things.Models;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// Что даёт каждый подбираемый объект.
    /// </summary>
    [CreateAssetMenu(menuName = "Survival/Pickables", fileName = "Pickables")]
    public class Pickables : ScriptableObject
    {
        [SerializeField] private Pickable[] _pickables;

        public Pickable Get(string uid)
        {
            return _pickables.FirstOrDefault(pickable => pickable.Uid == uid);
        }

        [Serializable]
        public class Pickable
        {
            public string Uid;
            public ItemEntry[] Items;

            /// <summary>
            /// Returns the Items array itself, typed as IItemEntry, so callers see only Uid and
            /// Count and not the serialized fields.
            /// </summary>
            public IEnumerable<IItemEntry> GetEntries()
            {
                return Items;
            }
        }

        [Serializable]
        public class ItemEntry : IItemEntry
        {
            [SerializeField] private string _uid;
            /// <summary>
            /// Counts are stored per entry. A uid listed twice is handed out twice, once for each
            /// entry.
            /// </summary>
            [SerializeField] private int _count;

            public string Uid => _uid;
            public int Count => _count;
        }
    }
}
