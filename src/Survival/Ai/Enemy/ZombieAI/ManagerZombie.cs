/*
 * Zombie enemy manager. On the first ActionStart it builds a two-step sequence, then picks a
 * movement command from the inherited _markerForSequence. Marker 0 makes the zombie ride the
 * injected raft, and marker 1 starts a walk. Step is empty, so all behaviour comes from
 * ActionStart.
 */
using System.Collections.Generic;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using Markers.Signals;
using Survival.Ai.Raft;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieAI
{
    public class ManagerZombie : BaseEnemyManager
    {
        [Inject] private Raft _raft;
        public bool IsPaused { get; private set; }

        public override void Step()
        {
        }

        public override void ActionStart()
        {
            D.Log("act start");
            // The sequence is built only once, on the first action, and reused afterwards.
            if (_sequence == null)
                GenerateLogic();
             D.Log("start");
            // Marker values other than 0 and 1 start no movement.
            switch (_markerForSequence)
            {
                case 0:
                    _move.MoveOnVechicle(_raft.gameObject);
                    break;
                case 1:
                    _move.Move(Vector3.one,5);
                    break;
            }
        }

        private void GenerateLogic()
        {
            // The first arguments of the two steps, 0 and 1, are the two markers the switch in
            // ActionStart handles.
            _sequence = new List<Step>()
            {
                new Step(0, 1, 1),
                new Step(1, 0, 0)
            };
        }
    }
}
