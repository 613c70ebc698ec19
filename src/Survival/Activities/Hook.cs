/*
 * Runs the hook tool as one coroutine, started by Act or Press, that throws the hook out and pulls
 * it back. The first loop fills the drawer's press gauge; a Release then plays the throw
 * animation, whose callback drops the hook. The drawer answers through OnCollide or OnMissEvent.
 * After a landing, the coroutine sets up the pull and runs the gauge back down, then collects what
 * was hooked and grants experience and statistics. A miss, swimming or leaving the base screen
 * stops the routine and resets the arms.
 */
using System;
using System.Collections;
using Setting.Models;
using Spreadsheets.Stepables;
using Statistics.Signals;
using Survival.Drawers;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using Things.Enums;
using DG.Tweening;
using Survival.Controllers;
using Tutorial;
using UnityEngine;
using Zenject;
using AddExpirience = Survival.Signals.AddExpirience;
using AddItem = Survival.Signals.AddItem;
using HideBeltBar = Survival.Signals.HideBeltBar;
using PickablesManager = Survival.Controllers.PickablesManager;

namespace Survival.Activities
{
    public class Hook : AudioActivity, IActivityLerp
    {
        /// <summary>
        /// Normal order is None → Drop → DropDone → Collide → Pull → DoPull → PullDone → None. A
        /// Release during DoPull drops back to Pull, and the pull loop then restarts the press.
        /// </summary>
        private State _state;

        private readonly Survival.Drawers.HookDrawer _hook;
        private readonly PickablesManager _pickables;
        private readonly Containers.Controllers.StackContainer _container;
        private readonly AddItem _addItem;
        private Containers.Models.Cell _selected;
        private readonly Arms _arms;
        private readonly HideBeltBar _onHideBeltBar;
        private readonly Signals.Swimming _onSwimming;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly AddExpirience _addExpirience;
        private readonly TutorialStepDone _tutorialStepDone;
        private readonly Other.UnityHelper _unityHelper;
        private readonly Other.AudioPlayer _audioPlayer;
        /// <summary>
        /// Each holds a handler that removes itself, so the first Invoke leaves the field null and
        /// later ?.Invoke calls do nothing.
        /// </summary>
        private Action _hookDrop;
        private Action _hookPull;
        private Action _action;
        private enum State 
        {
            None,
            Drop,
            DropDone,
            Collide,
            Pull,
            DoPull,
            PullDone
        }

        /// <summary>
        /// Gauge value from the drawer: the throw ends once it reaches 0.99, and the pull ends at
        /// 0.1 or below.
        /// </summary>
        private float _percent;
        private bool _isSwim;
        private bool _use;
        private bool _isMiss;

        /// <summary>
        /// While a routine is running, Act and Press ignore input, so only one cast runs at a time.
        /// </summary>
        private Coroutine _routine;

        public Hook(HookDrawer hook,
            Survival.Controllers.PickablesManager pickables, 
            Containers.Controllers.StackContainer container,
            AddItem addItem, 
            Arms arms, 
            HideBeltBar onHideBeltBar, 
            Signals.Swimming onSwimming,
            ArmsData armsData,
            Other.AudioPlayer audioPlayer, 
            StatisticsAdd statisticsAdd,
            AddExpirience addExpirience,
            TutorialStepDone tutorialStepDone, 
            Other.UnityHelper unityHelper) : base(armsData, audioPlayer)
        {
            _hook = hook;
            _pickables = pickables;
            _container = container;
            _addItem = addItem;
            _arms = arms;
            _onHideBeltBar = onHideBeltBar;
            _onSwimming = onSwimming;
            _statisticsAdd = statisticsAdd;
            _addExpirience = addExpirience;
            _tutorialStepDone = tutorialStepDone;
            _unityHelper = unityHelper;

            _hook.Listen(OnCollide, OnMissEvent);
            _onSwimming.Listen(OnSwimming);
            _hookDrop += OnDropHook;
            _hookPull += OnPullHook;
        }

        public string Icon => "function_icon_05";
        public int Priority => 200;

        public void Listen(Action action)
        {
            _action = action;
        }

        private void OnMissEvent()
        {
            OnMiss();
        }

        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.Base) return Disable();
            _selected = _container.Selected();
            var isToolSelected = _selected != null && _selected.Thing != null && (_selected.Thing.Use == ThingUse.Hook ||
                       _selected.Thing.Use == ThingUse.MetalHook);
            if (isToolSelected)
            {
                _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                UpdateAudioData(_selected.Thing.Uid.Uid);
            }

