/*
 * Runs the zombie-raft sequence. On each quest Awake signal it places the raft near the player,
 * spawns a zombie on it through EnemyFabric, and moves the raft in. When the move ends, it reports
 * the zombie's action as done, gives the raft 50 health, subscribes to shark damage and sends the
 * shark after the raft. Shark bites lower that health; at zero or below the shark stops hunting
 * and the raft sinks.
 */
using System;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Ai.Enemy.ZombieAI;
using Quests;
using Quests.Signals;
using Survival.Ai.Shark;
using Survival.Signals;
using Survival.Views;
using UnityEngine;
using Object = System.Object;

namespace Survival.Ai.Raft
{
    public class RaftManager
    {
        private readonly Raft _raft;
        private readonly Survival.Ai.Shark.Shark _shark;
        private readonly QuestSignals _questSignals;
        private readonly Movement _player;
        private readonly DamageOnZombieRaft _damage;
        private readonly EnemyFabric _enemyFabric;
        private readonly EnemyActionDone _enemyActionDone;

        private int _raftHealth;
        private BaseEnemyManager _managerZombie;

        public RaftManager(Raft raft, Survival.Ai.Shark.Shark shark, QuestSignals questSignals, Movement player,
            DamageOnZombieRaft damage, EnemyFabric enemyFabric, EnemyActionDone enemyActionDone)
        {
            _raft = raft;
            _shark = shark;
            _questSignals = questSignals;
            _player = player;
            _damage = damage;
            _enemyFabric = enemyFabric;
            _enemyActionDone = enemyActionDone;
            // Subscribing in the constructor makes the manager react to quest Awake signals as
            // soon as it is built.
            Listen();
            Debug.Log("start");
        }

        private void Listen()
        {
            _questSignals.Awake.Listen(Initialiaze);
        }

        private void UnListen()
        {
            _questSignals.Awake.Unlisten(Initialiaze);
        }

        //Listener for quests
        public void Initialiaze(string questName)
        {
            _raft.Initialiaze(_player.transform.position);
            // The zombie is created before Move starts, so OnMoved can read its object when the
            // tween completes.
            AddEnemyOnRaft();
            _raft.Move(OnMoved);
        }

        private void OnSharkDamage(string name, int damage)
        {
            _raftHealth -= damage;
            // Example: with 50 health, bites of 20, 20 and 10 leave 30, 10 and then 0, and the
            // third bite sinks the raft.
            if (_raftHealth <= 0)
            {
                _shark.StopHuntForZombieRaft();
                _raft.Destroy();
            }
        }

        private void OnMoved()
        {
         _enemyActionDone.Fire(_managerZombie.GetObject.GetInstanceID(),TypeEndAction.Done);
            _raftHealth = 50;
            _damage.Listen(OnSharkDamage);
            _shark.StartHuntForZombieRaft(_raft.GetPosition());
        }

        public void AddEnemyOnRaft()
        {
            _managerZombie = _enemyFabric.Create("Zombie", TypeManager.ZombieTutorial,
                _raft.transform.position + new Vector3(-0.5f, 0.15f, -0.5f));
            Debug.Log("added");
        }
    }
}
