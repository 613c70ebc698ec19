/*
 * On Initialize, attaches every IHud that Zenject injects into the list under the canvas's
 * transform. It starts listening on each one that also implements IPanel; with an empty list it
 * does nothing.
 */
using System.Collections.Generic;
using Acme.Gui.Interfaces;
using UnityEngine;
using Zenject;

namespace Acme.Gui
{
    /// <summary>
    /// Прикрепляет HUD к канвасу и запускает его.
    /// </summary>
    public class HudManager : IInitializable
    {
        private readonly List<IHud> _huds;
        private readonly Canvas _canvas;

        public HudManager(List<IHud> huds, Canvas canvas)
        {
            _huds = huds;
            _canvas = canvas;
        }

        public void Initialize()
        {
            foreach (var hud in _huds)
            {
                hud.Attach(_canvas.transform);
                (hud as IPanel)?.Listen();
            }
        }
    }
}
