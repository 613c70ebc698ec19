/*
 * Plain mutable record of one damage event: the target kind, an untyped target id and the amount.
 */
namespace DamageSystem
{
    public class Damaged
    {
        public EType Type;

        public object Uid;

        public float Value;

        public enum EType
        {
            Building,
            Enemy
        }
    }
}
