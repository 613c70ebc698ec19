// Stand-in for Zenject (dependency injection framework, not served by any registry):
// the [Inject] attribute and the interfaces the container and SceneContext know about.
using System;

namespace Zenject
{
    /// <summary>Marks a constructor, field, property or method that the container fills.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InjectAttribute : Attribute { }

    /// <summary>Made by the container for FromFactory bindings; Create gives the instance.</summary>
    public interface IFactory<T>
    {
        T Create();
    }

    /// <summary>SceneContext calls Initialize once, after the scene is injected.</summary>
    public interface IInitializable
    {
        void Initialize();
    }

    /// <summary>SceneContext calls Tick every frame.</summary>
    public interface ITickable
    {
        void Tick();
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message, Exception inner = null) : base(message, inner) { }
    }
}
