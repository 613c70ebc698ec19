/*
 * Class with no members; creating it has no effect.
 */
namespace Observer
{
    public class ObserverManager
    {
    }
}
