/*
 * Runs the fishing rod through a cast cycle. IsActual stores the selected cell and shows the rod
 * when that cell holds one. Act starts the cast animation, whose callback drops the line. The
 * drawer then calls OnCollide when the line lands or OnMiss when the cast fails. After a landing,
 * a bobber click or a second Act ends in Take, which resets the arms and belt bar and adds one
 * fresh fish when the result is true. Swimming cancels a cast and blocks new ones.
 */
using System;
using Survival.Drawers;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using Survival.Windows.Panels;
using UnityEngine;
using AddItemMessage = Survival.Signals.AddItemMessage;
using ThingType = Things.Models.ThingType;

namespace Survival.Activities
{
    public class Fishing : AudioActivity, IActivityLerp
    {
        /// <summary>
        /// Moves None → Action on a cast and Action → Collide on landing. Take, OnMiss, swimming or
        /// Disable set it back to None. IsUse treats any state but None as busy.
        /// </summary>
        private State _state;

        private readonly FishingDrawer _fishing;
        private readonly Pickables _pickables;
        private readonly Containers.Controllers.StackContainer _container;
        private Containers.Models.Cell _selected;
        private readonly AddItemMessage _addMessage;
        private readonly Arms _arms;
        private readonly Signals.Swimming _onSwimming;
        private readonly HideBeltBar _onHideBeltBar;
        private readonly HudFishingBobber _bobber;
        private readonly Statistics.Signals.StatisticsInc _statisticsInc;
        private readonly EventMessage _eventMessage;
        private float timer;
        private bool _isSwim;
        /// <summary>
        /// Last value the bobber sent through OnCatchAction; Check returns it.
        /// </summary>
        private bool _isCheck;

        private enum State
        {
            None,
            Action,
            Collide
        }

        public Fishing(FishingDrawer fishing, Pickables pickables, Containers.Controllers.StackContainer container,
            AddItemMessage addMessage, Arms arms, Signals.Swimming onSwimming, HideBeltBar onHideBeltBar, ArmsData armsData,
            Other.AudioPlayer audioPlayer, HudFishingBobber bobber, Statistics.Signals.StatisticsInc statisticsInc,
            EventMessage eventMessage) : base(armsData, audioPlayer)
        {
            _fishing = fishing;
            _pickables = pickables;
            _container = container;
            _addMessage = addMessage;
            _arms = arms;
            _onSwimming = onSwimming;
            _onHideBeltBar = onHideBeltBar;
            _bobber = bobber;
            _statisticsInc = statisticsInc;
            _eventMessage = eventMessage;
            // The bobber's click reports the catch result to Take, and its catch event feeds
            // Catch.
            _bobber.OnClickAction += Take;
            _bobber.OnCatchAction += Catch;
            _onSwimming.Listen(OnSwimming);
        }

        public string Icon => "function_icon_05";
        public int Priority => 200;

        /// <summary>
        /// Entering or leaving water both cancel the current cast; while _isSwim is true, Act
        /// returns at once.
        /// </summary>
        private void OnSwimming(bool isSwim)
        {
            _isSwim = isSwim;
            _state = State.None;
            _fishing.Disable();
        }

        public bool IsActual(ScreenState state)
        {
            // Off the base screen the rod is put away only if a cell was selected; either way the
            // result is false.
            if (state != ScreenState.Base)
            {
                if (_selected != null)
                {
                    Disable();
                    return false;
                }

                return false;
            }

            _selected = _container.Selected();
            var isToolSelected = _selected != null && _selected.Thing != null &&
                       _selected.Thing.Use == Things.Enums.ThingUse.FishingRod;
            if (isToolSelected)
            {
                _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
                UpdateAudioData(_selected.Thing.Uid.Uid);
            }

            return isToolSelected;
        }

        private void Disable()
        {
            _state = State.None;
            _fishing.Disable();
            _arms.Disable();
            _selected = null;
        }


        public void Act()
        {
            if (_isSwim) return;
            _fishing.Listen(OnCollide, OnMiss);
            switch (_state)
            {
                // First press hides the belt bar and plays the cast animation, with _fishing.Drop
                // passed as its callback.
                case State.None:
                    _state = State.Action;
                    _onHideBeltBar.Fire(true);
                    PlayRandomInAudio();
                    _arms.Use(_selected.Thing.Use, _fishing.Drop);
                    break;
                case State.Action: break;
                // Pressing after the line has landed reels in through Take(false), which resets
                // everything but adds no fish.
                case State.Collide:
                    _bobber.Act();
                    Take(false);
                    break;
            }
        }

        private void Catch(bool cond)
        {
            _isCheck = cond;
        }

        public bool Check()
        {
            return _isCheck;
        }


        /// <summary>
        /// Shared end of a cast: puts the rod back in idle arms, and only when result is true
        /// records the statistic, adds one FishFresh to the container and shows the pickup message.
        /// </summary>
        public void Take(bool result)
        {
            _state = State.None;
            PlayRandomOutAudio();
            _onHideBeltBar.Fire(false);
            _arms.Disable();
            _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
            _fishing.Disable();

            if (result)
            {
                _statisticsInc.Fire("player.fishCaught");
                _container.Put(new ThingType("FishFresh"), 1);
                _addMessage.Fire(new ThingType("FishFresh"), 1);
            }
        }

        public void OnCollide()
        {
            _state = State.Collide;
            PlayRandomActionAudio();
            _bobber.OnFishing();
        }

        /// <summary>
        /// Resets like Take but gives no reward, and shows the RodNotEnoughDistance timed message.
        /// </summary>
        public void OnMiss()
        {
            _state = State.None;
            _arms.Disable();
            _arms.Draw(_selected.Thing.Uid, _selected.Thing.Use);
            _fishing.Disable();
            _onHideBeltBar.Fire(false);
            _eventMessage.Fire("RodNotEnoughDistance", EventMessageType.Timer);
        }

        public bool IsUse()
        {
            return _state != State.None;
        }

        /// <summary>
        /// There is no hold behaviour: Press always returns 0 and Release does nothing.
        /// </summary>
        public float Press()
        {
            return 0f;
        }

        public void Release()
        {
        }

        public void NotActual()
        {
        }
    }
}
