/*
 * Casts a fishing float onto the water ahead of the player and reports a bite after a fixed delay.
 * Listen must set both callbacks first. Drop either places and shows the float or reports a miss.
 * Update fires the bite callback once when its time comes, and Disable hides the float and cancels
 * a pending bite.
 */
using System;
using Survival.Helpers;
using UnityEngine;

namespace Survival.Drawers
{
    /// <summary>
    /// Удочка: заброс поплавка и поклёвка.
    /// </summary>
    public class FishingDrawer : MonoBehaviour
    {
        [SerializeField] private Transform _float;
        [SerializeField] private float _maxDistance = 8f;
        [SerializeField] private float _minDistance = 3f;
        [SerializeField] private float _biteTime = 3f;

        private Action _onCollide;
        private Action _onMiss;
        private float _bite;

        public void Listen(Action onCollide, Action onMiss)
        {
            _onCollide = onCollide;
            _onMiss = onMiss;
        }

        public void Drop()
        {
            // The reach is capped at _maxDistance. A landing point nearer than _minDistance (3 by
            // default) counts as a miss and leaves the float hidden; this happens, for example,
            // when looking almost straight down.
            if (Caster.WaterDistance(_maxDistance, out var point) < _minDistance)
            {
                _onMiss();
                return;
            }
            _float.position = point;
            _float.gameObject.SetActive(true);
            // A _bite of 0 means no bite is pending; with _biteTime 3, a cast at time 10 bites at
            // time 13.
            _bite = Time.time + _biteTime;
        }

        public void Disable()
        {
            _bite = 0;
            _float.gameObject.SetActive(false);
        }

        private void Update()
        {
            if (_bite == 0 || Time.time < _bite) return;
            // Cleared before the callback, so each cast bites at most once.
            _bite = 0;
            _onCollide();
        }
    }
}
