/*
 * A ScriptableObject asset listing enemy prefabs. Get returns the prefab whose GameObject name
 * equals the uid, or falls back to the first prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    [CreateAssetMenu(menuName = "Enemy/UI", fileName = "UI")]
    public class UIModelEnemy : ScriptableObject
    {
        public List<GameObject> EnemyPrefabs;

        public GameObject Get(string uid)
        {
            try
            {
                // Single throws when no prefab or more than one prefab has the name, so duplicates
                // also take the fallback path.
                return EnemyPrefabs.Single(x => x.name.Equals(uid));
            }
            catch (Exception e)
            {
                D.Plain($"Добавьте префаб врага {uid} в файл Settings/AI/UI");
                return EnemyPrefabs[0];
            }
        }
    }
}
