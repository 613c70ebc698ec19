/*
 * Marks an object that can be picked up, with a uid and flags. Disable only turns off its
 * collider, while Destroy hides the object and unparents it.
 */
using System;
using UnityEngine;

namespace Survival.Components
{
    public class PickableComponent : MonoBehaviour
    {
        [SerializeField] private string _uid;
        
        public string Uid {
            get => _uid;
            set => _uid = value;
        }

        public bool IsPickable { get; set; }
        
        public bool Special { get; set; }
        
        public event Action OnDestroy = () => { };
        
        public void Enable()
        {
            gameObject.SetActive(true);
            GetComponent<Collider>().enabled = true;
        }

        public void Disable()
        {
            GetComponent<Collider>().enabled = false;
        }
        
        public void Destroy()
        {
            gameObject.SetActive(false);
            transform.SetParent(null);
        }
        
        private void OnDisable()
        {
            // Subscribers run on every deactivation, including the one Destroy causes, and the
            // list is then cleared, so each subscription fires at most once.
            OnDestroy();
            OnDestroy = () => { };
        }
    }
}
