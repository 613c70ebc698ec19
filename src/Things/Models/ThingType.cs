/*
 * Item kind that wraps a uid string. Is, ==, != and Equals all compare the strings, so two
 * instances with the same uid are equal. GetHashCode follows the same string, so instances work as
 * dictionary keys.
 */
using System;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// Вид вещи.
    /// </summary>
    [Serializable]
    public class ThingType
    {
        [SerializeField] private string _uid;

        public ThingType(string uid)
        {
            _uid = uid;
        }

        public string Uid => _uid;

        public bool Is(ThingType other)
        {
            return other is not null && other._uid == _uid;
        }

        public static bool operator ==(ThingType a, ThingType b)
        {
            // Two nulls are equal. Null never equals an instance, even one whose uid is null.
            return a is null ? b is null : a.Is(b);
        }

        public static bool operator !=(ThingType a, ThingType b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Is(obj as ThingType);
        }

        public override int GetHashCode()
        {
            // A null uid hashes to 0, which keeps two null-uid instances, equal by Is, on the same
            // hash.
            return _uid == null ? 0 : _uid.GetHashCode();
        }

        public override string ToString()
        {
            return _uid;
        }
    }
}
