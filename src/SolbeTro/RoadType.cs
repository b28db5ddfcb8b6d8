/*
 * Road kinds, implicitly numbered from None at 0 through FlickRoad at 9.
 */
namespace SolbeTro
{
    public enum RoadType
    {
        None,
        StraightRoad,
        DoubleRoad,
        SlideRoad,
        InterruptedRoad,
        ClimbRoad,
        LoopRoad,
        StropRoad,
        SpiralRoad,
        FlickRoad
    }
}
