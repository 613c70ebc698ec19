// Stand-in for Zenject (dependency injection framework, not served by any registry):
// ScriptableObjectInstaller, an installer kept as an asset; SceneContext runs it.
using System;
using UnityEngine;

namespace Zenject
{
    public class ScriptableObjectInstaller : ScriptableObject
    {
        /// <summary>Set by SceneContext.Run before InstallBindings.</summary>
        public DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
            throw new NotImplementedException($"{GetType().Name} must override InstallBindings");
        }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller
        where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
