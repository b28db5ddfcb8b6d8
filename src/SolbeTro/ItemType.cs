/*
 * Item ids of the run's props as the Item config table holds them, where the code names them.
 */
namespace SolbeTro
{
    public static class ItemType
    {
        /// <summary>
        /// The magnet (item 2001, the magnets counted in PropInfo), whose icon shows how long the
        /// magnet lasts.
        /// </summary>
        public const int Magnet = 2001;
    }
}
