/*
 * Holds the current level's pass condition and item-collection progress for the game UI.
 * LoadCommon copies the task type, text and required count from the selected level in ContextMgr.
 * It then rebuilds listCollect from the current part's gift items, with every count at zero.
 * SetCollectToQSL later hands each collected count to ItemUtil.Add. No code here raises Count or
 * sets commonMissionCount or isFinishMission.
 */
using System;
using System.Collections.Generic;


namespace SolbeTro
{
    /// <summary>
    /// 游戏界面信息
    /// </summary> 
    public class GameUIInfo
    {
        /// <summary>
        /// 当前通关任务Id
        /// </summary>
        public int commonMissionId = -1;
        /// <summary>
        /// 当前通关任务名
        /// </summary>
        public string commonMissionName = String.Empty;
        /// <summary>
        /// 当前通关任务需要
        /// </summary>
        public int commonMissionNeed = 0;
        /// <summary>
        /// 当前通关任务完成
        /// </summary>
        public int commonMissionCount = 0;
        /// <summary>
        /// 当前通关任务是否完成
        /// </summary>
        public bool isFinishMission = false;


        /// <summary>
        /// 需要收集的道具列表
        /// </summary>
        public List<PartGiftContext> listCollect = new List<PartGiftContext>();

        /// <summary>
        ///  开发通关条件
        ///  加载通关条件
        /// </summary>
        private void LoadCommonMission() {
            this.commonMissionId = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.TaskType;
            this.commonMissionName = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.TaskDesc;
            this.commonMissionNeed = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.TaskCount;
        }
        /// <summary>
        /// 开发道具收集条件
        /// </summary>
        private void LoadCollect()
        {
            // Cleared first so that repeated loads replace the list rather than append to it.
            listCollect.Clear();
            for (int i = 0, c = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.GiftItems.Count; i < c; i++)
            {
                PartGiftContext partGift = new PartGiftContext();
                partGift.Id = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.GiftItems[i].Id;
                // Progress starts at zero; only Need, Icon and IconBg come from the level data.
                partGift.Count = 0;
                partGift.Need = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.GiftItems[i].Need;
                partGift.Icon = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.GiftItems[i].Icon;
                partGift.IconBg = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.GiftItems[i].IconBg;
                listCollect.Add(partGift);
            }
        }
        /// <summary>
        /// 把收集道具加入道具栏里面去
        /// </summary>
        public void SetCollectToQSL()
        {
            for (int i = 0, c = listCollect.Count; i < c; i++)
            {
                // Every entry is passed on, including those with a count of zero.
                ItemUtil.Add(listCollect[i].Id, listCollect[i].Count);
            }
        }
        /// <summary>
        /// 加载通关条件配置
        /// </summary>
        public void LoadCommon() {
            LoadCommonMission();
            LoadCollect();
        }
    }
}
