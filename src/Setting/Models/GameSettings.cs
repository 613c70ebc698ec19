/*
 * Serializable settings. HandleVibration vibrates the handheld device only while Vibration is
 * true, which it is by default.
 */
using System;
using UnityEngine;

namespace Setting.Models
{
    [Serializable]
    public class GameSettings
    {
        public bool Vibration = true;

        public void HandleVibration()
        {
            if (Vibration)
            {
                Handheld.Vibrate();
            }
        }
    }
}
