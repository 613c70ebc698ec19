/*
 * Empty MonoBehaviour with no members; it only marks its GameObject.
 */
using UnityEngine;

namespace Survival.Views.UIPanels
{
    public class UICollectorPanel : MonoBehaviour
    {
    }
}
