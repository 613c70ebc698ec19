/*
 * Serializable pair of a key and a long value, stored in PlayerJson.Entries.
 */
using System;

namespace Save.Models
{
    [Serializable]
    public class LongEntry
    {
        public string Key;
        public long Value;
    }
}
