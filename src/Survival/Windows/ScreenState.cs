/*
 * Screen states None, Base and Window; IActivity.IsActual takes one.
 */
namespace Survival.Windows
{
    public enum ScreenState
    {
        None,
        Base,
        Window
    }
}
