/*
 * Loads the prop CSV and parses a prop's time, score, hp, mp and gold by id. Each getter uses
 * float.Parse or int.Parse, so a missing id, whose cell comes back empty, or non-numeric text
 * throws.
 */
namespace SolbeTro
{
    public class PropData : CsvDataBase<PropData>
    {
        public PropData()
        {
            InitData("Data/RunSceneConfig/PropData");
        }

        public void RefreshData()
        {
            InitData("Data/RunSceneConfig/PropData");
        }


        /// <summary>
        /// 获得每种类型道具持续时间
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public float GetTime(int Id)
        {
            return float.Parse(GetProperty("Time", Id));
        }

        public int GetScore(int Id)
        {
            // The Get prefix is part of the CSV column names.
            return int.Parse(GetProperty("GetScore", Id));
        }

        public int GetHp(int Id)
        {
            return int.Parse(GetProperty("GetHp", Id));
        }

        public int GetMp(int Id)
        {
            return int.Parse(GetProperty("GetMp", Id));
        }

        public int GetGold(int Id)
        {
            return int.Parse(GetProperty("GetGold", Id));
        }
    }
}
