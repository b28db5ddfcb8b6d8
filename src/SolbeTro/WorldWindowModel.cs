/*
 * Builds the exploration entries shown in the world window from the WorldWindow and Item config
 * tables plus saved public info, and starts new explorations. GetContext seeds one random Type 0
 * entry the first time it runs for a save. It then turns every saved entry with a nonzero state
 * into an item context with its rewards, sorts them by creation time and copies them into the
 * ContextMgr list. A saved state of 0 means idle, a small value is the time still needed, and a
 * value above 100 is read as a tick deadline. The remaining helpers query exploring entries, free
 * dress slots and unassigned dresses.
 */
using System;
using System.Collections.Generic;
using CustomET;
using UnityEngine;
namespace SolbeTro {
    public class WorldWindowModel : Singleton<WorldWindowModel> {
		/// <summary>
		/// Candidate values saved as a new entry's state; all are 100 or less, so the state &gt;
		/// 100 checks never read them as deadlines.
		/// </summary>
		private int[] needTimes = new int[]{3,5,8,10};
		private string[] typeImgPath = new string[]{"Public/btnblue","Public/btnorangebig","Public/btnorange","Public/btnhuang"};

        /// <summary>
        /// Indexed by an entry's Type, so Type must be 0 to 3; the chest is each entry's first
        /// success reward.
        /// </summary>
        public static int[] TreasureChestItemIds = new int[]{900001,900002,900003,900004};
        //获取上下文
        public void GetContext(){
            Dictionary<int,Dictionary<string,string>> dict = Singleton<DBMgr>.Instance.GetConfigDic("WorldWindow");

            //初始化
            bool worldWindowInited = Singleton<DBMgr>.Instance.GetGameInfo("WorldWindowInited").ToBool();
            // The flag is saved before seeding, so on later calls this block is skipped and no
            // second entry is seeded.
            if(!worldWindowInited){
                Singleton<DBMgr>.Instance.SaveGameInfo("WorldWindowInited",true.ToString());
                Dictionary<int,Dictionary<string,string>> initDict = new Dictionary<int,Dictionary<string,string>>();
                foreach (var item in dict.Keys){
                    var obj = dict[item];
                    // Only Type 0 entries are candidates for the first seeded exploration.
                    if(obj["Type"].ToInt()==0){
                        initDict[item] = obj;
                    }
                }
                this.RandomWorldWindow(initDict);
            }


            List<WorldWindowItemContext> itemList = new List<WorldWindowItemContext>();
            Dictionary<int,string> stateDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("WorldWindowState");//<ID,State>
            Dictionary<int,string> createTimeDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("WorldWindowCreateTime");//<ID,CreateTime>
            Dictionary<int,Dictionary<string,string>> itemDict = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            foreach (var item in stateDict.Keys){
                var state = stateDict[item].ToLong();
                // Idle entries are not shown.
                if(state==0)continue;
                var li = dict[item];
                WorldWindowItemContext context = new WorldWindowItemContext ();
                context.id = item;
                context.type = li["Type"].ToInt();
                // For example, a state of 5 is a not-yet-started entry and stays unfinished, while
                // a saved tick deadline counts as finished once the current ticks reach it.
                if(state > 100){//如果是正在探寻，则判断是否到达时间
                    if(DateTime.Now.Ticks >= state){
                        context.isFinished = true;
                    }
                }
           
                context.title = li["Title"];
                // Turns the literal two-character sequence backslash-n from the config into a real
                // line break.
                context.desc = li["Desc"].Replace("\\n","\n");
                context.favourItemId = li["FavourItemId"].ToInt();
                context.favourName = itemDict[context.favourItemId]["Name"];
                context.state = state;

                string successRewards = li["SuccessRewards"];//正常奖励（给第二宝箱）
                string failRewards = li["FailRewards"];//保底奖励 （给第一宝箱）
                int treasureChestItemId = TreasureChestItemIds[context.type];
                WorldWindowRewardItemContext reward1 = new WorldWindowRewardItemContext ();
                reward1.itemId = treasureChestItemId;
                reward1.icon = ImageLoad.Instance.NewSprite(itemDict[treasureChestItemId]["Icon"]);
                reward1.count = 1;
                context.successReward1 = reward1;
                // SuccessRewards and FailRewards must be "itemId,count" strings whose ids exist in
                // the Item table.
                context.successReward2 = GetWorldWindowRewardItemContext(successRewards);
                context.failReward1 = GetWorldWindowRewardItemContext(failRewards);
                context.createTime = long.Parse(createTimeDict[item]);

                itemList.Add(context);
            }
            // Ascending by createTime, so the oldest entry comes first; ticks 200 and 100 end up
            // ordered 100, 200.
            itemList.Sort((WorldWindowItemContext o1,WorldWindowItemContext o2)=>{
                return o2.createTime>o1.createTime?-1:(o2.createTime<o1.createTime?1:0);
            });

            // The UI list is refilled from itemList instead of being appended to.
            CollectionUtil.CopyTo(itemList, MonoSingletonBase<ContextMgr>.Instance.WorldWindow.Items);

        }



