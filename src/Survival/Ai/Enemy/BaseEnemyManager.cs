/*
 * Base for enemies driven by a sequence of steps. Initialiaze binds the GameObject and its move,
 * attack and damage-view components, copies the model and fills health. StartEnemy begins at step
 * 0. When EnemyActionDone reports this object, the step's done or fail transition picks the next
 * index, and the subclass's ActionStart runs it. DoDamage lowers health and updates the bar or
 * triggers death.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DamageSystem.Interfaces;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using Spreadsheets.Stepables;
using Survival.Controllers;
using Survival.Signals;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    public abstract class BaseEnemyManager : IStepable
    {
        [Inject] private EnemyActionDone _actionDone;
        [Inject] protected EnemyCreate _enemyCreate;
        [Inject] private EnemyFabric _enemyFabric;

        protected List<Step> _sequence;
        /// <summary>
        /// Transitions index _sequence directly, so the sequence must be filled before any action
        /// reports back.
        /// </summary>
        protected int _markerForSequence;
        public bool IsPaused { get; private set; }
        protected EnemyModel _model;
        protected GameObject _obj;
        protected IEnemyMove _move;
        protected global::Survival.Ai.Enemy.Interfaces.IEnemyAttack _attack;
        protected global::Survival.Ai.Enemy.BaseDamageableView _damageable;
        private float _currentHp;

        public abstract void Step();


        public abstract void ActionStart();

        protected BaseEnemyManager()
        {
        }

        public EnemyModel GetModel => _model;
        public string GetUid => _model.Uid;

        public GameObject GetObject => _obj;

        public void Initialiaze(GameObject obj, EnemyModel model)
        {
            _obj = obj;
            _move = _obj.GetComponent<IEnemyMove>();
            _attack = obj.GetComponent<global::Survival.Ai.Enemy.Interfaces.IEnemyAttack>();
            _damageable = obj.GetComponent<global::Survival.Ai.Enemy.BaseDamageableView>();
            _model = model.Clone();
            _currentHp = _model.MaxHP;
            _damageable.SetHealthBarNormalized(1f);
            _damageable.ShowBar(false);

            Listen();
        }

        public void StartEnemy()
        {
            _markerForSequence = 0;
            ActionStart();
        }

        void Listen()
        {
            _actionDone.Listen(OnActionDone);
        }

        void OnActionDone(int uid, TypeEndAction type)
        {
            // All managers listen to the same signal, so reports for other enemies are filtered
            // out by instance id.
            if (uid != _obj.GetInstanceID()) return;

            // Example: if the current step has TranstionWhenDone 2 and TranstionWhenFail 1, Done
            // moves to step 2 and any other result moves to step 1.
            _markerForSequence = type == TypeEndAction.Done ? _sequence[_markerForSequence].TranstionWhenDone : _sequence[_markerForSequence].TranstionWhenFail;
            ActionStart();
        }

        /// <summary>
        /// Lighter setup: binds only the damage view and builds a model with the given icon and 40
        /// HP. It fetches no move or attack component and does not subscribe.
        /// </summary>
        public void SetObj(GameObject obj, String icon)
        {
            _obj = obj;
            _damageable = obj.GetComponent<global::Survival.Ai.Enemy.BaseDamageableView>();
            _model = new EnemyModel();
            _model.Icon = icon;
            _model.MaxHP = 40f;
            _currentHp = _model.MaxHP;
        }

        public void DoDamage(float damage)
        {
            // Example: with MaxHP 40, a hit of 30 leaves 10 and shows the bar at 0.25; a further
            // 10 brings health to 0 and triggers OnDie.
            _currentHp -= damage;
            if (_currentHp <= 0)
            {
                _damageable.ShowBar(false);
                _damageable.OnDie();
            }
            else
            {
                _damageable.ShowBar(true);
                var value = _currentHp / _model.MaxHP;
                _damageable.SetHealthBarNormalized(value);
                _damageable.OnDamage();
            }
        }
    }


    public class Step
    {
        public int Id;
        public int TranstionWhenDone;
        public int TranstionWhenFail;

        public Step(int id, int transtionWhenDone, int transtionWhenFail)
        {
            Id = id;
            TranstionWhenDone = transtionWhenDone;
            TranstionWhenFail = transtionWhenFail;
        }
    }
}
