/*
 * Empty MonoBehaviour; attaching it adds no state or behaviour at all.
 */
using UnityEngine;

namespace Survival.Widgets
{
    public class UIDragItem : MonoBehaviour
    {
    }
}
