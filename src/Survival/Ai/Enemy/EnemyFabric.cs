using System;
using System.Collections.Generic;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Ai.Enemy.ZombieAI;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    /// <summary>
    /// Spawns enemies and keeps a registry of their managers, keyed by each GameObject's instance
    /// id.
    /// </summary>
    public class EnemyFabric
    {
        private readonly EnemyModels _enemy;
        private readonly UIModelEnemy _modelEnemy;
        private readonly DiContainer _di;
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so an object cannot be registered twice
        /// through Create or AddManager.
        /// </summary>
        private Dictionary<int, BaseEnemyManager> _enemies;

        public EnemyFabric(UIModelEnemy modelEnemy, EnemyModels enemy, DiContainer di)
        {
            _modelEnemy = modelEnemy;
            _enemy = enemy;
            _di = di;

            _enemies = new Dictionary<int, BaseEnemyManager>();
        }

        public BaseEnemyManager Create(string uid, TypeManager typeManager, Vector3 point)
        {
            // The prefab is activated and positioned before the manager is initialised and
            // started, so the manager sees its final position.
            var obj = _di.InstantiatePrefab(_modelEnemy.Get(uid));
            obj.SetActive(true);
            obj.transform.position = point;
            var manager = GetManager(typeManager);
            var model = _enemy.Get(uid);
            manager.Initialiaze(obj, model);
            _enemies.Add(obj.GetInstanceID(), manager);
            Debug.Log("create");
            // The manager is already registered when it starts, so lookups made during StartEnemy
            // find it.
            manager.StartEnemy();
            return manager;
        }

        public BaseEnemyManager GetManager(int uid)
        {
            // Throws KeyNotFoundException for an instance id that was never registered.
            return _enemies[uid];
        }

        public void AddManager(GameObject obj, BaseEnemyManager manager)
        {
            _enemies.Add(obj.GetInstanceID(), manager);
        }


        /// <summary>
        /// Returns a fresh manager on every call. The container fills its injected members before
        /// use. Any type other than the two listed throws.
        /// </summary>
        BaseEnemyManager GetManager(TypeManager type)
        {
            switch (type)
            {
                case TypeManager.ZombieTutorial:
                    BaseEnemyManager manager = new ZombieAI.ManagerZombie();
                    _di.Inject(manager);
                    return manager;
                case TypeManager.Shark:
                    manager = new global::Survival.Ai.Shark.ManagerShark();
                    _di.Inject(manager);
                    return manager;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
