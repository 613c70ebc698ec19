using Zenject;

namespace Quests.Signals
{
    /// <summary>
    /// Квест проснулся: имя квеста.
    /// </summary>
    public class Awake : Signal<Awake, string> { }

    public class QuestSignals
    {
        public readonly Awake Awake = new Awake();
    }
}
