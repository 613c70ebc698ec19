/*
 * Each step picks the first activity that is actual on the base screen, in descending Priority
 * order, and records whether its check passes so the action button can light. Act runs that
 * activity, and when the choice changes the previous one is told NotActual if it is an
 * IActivityLerp.
 */
using System.Collections.Generic;
using System.Linq;
using Spreadsheets.Stepables;
using Survival.Windows;

namespace Survival.Activities
{
    /// <summary>
    /// Кнопка действия: выбирает текущее действие и выполняет его.
    /// </summary>
    public class ActivitiesManager : IStepable
    {
        private readonly List<IActivity> _activities;

        public ActivitiesManager(List<IActivity> activities)
        {
            _activities = activities.OrderByDescending(activity => activity.Priority).ToList();
        }

        public bool IsPaused => false;

        public IActivity Current { get; private set; }

        /// <summary>
        /// Подсвечена ли кнопка действия.
        /// </summary>
        public bool IsLight { get; private set; }

        public void Step()
        {
            // First throws when no activity is actual, so at least one must be actual on every
            // step. OrderByDescending is stable, so activities with equal priority keep their
            // injected order.
            var current = _activities.First(activity => activity.IsActual(ScreenState.Base));
            if (current != Current) (Current as IActivityLerp)?.NotActual();
            Current = current;
            IsLight = current.Check();
        }

        public void Act()
        {
            Current?.Act();
        }
    }
}
