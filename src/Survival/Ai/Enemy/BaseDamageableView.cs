/*
 * Shows an enemy's health on a UI slider and destroys the enemy's whole game object when it dies.
 * Taking damage has no visual effect here.
 */
using DamageSystem.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Ai.Enemy
{
    public class BaseDamageableView : MonoBehaviour, IDamage
    {
        [SerializeField]
        private Slider _healthBar;

        public void SetHealthBarNormalized(float value)
        {
            _healthBar.value = value;
        }

        public void ShowBar(bool cond)
        {
            _healthBar.gameObject.SetActive(cond);
        }

        public void OnDamage()
        {
        }

        public void OnDie()
        {
            Destroy(gameObject);
        }
    }
}
