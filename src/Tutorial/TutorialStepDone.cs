/*
 * A Zenject signal type whose single parameter is a string.
 */
using Zenject;

namespace Tutorial
{
    public class TutorialStepDone : Signal<TutorialStepDone, string> { }
}
