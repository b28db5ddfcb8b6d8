/*
 * Loading types, with type_runScene as 0 and type_UIScene as 1.
 */
namespace SolbeTro
{
    public enum LoadingType
    {
        type_runScene = 0,
        type_UIScene = 1
    }
}
