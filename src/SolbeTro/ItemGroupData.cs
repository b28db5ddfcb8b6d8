/*
 * Loads the item group CSV and returns a group's Content or Note text by id, or an empty string
 * when the id has no row.
 */
namespace SolbeTro
{
    public class ItemGroupData : CsvDataBase<ItemGroupData>
    {
        public ItemGroupData()
        {
            InitData("Data/RunSceneConfig/ItemGroupData");
        }

        public void RefreshData()
        {
            InitData("Data/RunSceneConfig/ItemGroupData");
        }

        public string GetContent(int Id)
        {
            return GetProperty("Content", Id);
        }

        public string GetNode(int Id)
        {
            return GetProperty("Note", Id);
        }
    }
}
