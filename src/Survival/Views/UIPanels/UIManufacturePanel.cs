/*
 * Empty MonoBehaviour; it adds no state or behaviour to its GameObject.
 */
using UnityEngine;

namespace Survival.Views.UIPanels
{
    public class UIManufacturePanel : MonoBehaviour
    {
    }
}
