/*
 * IHud is an element with a uid that can be attached to a parent or detached; IPanel can start and
 * stop listening, and HudManager calls Listen at startup.
 */
using Acme.Codebase.Interfaces;
using UnityEngine;

namespace Acme.Gui.Interfaces
{
    public interface IHud : IUid
    {
        void Attach(Transform parent);
        void Detach();
    }

    public interface IPanel
    {
        void Listen();
        void Unlisten();
    }
}
