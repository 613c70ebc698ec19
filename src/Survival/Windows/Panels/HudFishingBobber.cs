/*
 * Timing window for a fishing bite. OnFishing starts an attempt. Step, run repeatedly, raises
 * OnCatchAction(true) when the window opens and OnCatchAction(false) when it closes. Act ends the
 * attempt and reports whether the press came inside the window.
 */
using System;
using Spreadsheets.Stepables;
using UnityEngine;

namespace Survival.Windows.Panels
{
    /// <summary>
    /// Поклёвка: окно, в которое нужно успеть нажать.
    /// </summary>
    public class HudFishingBobber : IStepable
    {
        private const float Delay = 1f;
        private const float Window = 1.5f;

        private float _start = -1;
        private bool _isCatch;

        public event Action<bool> OnCatchAction = _ => { };
        public event Action<bool> OnClickAction = _ => { };

        public bool IsPaused => false;

        public void OnFishing()
        {
            _start = Time.time;
        }

        public void Step()
        {
            // With OnFishing at time 10, the window is open from 11 up to 12.5. A _start of -1
            // means no attempt is running.
            var isCatch = _start >= 0 && Time.time >= _start + Delay && Time.time < _start + Delay + Window;
            if (isCatch == _isCatch) return;
            _isCatch = isCatch;
            OnCatchAction(isCatch);
        }

        public void Act()
        {
            var caught = _isCatch;
            // Clearing _start first makes this Step close an open window, so OnCatchAction(false)
            // fires before OnClickAction.
            _start = -1;
            Step();
            OnClickAction(caught);
        }
    }
}
