/*
 * Empty MonoBehaviour component with no fields, methods or lifecycle callbacks.
 */
using UnityEngine;

namespace Survival.Views.UIPanels
{
    public class UIHudDamagePanel : MonoBehaviour
    {
    }
}
