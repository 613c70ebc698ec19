/*
 * Shows the tool in hand and runs a hit callback after a delay. Draw activates the object and sets
 * the animator's Tool integer, and Use fires the Use trigger and schedules the callback _hitDelay
 * seconds later. Update runs the callback once when it is due, and Disable drops any pending
 * callback.
 */
using System;
using Things.Enums;
using Things.Models;
using UnityEngine;

namespace Survival.Activities
{
    /// <summary>
    /// Руки игрока с инструментом.
    /// </summary>
    public class Arms : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private float _hitDelay = 0.3f;

        private Action _onHit;
        private float _hitTime;

        public void Draw(ThingType uid, ThingUse use)
        {
            gameObject.SetActive(true);
            _animator.SetInteger("Tool", (int)use);
        }

        public void Use(ThingUse use, Action onHit)
        {
            _animator.SetTrigger("Use");
            _onHit = onHit;
            _hitTime = Time.time + _hitDelay;
        }

        public void Disable()
        {
            _onHit = null;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (_onHit == null || Time.time < _hitTime) return;
            // The field is cleared before the call, so a callback that calls Use again keeps its
            // new schedule.
            var onHit = _onHit;
            _onHit = null;
            onHit();
        }
    }
}
