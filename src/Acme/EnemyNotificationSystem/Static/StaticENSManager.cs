/*
 * Keeps a list of enemies reported by the create and destroy signals and shows a panel with the
 * icon of the enemy nearest the player. The panel's button fires a look-at signal toward that
 * enemy's position. Step is meant to be called repeatedly: it shows or hides the panel by enemy
 * count, re-measures distances, and swaps the icon only when the nearest enemy changes. Attach has
 * to run before enemies arrive, because it locates the player transform that every distance is
 * measured from. Listen and Unlisten pair up the panel button and both enemy signals.
 */
using System;
using System.Collections.Generic;
using DefaultNamespace.Survival.Ai.Enemy;
using EnemyNotificationSystem.Static;
using Acme.Gui.Interfaces;
using Spreadsheets.Stepables;
using Survival;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using IUid = Acme.Codebase.Interfaces.IUid;

namespace EnemyNotificationSystem.Static
{
    public class StaticENSManager : IHud, IStepable, IPanel
    {
        private readonly UIStaticENSPanel _panel;
        private readonly PlayerLookAt _onLookAt;
        private readonly EnemyCreate _onCreate;
        private readonly EnemyDestroy _onDestroy;
        /// <summary>
        /// Parallel to _enemyDistances: entry i of that list is the squared distance of enemy i, so
        /// every add or remove must hit both lists at the same index.
        /// </summary>
        private List<BaseEnemyManager> _enemyList;
        private List<float> _enemyDistances;
        /// <summary>
        /// The enemy whose icon is on the panel, compared by reference in Step so SetIcon runs only
        /// when the nearest enemy actually changes.
        /// </summary>
        private BaseEnemyManager _nearest;
        private Transform _player;
        private ScreenState _screenState;

        public StaticENSManager(
            UIStaticENSPanel panel,
            PlayerLookAt onLookAt,
            EnemyCreate onCreate,
            EnemyDestroy onDestroy)
        {
            _panel = panel;
            _onLookAt = onLookAt;
            _onCreate = onCreate;
            _onDestroy = onDestroy;
            _screenState = ScreenState.None;
            _enemyList = new List<BaseEnemyManager>();
            _enemyDistances = new List<float>();
        }

        public string Uid => "StaticENSManager";

        public bool IsPaused => false;

        public void Attach(Transform parent)
        {
            _panel.Attach(parent);
            _panel.transform.SetAsLastSibling();
            // The player is found by scanning the scene for a Movement component, so
            // GetSqrDistance needs Attach to have run first.
            _player = UnityEngine.Object.FindObjectOfType<Survival.Views.Movement>().transform;
        }

        public void Detach()
        {
            _panel.Detach();
        }

        public void Listen()
        {
            _panel.Listen(OnLookAt);
            _onCreate.Listen(OnCreate);
            _onDestroy.Listen(OnDestroy);
        }

        public void Unlisten()
        {
            _panel.Unlisten();
            _onCreate.Unlisten(OnCreate);
            _onDestroy.Unlisten(OnDestroy);
        }

        public void Step()
        {
            // With two or more enemies, every distance is recomputed each step before the minimum
            // is chosen.
            if (_enemyList.Count > 1)
            {
                if (!_panel.IsActive)
                    _panel.Show(true);
                RefreshList();
                var nearest = FindNearest();
                if (_nearest != nearest)
                    RefreshNearest(nearest);
            }
            else if (_enemyList.Count == 1)
            {
                // A single enemy needs no distance; the icon is reset only if the panel was hidden
                // or a different enemy was shown before.
                if (!_panel.IsActive || _nearest != _enemyList[0])
                {
                    _panel.Show(true);
                    RefreshNearest(_enemyList[0]);
                }
            }
            else
            {
                if (_panel.IsActive)
                    _panel.Show(false);
            }
        }

        private void OnLookAt()
        {
            // Sends the current nearest enemy's world position, as chosen by the last Step.
            _onLookAt.Fire(_nearest.GetObject.transform.position);
        }

        private BaseEnemyManager FindNearest()
        {
            var index = 0;
            // Linear scan for the smallest distance; ties keep the lower index, e.g. distances [9,
            // 4, 4] give index 1.
            for (var i = 1; i < _enemyDistances.Count; i++)
            {
                if (_enemyDistances[i] < _enemyDistances[index])
                    index = i;
            }
            return _enemyList[index];
        }

        private void RefreshNearest(BaseEnemyManager manager)
        {
            _nearest = manager;
            _panel.SetIcon(manager.GetModel.Icon);
        }

        private void OnCreate(BaseEnemyManager manager)
        {
            _enemyList.Add(manager);
            // Appended together with the enemy so both lists keep the same indices; the value is
            // refreshed later by RefreshList.
            _enemyDistances.Add(GetSqrDistance(manager));
        }

        private void OnDestroy(BaseEnemyManager manager)
        {
            // The index is taken before removal so the matching distance can be dropped; an
            // untracked manager gives -1 and leaves both lists unchanged.
            var index = _enemyList.FindIndex(i => i == manager);
            _enemyList.Remove(manager);
            if (index >= 0 && index < _enemyDistances.Count)
                _enemyDistances.RemoveAt(index);
        }

        private void RefreshList()
        {
            for (var i = 0; i < _enemyDistances.Count; i++)
            {
                _enemyDistances[i] = GetSqrDistance(_enemyList[i]);
            }
        }

        private float GetSqrDistance(BaseEnemyManager manager)
        {
            // Squared magnitude skips the square root and still orders enemies the same way as
            // true distance.
            return (manager.GetObject.transform.position - _player.position).sqrMagnitude;
        }
    }
}
