/*
 * Path animation kinds, implicitly numbered from 0 for Roll through 3 for FlyProp.
 */
namespace SolbeTro
{
    public enum GoPathAnimationType
    {
        Roll,
        Slide,
        HangProp,
        FlyProp
    }
}
