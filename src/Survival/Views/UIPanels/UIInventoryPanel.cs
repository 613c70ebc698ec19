/*
 * Empty MonoBehaviour component; it declares no fields, methods or callbacks.
 */
using UnityEngine;

namespace Survival.Views.UIPanels
{
    public class UIInventoryPanel : MonoBehaviour
    {
    }
}
