using UnityEngine;

namespace Survival.Ux
{
    /// <summary>
    /// Добываемый ресурс: что он даёт и сколько ударов выдержит.
    /// </summary>
    public class ResourcesId : MonoBehaviour
    {
        [SerializeField] private string _uid;
        [SerializeField] private int _health = 1;

        public string Uid => _uid;

        public bool Hit()
        {
            return --_health <= 0;
        }
    }
}
