/*
 * Loads the road group CSV and returns a group's Content or Note text by id, or an empty string
 * when the id has no row.
 */
namespace SolbeTro
{
    public class RoadGroupData : CsvDataBase<RoadGroupData>
    {
        public RoadGroupData()
        {
            InitData("Data/RunSceneConfig/RoadGroupData");
        }

        public void RefreshData()
        {
            InitData("Data/RunSceneConfig/RoadGroupData");
        }

        public string GetContent(int Id)
        {
            return GetProperty("Content", Id);
        }

        public string GetNote(int Id)
        {
            return GetProperty("Note", Id);
        }

	}
}
