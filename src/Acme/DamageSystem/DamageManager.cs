/*
 * Routes a Damaged record to its target by type. Enemy damage goes to the manager that the enemy
 * fabric returns for the record's Uid; building damage and any other type throw.
 */
using System;
using Construct.Model;
using DefaultNamespace.Survival.Ai.Enemy;

namespace DamageSystem
{
    public class DamageManager
    {
        private readonly EnemyFabric _enemyFabric;
        private readonly Builder     _builder;

        public DamageManager(
            EnemyFabric enemyFabric,
            Builder builder)
        {
            _enemyFabric = enemyFabric;
            _builder = builder;
        }

        public void DoDamage(Damaged damaged)
        {
            switch (damaged.Type)
            {
                case Damaged.EType.Building:
                {
                    throw new Exception("Повреждение зданий еще не описано!");
                }
                case Damaged.EType.Enemy:
                    // Uid is typed as object, so this cast throws InvalidCastException unless Uid
                    // holds a boxed int.
                    var target = _enemyFabric.GetManager((int)damaged.Uid);
                    var damage = damaged.Value;
                    target.DoDamage(damage);
                    break;                    
                default:
                    throw new Exception("Неправильный тип объекта, которому наносится урон");
            }
        }
    }
}
