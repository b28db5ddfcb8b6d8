/*
 * Builds the reward lists for a result panel from the ResultReward and Item config tables. Init
 * loads both tables and clears the lists, and it must run before LoadConfig. LoadConfig reads one
 * 1-based ResultReward row and parses each reward column: ResolveItem turns a column into [id,
 * count] pairs and ResolveString into [icon, display text] pairs. RandomRewardOthers then shuffles
 * the display lists and the order of the four other-reward groups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CustomET;
using Slash.Unity.DataBind.Core.Presentation;

namespace SolbeTro
{
    /// <summary>
    /// 结算面板数据存储
    /// </summary>
    public class PanelRewardModel : Singleton<PanelRewardModel>
    {
        private List<Dictionary<string, string>> rewardConfig;
        
        private Dictionary<int, Dictionary<string, string>> itemConfig;

        /// <summary>
        /// Parsed [itemId, count] pairs for the first, one and three reward columns.
        /// </summary>
        public List<List<int>> listFirst = new List<List<int>>();
        public List<List<int>> listOne = new List<List<int>>();
        public List<List<int>> listThree = new List<List<int>>();

        /// <summary>
        /// Parsed [icon path, colored text] pairs for each reward column, built by ResolveString.
        /// </summary>
        public List<List<string>> listRewardFirst = new List<List<string>>();
        public List<List<string>> listRewardOne = new List<List<string>>();
        public List<List<string>> listRewardThree = new List<List<string>>();
        public List<List<string>> listRewardOther1 = new List<List<string>>();
        public List<List<string>> listRewardOther2 = new List<List<string>>();
        public List<List<string>> listRewardOther3 = new List<List<string>>();
        public List<List<string>> listRewardOther4 = new List<List<string>>();
        
        /// <summary>
        /// Groups the four other-reward lists. LoadConfig appends to it, so Init clearing it first
        /// keeps it at four entries.
        /// </summary>
        public List<List<List<string>>> listOthers = new List<List<List<string>>>(); 

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            rewardConfig = Singleton<DBMgr>.Instance.GetConfigList("ResultReward");
            itemConfig = Singleton<DBMgr>.Instance.GetConfigDic("Item");

            listFirst.Clear();
            listOne.Clear();
            listThree.Clear();

            listRewardFirst.Clear();
            listRewardOne.Clear();
            listRewardThree.Clear();
            listRewardOther1.Clear();
            listRewardOther2.Clear();
            listRewardOther3.Clear();
            listRewardOther4.Clear();
            listOthers.Clear();
        }
        /// <summary>
        /// 加载配置
        /// </summary>
        /// <param name="resultRewardId"></param>
        public void LoadConfig(int resultRewardId)
        {
            // Ids are 1-based: id 1 reads row 0. An id outside 1..Count throws in the indexer, so
            // only a null row reaches the check below.
            Dictionary<string, string> rewardItem = rewardConfig[resultRewardId - 1];
            if (rewardItem == null)
            {
                Debug.LogError("PanelRewardModel.LoadConfig rewardItem is null");
                return;
            }

            List<int> list = new List<int>();

            // Each column is a '|'-separated list of id_count pairs, and all seven keys must exist
            // in the row.
            string firstId = rewardItem["FirstRewardId"];
            string oneId = rewardItem["RewardOneId"];
            string threeId = rewardItem["RewardThreeId"];
            string others1Id = rewardItem["RewardOtherId1"];
            string others2Id = rewardItem["RewardOtherId2"];
            string others3Id = rewardItem["RewardOtherId3"];
            string others4Id = rewardItem["RewardOtherId4"];

            listFirst = this.ResolveItem(firstId);
            listOne = this.ResolveItem(oneId);
            listThree = this.ResolveItem(threeId);

            listRewardFirst = this.ResolveString(firstId);
            listRewardOne = this.ResolveString(oneId);
            listRewardThree = this.ResolveString(threeId);

            listRewardOther1 = this.ResolveString(others1Id);
            listRewardOther2 = this.ResolveString(others2Id);
            listRewardOther3 = this.ResolveString(others3Id);
            listRewardOther4 = this.ResolveString(others4Id);

            listOthers.Add(listRewardOther1);
            listOthers.Add(listRewardOther2);
            listOthers.Add(listRewardOther3);
            listOthers.Add(listRewardOther4);
        }
        /// <summary>
        /// Example: "1001_5|1002_3" gives [[1001,5],[1002,3]]. A segment with no '_' is logged and
        /// skipped, and any parts after the second are ignored.
        /// </summary>
        private List<List<int>> ResolveItem(string stringReward)
        {
            string[] arr = stringReward.Split('|');
            List<List<int>> listReward = new List<List<int>>();
            for (int i = 0, length = arr.Length; i < length; i++)
            {
                string[] s2 = arr[i].Split('_');
                if (s2.Length < 2)
                {
                    Debug.LogError("PanelRewardModel.SplitString s2.length<2");
                }
                else
                {
                    List<int> listItem = new List<int>();
                    listItem.Add(s2[0].ToInt());
                    listItem.Add(s2[1].ToInt());
                    listReward.Add(listItem);
                }
            }
            return listReward;
        }
        private List<List<string>> ResolveString(string stringReward) 
        {
            string[] arr = stringReward.Split('|');
            List<List<string>> listReward = new List<List<string>>();
            for (int i = 0, length = arr.Length; i < length; i++)
            {
                string[] s2 = arr[i].Split('_');
                if (s2.Length < 2)
                {
                    Debug.LogError("PanelRewardModel.SplitString s2.length<2");
                }
                else
                {
                    List<string> listItem = new List<string>();

                    // Every id must be in the Item table; its Trait is cast to QualityType to pick
                    // the text color.
                    int type = itemConfig[s2[0].ToInt()]["Type"].ToInt();
                    string itemIcon = itemConfig[s2[0].ToInt()]["Icon"];
                    string itemName = itemConfig[s2[0].ToInt()]["Name"];
                    int trait = itemConfig[s2[0].ToInt()]["Trait"].ToInt();

                    string str = string.Empty;
                    // Type 1 items show only the colored count, such as "500". Other types show
                    // the colored name plus the count, such as the name followed by " x3".
                    if (type == 1)
                    {
                        str = TextQuality.SetTextColor(s2[1], (QualityType)trait);
                    }
                    else
                    {
                        itemName = TextQuality.SetTextColor(itemName, (QualityType)trait);
                        str = itemName + " x" + s2[1];
                    }

                    listItem.Add(itemIcon);
                    listItem.Add(str);
                    listReward.Add(listItem);
                }
            }
            return listReward;
        }

        /// <summary>
        /// RandomSortList empties the list it is given and returns a new one, so each result is
        /// reassigned. listOthers still referenced the emptied lists, so it is rebuilt before its
        /// own order is shuffled.
        /// </summary>
        public void RandomRewardOthers()
        {
            listRewardThree = RandomSortList(listRewardThree);
            listRewardOther1 = RandomSortList(listRewardOther1);
            listRewardOther2 = RandomSortList(listRewardOther2);
            listRewardOther3 = RandomSortList(listRewardOther3);
            listRewardOther4 = RandomSortList(listRewardOther4);

            listOthers.Clear();

            listOthers.Add(listRewardOther1);
            listOthers.Add(listRewardOther2);
            listOthers.Add(listRewardOther3);
            listOthers.Add(listRewardOther4);
            listOthers = RandomSortList(listOthers);
        }

        /// <summary>
        /// Moves a random remaining element into a new list until the input is empty. Random.Range
        /// with ints excludes the upper bound, so r1 is always a valid index. The argument list is
        /// left empty.
        /// </summary>
        public List<T> RandomSortList<T>(List<T> ListT)
        {
            UnityEngine.Random r = new UnityEngine.Random();
            List<T> listTT = new List<T>();

            while (ListT.Count > 0)
            {
                int r1 = UnityEngine.Random.Range(0, ListT.Count);
                listTT.Add(ListT[r1]);
                ListT.RemoveAt(r1);
            }
            return listTT;
        }
    }
}
