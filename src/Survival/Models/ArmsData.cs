/*
 * Inspector-edited table of hand-held tools. Each has a uid, a distance, a damage value and three
 * lists of audio names. Get returns the first entry whose uid matches, or null when none does.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Survival.Models
{
    /// <summary>
    /// Данные инструментов в руках.
    /// </summary>
    [CreateAssetMenu(menuName = "Survival/ArmsData", fileName = "ArmsData")]
    public class ArmsData : ScriptableObject
    {
        /// <summary>
        /// Duplicate uids may be entered, but Get only ever returns the first of them.
        /// </summary>
        [SerializeField] private Arm[] _arms;

        public Arm Get(string uid)
        {
            return _arms.FirstOrDefault(arm => arm.Uid == uid);
        }

        [Serializable]
        public class Arm
        {
            public string Uid;
            public float Distance;
            public int Damage;
            public string[] InAudio;
            public string[] OutAudio;
            public string[] ActionAudio;
        }
    }
}
