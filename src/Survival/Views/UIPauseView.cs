/*
 * Empty MonoBehaviour component with no fields, methods or lifecycle callbacks.
 */
using UnityEngine;

namespace Survival.Views
{
    public class UIPauseView : MonoBehaviour
    {
    }
}
