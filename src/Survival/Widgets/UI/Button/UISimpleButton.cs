/*
 * Wraps a UI button so that a plain Action can be subscribed. Unlisten removes every listener on
 * that button, including ones added elsewhere.
 */
using System;
using UnityEngine;

namespace Survival.Widgets.UI.Button
{
    public class UISimpleButton : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Button _button;

        public void Listen(Action onClick)
        {
            _button.onClick.AddListener(() => onClick());
        }

        public void Unlisten()
        {
            _button.onClick.RemoveAllListeners();
        }
    }
}
