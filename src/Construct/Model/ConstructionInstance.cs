using UnityEngine;

namespace Construct.Model
{
    /// <summary>
    /// Постройка в мире.
    /// </summary>
    public class ConstructionInstance : MonoBehaviour
    {
        [SerializeField] private string _uid;

        public string Uid => _uid;
    }
}
