/*
 * Empty MonoBehaviour; it adds no state or behaviour to its GameObject.
 */
using UnityEngine;

namespace Survival.Views
{
    public class HudPanelView : MonoBehaviour
    {
    }
}