            return isToolSelected;
        }

        public void Act()
        {
            if (_routine != null) return;

            _use = true;
            _hookDrop?.Invoke();
            _routine = _unityHelper.StartRoutine(DoAction());
        }

        public bool Check()
        {
            return false;
        }

        private void OnDropHook()
        {
            _hookDrop -= OnDropHook;
        }

        private void OnPullHook()
        {
            _hookPull -= OnPullHook;
        }

        /// <summary>
        /// For each hooked pickable uid, every entry goes to the inventory and its per-resource
        /// statistic, and their sum goes to the total. Experience is 10 per pickable, not per item:
        /// 3 pickables holding 7 items give 30. An empty result grants nothing.
        /// </summary>
        private void Take()
        {
            var current = _hook.Take();
            if (current.Length == 0) return;

            foreach (var uid in current)
            {
                var entries = _pickables.Get(uid).GetEntries();
                var count = 0;
                foreach (var entry in entries)
                {
                    count += entry.Count;
                    _addItem.Fire(entry.Uid, entry.Count);
                    _statisticsAdd.Fire("resource.collected." + entry.Uid, entry.Count);
                }

                _statisticsAdd.Fire("resource.collected.all", count);
            }
            
            var expirience = 10 * current.Length;
            _addExpirience.Fire(expirience);
        }

        /// <summary>
        /// Sets the Collide state that the coroutine's wait loop is waiting for. It also records
        /// the drop distance and advances a running tutorial.
        /// </summary>
        public void OnCollide(double distance)
        {
            _state = State.Collide;
            PlayRandomActionAudio();
            _statisticsAdd.Fire("hook.dropDistance", distance);
            if (UITutorialView.IsStart) _tutorialStepDone.Fire("HookDrop");
        }
        /// <summary>
        /// Stops the routine, puts the hook back in idle arms, discards whatever the drawer holds
        /// and restores the belt bar.
        /// </summary>
        public void OnMiss()
        {
            _state = State.None;
            _use = false;
            DisableHook();
            _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
            _hook.Take();
            _onHideBeltBar.Fire(false);
            _isMiss = true;
        }

        /// <summary>
        /// Runs the miss reset only when the remembered selection is still a hook or metal hook. It
        /// always returns false, so IsActual can return its result directly.
        /// </summary>
        private bool Disable()
        {
            Debug.Log("[Hook] <color=red>Disable</color>");
            _use = false;
            if (_selected == null) return false;
            if (_selected.Thing != null && (_selected.Thing.Use == ThingUse.Hook || _selected.Thing.Use == ThingUse.MetalHook)) OnMiss();
            _selected = null;
            return false;
        }

        /// <summary>
        /// Only entering water aborts. The hook is emptied and set back to its default state before
        /// the routine stops.
        /// </summary>
        private void OnSwimming(bool isSwim)
        {
            _isSwim = isSwim;
            if (!_isSwim) return;
            _state = State.None;
            _hook.Take();
            _hook.HookDefaulState();
            DisableHook();
        }

        private void DisableHook()
        {
            if (_routine != null)
            {
                _unityHelper.StopRoutine(_routine);
                _routine = null;
            }
            _arms.Disable();
            if (!_isSwim) _onHideBeltBar.Fire(false);
        }

        public bool IsUse()
        {
            return _use;
        }

        public float Press()
        {
            if (_routine != null) return 0f;

            _use = true;
            _hookDrop?.Invoke();
            _routine = _unityHelper.StartRoutine(DoAction());
            return 0f;
        }

        public IEnumerator DoAction()
        {
            _percent = 0;
            // Throw phase: the first frame moves None → Drop and starts the gauge. When the gauge
            // reaches 0.99, Release sets DropDone and plays the throw animation.
            while (_percent < 0.99f)
            {
                if (_state == State.None)
                {
                    _state = State.Drop;
                    _hook.PressStart();
                    _onHideBeltBar.Fire(true);
                }

                _percent = _hook.Press();
                yield return 0;
            }
            Release();

            // Waits for OnCollide, then moves Collide → Pull → DoPull on successive frames,
            // restarting the gauge at each step.
            while (_state != State.DoPull)
            {
                if (_state == State.Collide)
                {
                    _state = State.Pull;
                    _hook.PressStart();
                }else if (_state == State.Pull)
                {
                    _hookPull?.Invoke();
                    _state = State.DoPull;
                    _hook.PressStart();
                }
                yield return 0;
            }
            // Because the state is DoPull and the gauge is about 0.99, this Release stops the
            // press and sets Pull. The next loop restarts the press on its first frame.
            Release();
            
            yield return 0;
            
            // Pull phase: once the state is DoPull and the gauge is at or below 0.1, the catch is
            // collected, the hook is redrawn and Release returns PullDone to None, which clears
            // _use.
            while (_percent > 0.1f)
            {
                if (_state == State.Pull)
                {
                    _hookPull?.Invoke();
                    _state = State.DoPull;
                    _hook.PressStart();
                }
                
                _percent = _hook.Press();
                if (_state == State.DoPull && _percent <= 0.1f)
                {
                    Take();
                    PlayRandomOutAudio();
                    DisableHook();
                    _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                    _state = State.PullDone;
                    Release();
                }

                yield return 0;
            }

            _routine = null;
        }

        /// <summary>
        /// Changes state only on the transitions shown; any NullReferenceException raised here is
        /// logged rather than thrown.
        /// </summary>
        public void Release()
        {
            try
            {
                if (_state == State.None)
                    return;
                else if (_state == State.Drop)
                {
                    _state = State.DropDone;
                    PlayRandomInAudio();
                    _arms.Use(_selected.Thing.Use, () => { _hook.Drop(); });
                }
                else if (_state == State.DoPull && _percent > 0f)
                {
                    _hook.StopPress();
                    _state = State.Pull;
                }
                else if (_state == State.PullDone && _percent <= 0.1f)
                {
                    _state = State.None;
                    _use = false;
                    _hook.StopPress();
                    if (UITutorialView.IsStart) _tutorialStepDone.Fire("HookPull");
                }
            }
            catch (NullReferenceException)
            {
                Debug.LogError("[Hook.Release] Null");
            }
        }

        /// <summary>
        /// Clears only the busy flag; a running routine keeps going.
        /// </summary>
        public void NotActual()
        {
            _use = false;
        }
    }
}
