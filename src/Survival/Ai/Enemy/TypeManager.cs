/*
 * Two enums: the kinds of enemy manager, and whether an enemy's action ended as Done (0) or Fail.
 */
namespace DefaultNamespace.Survival.Ai.Enemy
{
    public enum TypeManager
    {
        ZombieTutorial,
        Shark
    }

    public enum TypeEndAction
    {
        Done = 0,
        Fail
    }
}
