/*
 * Loads the level road CSV and turns a level's Content cell into an ordered list of section ids.
 * Plain levels list ids separated by '|'. Gem levels use '@'-separated segments of the form
 * count:ids, from which ids are drawn with UnityEngine.Random, so each call may give a different
 * list.
 */
using CustomET;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class LevelRoadData : CsvDataBase<LevelRoadData>
    {
        public LevelRoadData()
        {
            InitData("Data/RunSceneConfig/LevelRoadData");
        }

        public void RefreshData()
        {
            InitData("Data/RunSceneConfig/LevelRoadData");
        }

        public string GetContent(int Id)
        {
            return GetProperty("Content", Id);
        }

        /// <summary>
        /// 获得每个关卡的Section
        /// </summary>
        /// <param name="isFindGem">寻找七彩宝石关卡</param>
        /// <returns></returns>
        public List<string> GetSectionIDList(int levelID, bool isFindGem = false, bool isFindGemFirst = false)
        {
            string content = GetContent(levelID);
            List<string> sectionIDList = new List<string>();

            // A missing level or an empty Content cell gives an empty list.
            if (content == string.Empty)
            {
                return sectionIDList;
            }

            if (isFindGem)
            {
                DealWithFindGemContent(content, sectionIDList, isFindGemFirst);
            }
            else
            {
                string[] contents = content.Split('|');
                for (int i = 0; i < contents.Length; i++)
                {
                    sectionIDList.Add(contents[i]);
                }
            }

            return sectionIDList;
        }

        public string GetEnvList(int Id)
        {
            return GetProperty("EnvType", Id);
        }

        public string GetBgType(int Id)
        {
            return GetProperty("BgType", Id);
        }

        /// <summary>
        /// Trace for 0:1|2|3@1:4|5@-1:6|7|8|9|10: with isFindGemFirst, every segment adds its picks
        /// (none, then one of 4 or 5, then three of 6 to 10). Otherwise the segments before -1 are
        /// skipped, only the -1 segment adds three picks, and the loop stops. Without a -1 segment,
        /// the non-first list stays empty.
        /// </summary>
        private void DealWithFindGemContent(string content, List<string> sectionIDList, bool isFindGemFirst)
        {
            string[] contents = content.Split('@');

            //多段 content 0:1|2|3@1:4|5@-1:6|7|8|9|10 -1 到尽头

            foreach (var item in contents)
            {
                string[] itemCs = item.Split(':');

                int randomTimes = itemCs[0].ToInt();

                if (isFindGemFirst)
                {
                    AddSectionIds(randomTimes, itemCs[1], sectionIDList);
                }
                else if (randomTimes == -1)
                {
                    AddSectionIds(randomTimes, itemCs[1], sectionIDList);
                    break;
                }
            }
        }

        /// <summary>
        /// A count of -1 means three picks. Each pick is drawn independently, so an id can repeat;
        /// the int form of Random.Range excludes its upper bound, which keeps the index inside the
        /// array.
        /// </summary>
        private void AddSectionIds(int randomTimes, string content, List<string> sectionIDList)
        {
            randomTimes = randomTimes == -1 ? 3 : randomTimes;

            for (int i = 0; i < randomTimes; i++)
            {
                string[] rContents = content.Split('|');
                int rContentsRandomIndex = Random.Range(0, rContents.Length);
                sectionIDList.Add(rContents[rContentsRandomIndex]);
            }
        }
    }
}
