/*
 * Names of config tables and columns, used through ToString() so the text matches the database.
 */
namespace SolbeTro
{
    public enum DBName
    {
        // Tables
        AccountSkill,
        Item,
        MysteryToneUp,
        PropertyAdd,

        // Columns
        Icon,
        IconPath,
        Name,
        Trait,
    }
}
