// Stand-in for Zenject (dependency injection framework, not served by any registry):
// SceneContext, the scene's composition root: runs the installers, injects the scene,
// initializes the IInitializables and ticks the ITickables each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Not started by Awake: the host fills Installers / ScriptableObjectInstallers and calls Run()
    /// (as Zenject's SceneContext with autoRun = false).
    /// </summary>
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers { get; set; } = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers { get; set; } = new List<ScriptableObjectInstaller>();
        public DiContainer Container { get; private set; }

        private List<ITickable> _tickables;

        public void Run()
        {
            if (Container != null)
                throw new ZenjectException("SceneContext.Run was already called");
            Container = new DiContainer();
            foreach (var installer in Installers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }
            foreach (var installer in ScriptableObjectInstallers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }
            Container.ResolveRoots();

            foreach (var mb in new List<MonoBehaviour>(FindObjectsOfType<MonoBehaviour>(true)))
            {
                if (mb == null || mb == this || mb is MonoInstaller || Container.WasInjected(mb))
                    continue;
                Container.Inject(mb);
            }

            foreach (var initializable in Container.ResolveAll<IInitializable>())
                initializable.Initialize();
            _tickables = Container.ResolveAll<ITickable>();
        }

        private void Update()
        {
            if (_tickables == null)
                return;
            foreach (var tickable in _tickables.ToArray())
                tickable.Tick();
        }
    }
}
