/*
 * MonoBehaviour holding one static flag, IsStart, shared by all instances.
 */
using UnityEngine;

namespace Tutorial
{
    public class UITutorialView : MonoBehaviour
    {
        public static bool IsStart;
    }
}
