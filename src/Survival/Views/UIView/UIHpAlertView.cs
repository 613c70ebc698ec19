/*
 * Empty MonoBehaviour; it adds no state or behaviour to its GameObject.
 */
using UnityEngine;

namespace Survival.Views.UIView
{
    public class UIHpAlertView : MonoBehaviour
    {
    }
}
