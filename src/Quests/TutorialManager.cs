/*
 * Class with no members, bound as a single by SurvivalInstaller.
 */
namespace Quests
{
    public class TutorialManager
    {
    }
}
