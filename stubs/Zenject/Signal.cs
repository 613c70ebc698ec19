// Stand-in for Zenject (dependency injection framework, not served by any registry):
// old-style signals, `class X : Signal<X, P1, P2>`, bound by DiContainer.DeclareSignal<X>().
using System;
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>Listeners kept in order; Fire calls a snapshot, so a listener may unlisten while firing.</summary>
    public abstract class SignalBase<TAction> where TAction : Delegate
    {
        private readonly List<TAction> _listeners = new List<TAction>();

        public void Listen(TAction listener)
        {
            _listeners.Add(listener ?? throw new ArgumentNullException(nameof(listener)));
        }

        /// <summary>Removes one subscription of this delegate.</summary>
        public void Unlisten(TAction listener)
        {
            _listeners.Remove(listener);
        }

        protected TAction[] Listeners => _listeners.ToArray();
    }

    public abstract class Signal<TSelf, P1> : SignalBase<Action<P1>> where TSelf : Signal<TSelf, P1>
    {
        public void Fire(P1 p1)
        {
            foreach (var l in Listeners) l(p1);
        }
    }

    public abstract class Signal<TSelf, P1, P2> : SignalBase<Action<P1, P2>> where TSelf : Signal<TSelf, P1, P2>
    {
        public void Fire(P1 p1, P2 p2)
        {
            foreach (var l in Listeners) l(p1, p2);
        }
    }

    public abstract class Signal<TSelf, P1, P2, P3> : SignalBase<Action<P1, P2, P3>> where TSelf : Signal<TSelf, P1, P2, P3>
    {
        public void Fire(P1 p1, P2 p2, P3 p3)
        {
            foreach (var l in Listeners) l(p1, p2, p3);
        }
    }
}
