/*
 * How an item is used, as stored in Item.Use. Resources yield only to Pickaxe.
 */
namespace Things.Enums
{
    public enum ThingUse
    {
        None,
        Pickaxe,
        Spear,
        FishingRod,
        Hook,
        MetalHook
    }
}
