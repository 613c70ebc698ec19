/*
 * Empty MonoBehaviour component; it declares no fields, methods or callbacks.
 */
using UnityEngine;

namespace Survival.Views
{
    public class UIBackpackView : MonoBehaviour
    {
    }
}
