/*
 * Empty MonoBehaviour with no members; it only tags its GameObject.
 */
using UnityEngine;

namespace Survival.Views.UIView
{
    public class UIHudControlsPanel : MonoBehaviour
    {
    }
}
