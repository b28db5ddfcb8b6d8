/*
 * Holds a level's id, type and name.
 */
namespace SolbeTro
{
    public class SelectLevelInfo
    {
        public int Id;
        public int type;
        public string name;
    }
}
