/*
 * Empty MonoBehaviour component; it declares no fields, methods or Unity callbacks.
 */
using UnityEngine;

namespace Survival.Map
{
    public class LocationsView : MonoBehaviour
    {
    }
}
