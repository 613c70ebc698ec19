/*
 * Removes a construction by uid: it scans all live ConstructionInstance objects, destroys the
 * first whose Uid matches, and does nothing when none matches.
 */
using System.Linq;
using UnityEngine;

namespace Construct.Model
{
    public class Builder
    {
        /// <summary>
        /// Убрать постройку из мира.
        /// </summary>
        public void RemoveObject(string uid)
        {
            var construction = Object.FindObjectsOfType<ConstructionInstance>().FirstOrDefault(c => c.Uid == uid);
            if (construction != null)
            {
                Object.Destroy(construction.gameObject);
            }
        }
    }
}
