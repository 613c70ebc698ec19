/*
 * Contracts for moving onto a vehicle object or to a point within a time, plus an empty IEnemyAct.
 */
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy.Interfaces
{
    public interface IEnemyMove
    {
        void MoveOnVechicle(GameObject vechicle);
        void Move(Vector3 point, float time);
    }

    public interface IEnemyAct
    {
    }
}
