/*
 * MonoBehaviour base that moves its object under a parent while keeping its local layout, or
 * detaches it to the scene root.
 */
using UnityEngine;

namespace Acme.Gui.Abstractions
{
    public abstract class AbstractPanel : MonoBehaviour
    {
        public void Attach(Transform parent)
        {
            transform.SetParent(parent, false);
        }

        public void Detach()
        {
            transform.SetParent(null);
        }
    }
}
