/*
 * Drives a zombie's animator and position. Idle and Move set the animator's Action integer to 0 or
 * 1. MoveOnVechicle stores a vehicle that Update pins the zombie to every frame. OnFallEnd and
 * OnAttackStart are animation callbacks that shift the transform up or down.
 */
using System;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieAI
{
    public class ZombieMove : MonoBehaviour, IEnemyMove, IEnemyAct
    {
        [SerializeField] private Animator _animator;

        private bool _moveOnVechicle;
        private GameObject _vechicle;

        public void Idle()
        {
            _moveOnVechicle = false;
            _animator.SetInteger("Action", 0);
        }

        public void MoveOnVechicle(GameObject vechicle)
        {
            _animator.SetInteger("Action", 0);
            _vechicle = vechicle;
            _moveOnVechicle = true;
        }

        public void Move(Vector3 point, float time)
        {
            // Clearing the flag first stops Update from snapping the zombie back onto the vehicle.
            _moveOnVechicle = false;
            Debug.Log("move zombie");
            _animator.SetInteger("Action", 1);
        }

        void Update()
        {
            if (_moveOnVechicle)
            {
                // Recomputed every frame, so the zombie follows the vehicle while it tweens. The
                // offset is 0.08 up and 1.2 along world Z.
                transform.position = _vechicle.transform.position + new Vector3(0,0.08f,1.2f);
            }
        }

        public void OnFallEnd()
        {
            Debug.Log("[Zombie] Fall done");
            transform.position += Vector3.up * .2f;
        }
        
        public void OnSwimEnd()
        {
            Debug.Log("[Zombie] Swim done");
        }
        public void OnAttackStart()
        {
            Debug.Log("[Zombie] Swim done");
            transform.position += Vector3.down*4f;
        }
    }
}
