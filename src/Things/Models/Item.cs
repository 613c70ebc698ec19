/*
 * One serialized item record: its uid, stacking settings and use.
 */
using System;
using Things.Enums;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// Вещь в базе данных.
    /// </summary>
    [Serializable]
    public class Item
    {
        public static readonly ThingType None = new ThingType("None");

        [SerializeField] private string _uid;

        public bool Stackable;

        public int StackSize = 1;

        public ThingUse Use;

        /// <summary>
        /// Builds a new ThingType on every read. Compare with Is or ==, which compare uid strings
        /// rather than references.
        /// </summary>
        public ThingType Uid => new ThingType(_uid);

        public bool Is(ThingType thing)
        {
            return Uid.Is(thing);
        }
    }
}
