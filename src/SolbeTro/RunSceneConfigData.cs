/*
 * Loads the run-scene config CSV and converts the speed settings of a row, whose id is given as
 * text, with the ToFloat and ToInt extensions.
 */
using CustomET;

namespace SolbeTro
{
    public class RunSceneConfigData : CsvDataBase<RunSceneConfigData>
    {
        public RunSceneConfigData()
        {
            InitData("Data/RunSceneConfig/RunSceneConfigData");
        }

        public void RefreshData()
        {
            InitData("Data/RunSceneConfig/RunSceneConfigData");
        }

        public float GetOrigRunSpeed(string id)
        {
            return GetProperty("OrigRunSpeed", id).ToFloat();
        }

        public float GetMaxRunSpeed(string id)
        {
            return GetProperty("MaxRunSpeed", id).ToFloat();
        }

        public float GetDashSpeed(string id)
        {
            return GetProperty("DashSpeed", id).ToFloat();
        }

        /// <summary>
        /// The distance and the speed step are read as integers, while the three speeds are read as
        /// floats.
        /// </summary>
        public int GetMinDistanceNotAdd(string id)
        {
            return GetProperty("MinDistanceNotAdd", id).ToInt();
        }

        public int GetEachAddSpeed(string id)
        {
            return GetProperty("EachAddSpeed", id).ToInt();
        }
    }
}
