/*
 * Contracts for an action offered in a given ScreenState, with an icon and a priority;
 * IActivityLerp adds Press, Release, IsUse and NotActual.
 */
using Survival.Windows;

namespace Survival.Activities
{
    public interface IActivity
    {
        string Icon { get; }
        int Priority { get; }
        bool IsActual(ScreenState state);
        void Act();
        bool Check();
    }

    public interface IActivityLerp : IActivity
    {
        bool IsUse();
        float Press();
        void Release();
        void NotActual();
    }
}
