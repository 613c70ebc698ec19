using UnityEngine;
using Zenject;

namespace Acme.Gui
{
    /// <summary>
    /// Окно интерфейса: создаётся из своего префаба под канвасом.
    /// </summary>
    public class UiInterfaceFactory<T> : UiControllerFactory<T> where T : Object
    {
        public UiInterfaceFactory(T prefab, Canvas canvas, DiContainer container) : base(prefab, canvas, container)
        {
        }
    }
}
