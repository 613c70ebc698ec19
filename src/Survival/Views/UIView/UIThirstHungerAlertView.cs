/*
 * Empty MonoBehaviour component with no fields, methods or lifecycle callbacks.
 */
using UnityEngine;

namespace Survival.Views.UIView
{
    public class UIThirstHungerAlertView : MonoBehaviour
    {
    }
}
