/*
 * Empty MonoBehaviour; attaching it adds no state or behaviour at all.
 */
using UnityEngine;

namespace Survival.Views.UIPanels
{
    public class UIChestPanel : MonoBehaviour
    {
    }
}
