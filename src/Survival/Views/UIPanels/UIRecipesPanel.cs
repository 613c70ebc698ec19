/*
 * Empty MonoBehaviour with no members; it only tags its GameObject.
 */
using UnityEngine;

namespace Survival.Views.UIPanels
{
    public class UIRecipesPanel : MonoBehaviour
    {
    }
}
