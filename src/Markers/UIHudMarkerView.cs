/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Markers
{
    public class UIHudMarkerView : MonoBehaviour
    {
    }
}
