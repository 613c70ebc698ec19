/*
 * Callbacks for an object when it takes damage and when it dies.
 */
namespace DamageSystem.Interfaces
{
    public interface IDamage
    {
        void OnDamage();
        void OnDie();
    }
}
