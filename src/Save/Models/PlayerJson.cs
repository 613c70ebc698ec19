/*
 * Serializable player save: container states, keyed long values, uid entries and the tutorial
 * flag. PlayerManager reads it under key Player.Data.
 */
using System;
using System.Collections.Generic;
using Containers.Models;

namespace Save.Models
{
    [Serializable]
    public class PlayerJson
    {
        public List<StorageJson> Containers;
        public LongEntry[] Entries;
        public string[] UidEntries;
        public bool IsDoneTutorial;
    }
}
