/*
 * Eight editor item categories, implicitly numbered from 0 for PickupProps through 7 for Utility.
 */
namespace SolbeTro
{
    public enum EditItemType
    {
        PickupProps,
        CollectionProps,
        Obstacles,
        Other,
        Gem,
        SpecialSpace,
        Ornament,
        Utility
    }
}
