/*
 * An empty interface with no members; implementing it requires nothing.
 */
namespace Survival.Ai.Enemy.Interfaces
{
    public interface IEnemyAttack
    {
    }
}
