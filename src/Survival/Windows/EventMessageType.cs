/*
 * Three message kinds, Start, Finish and Timer, valued 0 to 2.
 */
namespace Survival.Windows
{
    public enum EventMessageType
    {
        Start,
        Finish,
        Timer
    }
}
