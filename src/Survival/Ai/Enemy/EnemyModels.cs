/*
 * A ScriptableObject asset holding enemy stat rows. Other code looks a row up by its uid or reads
 * all of them. EnemyModel.Clone gives a copy that can be changed without touching the asset.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    [CreateAssetMenu(menuName = "Enemy/EnemyFromSheet", fileName = "EnemyModels")]
    public class EnemyModels : ScriptableObject
    {
        /// <summary>
        /// Keeps data serialised under the name "_enemies" bound to this field.
        /// </summary>
        [SerializeField, FormerlySerializedAs("_enemies")]
        private EnemyModel[] _enemies;

        public EnemyModel[] GetAll() =>
            _enemies;

        /// <summary>
        /// Returns null when no row matches. SingleOrDefault throws InvalidOperationException when
        /// two rows share a uid.
        /// </summary>
        public EnemyModel Get(string uid) =>
            _enemies.SingleOrDefault(f => f.Uid == uid);
    }

    [Serializable]
    public class EnemyModel
    {
        public string Uid;
        public string Icon;
        public int Level;
        public float MovementSpeed;
        public float MaxHP;
        public float MinDamage;
        public float MaxDamage;
        public float Armor;
        public float AttackSpeed;
        public float AttackRange;
        public int Exp;
        public string ContainerId;

        /// <summary>
        /// Every field is a value type or an immutable string, so this field-by-field copy shares
        /// nothing with the original.
        /// </summary>
        public EnemyModel Clone()
        {
            var model = new EnemyModel
            {
                Uid = Uid,
                Icon = Icon,
                Level = Level,
                MovementSpeed = MovementSpeed,
                MaxHP = MaxHP,
                MinDamage = MinDamage,
                MaxDamage = MaxDamage,
                Armor = Armor,
                AttackSpeed = AttackSpeed,
                AttackRange = AttackRange,
                Exp = Exp,
                ContainerId = ContainerId
            };
            return model;
        }
    }
}
