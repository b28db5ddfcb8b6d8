/*
 * Guide types numbered 0 to 4, with Type_Null as the 0 default.
 */
namespace SolbeTro
{
    public enum GuideType
    {
        Type_Null = 0,
        Type_JumpMove =1,
        Type_AttMove =2,
        Type_Jump =3,
        Type_Att =4
    }
}
