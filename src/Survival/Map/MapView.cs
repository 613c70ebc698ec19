/*
 * Empty MonoBehaviour with no members; it only tags its GameObject.
 */
using UnityEngine;

namespace Survival.Map
{
    public class MapView : MonoBehaviour
    {
    }
}
