/*
 * Drives a throwable hook. While the hook is held and pressed, a percent charges toward 1. Drop
 * throws it onto the water at that share of the maximum distance. While it lies on the water and
 * is pressed, the percent falls toward 0 and the hook is pulled back toward the player, picking up
 * nearby pickables. Press scales its change by Time.deltaTime, so it is meant to run once per
 * frame. Take hands over the catch and resets the hook.
 */
using System;
using System.Collections.Generic;
using Survival.Components;
using Survival.Helpers;
using UnityEngine;

namespace Survival.Drawers
{
    /// <summary>
    /// Крюк: замах, бросок на воду и подтягивание с добычей.
    /// </summary>
    public class HookDrawer : MonoBehaviour
    {
        [SerializeField] private Transform _hook;
        [SerializeField] private float _chargeSpeed = 1f;
        [SerializeField] private float _pullSpeed = 0.3f;
        [SerializeField] private float _maxDistance = 12f;
        [SerializeField] private float _minDistance = 3f;
        [SerializeField] private float _catchRadius = 1.5f;

        private readonly List<string> _caught = new();
        private Action<double> _onCollide;
        private Action _onMiss;
        private bool _isPress;
        private bool _isDropped;
        /// <summary>
        /// Before the throw, this is the charge level. After it, it is the hook's place on the line
        /// from the player (0) to the landing point (1).
        /// </summary>
        private float _percent;
        private Vector3 _point;

        public void Listen(Action<double> onCollide, Action onMiss)
        {
            _onCollide = onCollide;
            _onMiss = onMiss;
        }

        public void PressStart()
        {
            _isPress = true;
        }

        public void StopPress()
        {
            _isPress = false;
        }

        /// <summary>
        /// В руке - замах до 1, на воде - подтягивание к 0. Процент.
        /// </summary>
        public float Press()
        {
            if (!_isPress) return _percent;
            // Charging: at _chargeSpeed 1, holding for one second gives a full charge.
            if (!_isDropped) return _percent = Mathf.Min(1f, _percent + _chargeSpeed * Time.deltaTime);

            // Pulling: at _pullSpeed 0.3, a hook that starts at 1 takes about 3.3 seconds of
            // holding to get back to 0.
            _percent = Mathf.Max(0f, _percent - _pullSpeed * Time.deltaTime);
            var hand = Camera.main.transform.position;
            // The hook moves on the water plane y = 0, between the spot under the camera and the
            // landing point.
            _hook.position = Vector3.Lerp(new Vector3(hand.x, 0, hand.z), _point, _percent);
            // Each pickable within _catchRadius of the hook this frame has its uid recorded and
            // its Destroy called; the uids wait in _caught until Take.
            foreach (var pickable in FindObjectsOfType<PickableComponent>())
            {
                if (Vector3.Distance(pickable.transform.position, _hook.position) > _catchRadius) continue;
                _caught.Add(pickable.Uid);
                pickable.Destroy();
            }
            return _percent;
        }

        public void Drop()
        {
            // A throw charged to 0.5 with _maxDistance 12 lands at most 6 away. WaterDistance
            // shortens that further when the camera looks down steeply.
            var distance = Caster.WaterDistance(_percent * _maxDistance, out _point);
            if (distance < _minDistance)
            {
                _onMiss();
                return;
            }
            _isDropped = true;
            // Set to 1 because from now on the percent marks the hook's place on the line, and
            // Press pulls it down from the far end.
            _percent = 1f;
            _hook.position = _point;
            _onCollide(distance);
        }

        /// <summary>
        /// Снять добычу с крюка.
        /// </summary>
        public string[] Take()
        {
            var caught = _caught.ToArray();
            _caught.Clear();
            HookDefaulState();
            return caught;
        }

        /// <summary>
        /// Back to the in-hand state: not pressed, not thrown, no charge, and the hook at its
        /// parent's origin. _caught is left as it is.
        /// </summary>
        public void HookDefaulState()
        {
            _isPress = false;
            _isDropped = false;
            _percent = 0f;
            _hook.localPosition = Vector3.zero;
        }
    }
}
