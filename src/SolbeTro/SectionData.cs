/*
 * Loads the section CSV and returns a section's Content or Note text by id, or an empty string
 * when the id has no row.
 */
namespace SolbeTro
{
    public class SectionData : CsvDataBase<SectionData>
    {
        public SectionData()
        {
            InitData("Data/RunSceneConfig/SectionData");
        }

        public void RefreshData()
        {
            InitData("Data/RunSceneConfig/SectionData");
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
