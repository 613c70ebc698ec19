/*
 * Zenject factory that instantiates the given prefab under the canvas through the container, so
 * the new object's injected members are filled, then returns its T component. Each Create makes a
 * new instance.
 */
using UnityEngine;
using Zenject;

namespace Acme.Gui
{
    /// <summary>
    /// Окно управления: создаётся из своего префаба под канвасом.
    /// </summary>
    public class UiControllerFactory<T> : IFactory<T> where T : Object
    {
        private readonly T _prefab;
        private readonly Canvas _canvas;
        private readonly DiContainer _container;

        public UiControllerFactory(T prefab, Canvas canvas, DiContainer container)
        {
            _prefab = prefab;
            _canvas = canvas;
            _container = container;
        }

        public T Create()
        {
            return _container.InstantiatePrefabForComponent<T>(_prefab, _canvas.transform);
        }
    }
}