        //随机生成一个世界奇闻
        public Dictionary<string,string> RandomWorldWindow(Dictionary<int,Dictionary<string,string>> source = null){
            List<Dictionary<string,string>> licful = new List<Dictionary<string, string>>();
            //如果没指定来源，则从数据库取
            if(source!=null){
                foreach (var item in source.Values){
                    licful.Add(item);
                }
            }else{
                Dictionary<int,Dictionary<string,string>> dict = Singleton<DBMgr>.Instance.GetConfigDic("WorldWindow");
                Dictionary<int,string> stateDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("WorldWindowState");//<ID,State>
                foreach (var item in stateDict.Keys){
                    var state = stateDict[item].ToLong();
                    if(state==0){//只有空闲状态才可以 探索
                        licful.Add(dict[item]);
                    }
                }
            }

            // The int overload excludes the maximum, so index falls within 0 to Count - 1.
            int index = UnityEngine.Random.Range(0,licful.Count);
            var selIndex = licful[index];
            int id = selIndex["Id"].ToInt();
            int index1 = UnityEngine.Random.Range(0,needTimes.Length);
            int localDressIconTime = needTimes[index1];
            // Once shop item "4" is bought, the random pick is replaced by the shortest time,
            // needTimes[0] = 3.
            if(ShopModel.IsBought("4")){
                    localDressIconTime = needTimes[0];
             }
            // Saves the needed time, for example "8", as the state; the creation time saved next
            // is what GetContext sorts on.
            Singleton<DBMgr>.Instance.SavePublicInfo("WorldWindowState",id,localDressIconTime.ToString());
            Singleton<DBMgr>.Instance.SavePublicInfo("WorldWindowCreateTime",id,DateTime.Now.Ticks.ToString());
            return selIndex;
        }

        public static WorldWindowRewardItemContext GetWorldWindowRewardItemContext(string content){
            Dictionary<int,Dictionary<string,string>> dict = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            WorldWindowRewardItemContext context = new WorldWindowRewardItemContext ();
            // For "1001,5" the item id is 1001 and the count is 5; fields after the second are
            // ignored.
            int type1 = content.Split(',')[0].ToInt();
            int count1 = content.Split(',')[1].ToInt();
            context.itemId = type1;
            context.count= count1;
            context.icon = ImageLoad.Instance.NewSprite(dict[type1]["Icon"]);

            return context;
        }



        //是否有正在探索中的世界奇闻
        public bool HasExploring(){
            Dictionary<int,string> stateDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("WorldWindowState");//<ID,State>
            foreach (var item in stateDict.Keys){
                var state = stateDict[item].ToLong();
                long  tick = DateTime.Now.Ticks;
                // Only started entries whose deadline has not yet passed count as exploring; idle
                // and finished ones do not.
                if(state>100 &&  tick<state){//正在探索中
                    return true;
                }
            }
            return false;
        }
        //获取一个空的时装位置，1:左边空，2:右边空，0:没有空位
        public int GetEmptyDressIndex(){
            int[] worldWindowDressIds = MonoSingletonBase<UIControllerMono>.Instance.WorldWindowMono.dressIds;
            for (int i = 0; i < worldWindowDressIds.Length; i++){
                if(worldWindowDressIds[i]==0){//为空
                    // Slot indexes are returned 1-based, so an empty first slot gives 1 and an
                    // empty second slot gives 2.
                    return i+1;
                }
            }
            return 0;
        }


        //判断是否有没探索过的时装
        public bool HasNotExploreDress(){
            Dictionary<int,Dictionary<string,string>>  dressDict = Singleton<DBMgr>.Instance.GetUserDic("DressList");
            foreach (var item in dressDict.Values){
                int selDressId = item["Id"].ToInt();
                int level = item["Level"].ToInt();
                int worldWindowIdAndIndex = item["WorldWindowIdAndIndex"].ToInt();
                // A dress with a level above 0 and no saved WorldWindowIdAndIndex counts as not
                // yet explored.
                if(level>0 && worldWindowIdAndIndex==0){
                    return true;
                }
            }
            return false;
        }


    }
}
