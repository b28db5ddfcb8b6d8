/*
 * Fills the shared FindGemContext from saved counters and the FindGem config, and resets the used
 * counter. The stored FindGemCurCount is split across two pools, and items built from config are
 * sorted by id before they replace the context's list.
 */
using System;
using System.Collections.Generic;
using CustomET;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class FindGemModel : Singleton<FindGemModel>
    {

        /// <summary>
        /// Pool 1 takes up to two uses, and pool 2 allows one more unless FindGemMax is 2. With
        /// FindGemMax other than 2, cur 3 gives 2/2 and 1/1, while cur 1 gives 1/2 and 0/1.
        /// </summary>
        public void GetContext(){
            int cur = DBMgr.Instance.GetGameInfo("FindGemCurCount").ToInt();
            ContextMgr.Instance.FindGem.maxCount1 = 2;
            if(cur <= 2){
                ContextMgr.Instance.FindGem.curCount1 = cur;
            }else{
                ContextMgr.Instance.FindGem.curCount1 = 2;
            }
            int max = DBMgr.Instance.GetGameInfo("FindGemMax").ToInt();            
            if(max == 2){
                ContextMgr.Instance.FindGem.maxCount2 = 0;
                ContextMgr.Instance.FindGem.curCount2 = 0;
            }else{
                ContextMgr.Instance.FindGem.maxCount2 = 1;
                if(cur <= 2){
                    ContextMgr.Instance.FindGem.curCount2 = 0;
                }else{
                    ContextMgr.Instance.FindGem.curCount2 = 1;
                }
            }
            List<FindGemItemContext> itemList = new List<FindGemItemContext>();
            var Dic = DBMgr.Instance.GetConfigDic("FindGem");
            foreach(int key in Dic.Keys){
                
                var itemDic = Dic[key];
                FindGemItemContext itemContext = new FindGemItemContext();

                string bgIcon = itemDic["BG"];
                itemContext.BG = ImageLoad.Instance.NewSprite(bgIcon);

                string productIcon = itemDic["Product"];
                itemContext.Product = ImageLoad.Instance.NewSprite(productIcon);

                itemContext.id = key;
                itemList.Add(itemContext);
            }
            // Sorts ascending by id, so display order does not depend on dictionary key order.
            itemList.Sort((FindGemItemContext o1,FindGemItemContext o2) => {
                if (o2.id > o1.id)
                    return -1;
                else if (o2.id < o1.id)
                    return 1;
                else
                    return 0;
            });
            // The Items collection is readonly, so it is cleared and refilled rather than
            // replaced.
            ContextMgr.Instance.FindGem.Items.Clear();
            foreach (FindGemItemContext item in itemList)
            {
                ContextMgr.Instance.FindGem.Items.Add(item);
            }
        }

        /// <summary>
        /// Resets the used count to 0, writing only when it is not already 0.
        /// </summary>
        public void Refresh(){
            int curCount = DBMgr.Instance.GetGameInfo("FindGemCurCount").ToInt();
            if( curCount != 0){
                DBMgr.Instance.SaveGameInfo("FindGemCurCount", "0");
            }
        }
    }
}
