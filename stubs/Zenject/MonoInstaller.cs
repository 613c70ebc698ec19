// Stand-in for Zenject (dependency injection framework, not served by any registry):
// MonoInstaller, an installer living on a scene GameObject; SceneContext runs it.
using System;
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        /// <summary>Set by SceneContext.Run before InstallBindings.</summary>
        public DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
            throw new NotImplementedException($"{GetType().Name} must override InstallBindings");
        }
    }
}
