/*
 * Shark enemy manager with empty overrides. Shark passes it as its handle in enemy create and
 * destroy signals.
 */
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using Survival.Ai;
using Survival.Ai.Enemy;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Survival.Ai.Shark
{
    public class ManagerShark : BaseEnemyManager
    {
        public override void Step()
        {
        }

        public override void ActionStart()
        {
           
        }
    }
}
