/*
 * Role gender values, with Male as 0 and Female as 1.
 */
namespace SolbeTro
{
    public enum RoleGender
    {
        Male = 0,
        Female = 1
    }
}
