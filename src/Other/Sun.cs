/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Other
{
    public class Sun : MonoBehaviour
    {
    }
}
