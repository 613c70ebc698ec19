/*
 * Empty MonoBehaviour with no members; it only tags its GameObject.
 */
using UnityEngine;

namespace Survival.Views
{
    public class UICraftingView : MonoBehaviour
    {
    }
}
