/*
 * View models for the daily task screen: an activity reward box with its state and award list, and
 * the screen context holding tasks, four boxes and activity progress. Constructing
 * EveryDayTaskContext registers it with ContextMgr as EveryDayTask; OnShow and each claim path
 * call EveryDayTaskModel.GetContext to rebuild it from storage. A claim runs in three steps.
 * GetActivityAward grants a box's items only when it is FinishNotGeted and returns FinishAndGeted.
 * SaveActivityAwardState writes the result to slot 1 to 4 of EveryDayTaskActivityAwardStates. A
 * rebuild follows. Refresh spends a gem to replace the day's tasks unless none remain unfinished.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

namespace SolbeTro { 
public class EveryDayTaskActivityAwardContext : Context {
	

	/// <summary>
	/// Box states reuse the AchievementState values, so FinishNotGeted marks a box ready to claim.
	/// </summary>
	private readonly Property<AchievementState> stateProperty = new Property<AchievementState>();
	/// <summary>
	/// Plain list, not bound; it is read when the box is claimed or its rewards are merged for
	/// display.
	/// </summary>
	public List<AwardsInfo> awards = new List<AwardsInfo>();
    
	public AchievementState state
	{
		get
		{
			return this.stateProperty.Value;
		}
		set
		{
			this.stateProperty.Value = value;
		}
	}
}
public class EveryDayTaskContext : Context {
	

	private readonly Property<int> curActivityProperty = new Property<int>();
	private readonly Collection<EveryDayTaskItemContext> ItemList = new Collection<EveryDayTaskItemContext>();
	private readonly Property<EveryDayTaskActivityAwardContext> activityAward1Property = new Property<EveryDayTaskActivityAwardContext>();
	private readonly Property<EveryDayTaskActivityAwardContext> activityAward2Property = new Property<EveryDayTaskActivityAwardContext>();
	private readonly Property<EveryDayTaskActivityAwardContext> activityAward3Property = new Property<EveryDayTaskActivityAwardContext>();
    private readonly Property<EveryDayTaskActivityAwardContext> activityAward4Property = new Property<EveryDayTaskActivityAwardContext>();
    private readonly Property<float> activityPercentProperty = new Property<float>();
    private readonly Property<bool> isNotGrayProperty=new Property<bool>();
	/// <summary>
	/// The most recently constructed instance is the one ContextMgr exposes.
	/// </summary>
	public EveryDayTaskContext()
	{
		MonoSingletonBase<ContextMgr>.Instance.EveryDayTask = this;
	}
	public int curActivity
	{
		get
		{
			return this.curActivityProperty.Value;
		}
		set
		{
			this.curActivityProperty.Value = value;
		}
	}
	public Collection<EveryDayTaskItemContext> Items
	{
		get
		{
			return this.ItemList;
		}
	}
	public EveryDayTaskActivityAwardContext activityAward1
	{
		get
		{
			return this.activityAward1Property.Value;
		}
		set
		{
			this.activityAward1Property.Value = value;
		}
	}
	public EveryDayTaskActivityAwardContext activityAward2
	{
		get
		{
			return this.activityAward2Property.Value;
		}
		set
		{
			this.activityAward2Property.Value = value;
		}
	}
	public EveryDayTaskActivityAwardContext activityAward3
	{
		get
		{
			return this.activityAward3Property.Value;
		}
		set
		{
			this.activityAward3Property.Value = value;
		}
	}
    public EveryDayTaskActivityAwardContext activityAward4
    {
        get
        {
            return this.activityAward4Property.Value;
        }
        set
        {
            this.activityAward4Property.Value = value;
        }
    }
    public float activityPercent
    {
        get
        {
            return this.activityPercentProperty.Value;
        }
        set
        {
            this.activityPercentProperty.Value = value;
        }
    }
    public bool isNotGray
    {
        get
        {
            return this.isNotGrayProperty.Value;
        }
        set
        {
            this.isNotGrayProperty.Value = value;
        }
    }
    public override void OnShow()
    {
        base.OnShow();
        Singleton<EveryDayTaskModel>.Instance.GetContext();
        
    }
    /// <summary>
    /// Claims every ready box at once. It first merges their rewards into one popup, then grants
    /// each box without its own popup and saves the new states.
    /// </summary>
    public void ClickGetAllActivityBtn()
    {
        Dictionary<int, Dictionary<string, string>> itemConfig = Singleton<DBMgr>.Instance.GetConfigDic("Item");
        Dictionary<int, int> awards = new Dictionary<int, int>();
        List<int> awardIds =new List<int>();
        List<int> awardCounts = new List<int>();
        GetCombineActivityAwards(activityAward1, awards);
        GetCombineActivityAwards(activityAward2, awards);
        GetCombineActivityAwards(activityAward3, awards);
        GetCombineActivityAwards(activityAward4, awards);
        // Example: box 1 gives item 5 ×10, and box 2 gives item 5 ×20 and item 7 ×1. The popup
        // lists item 5 ×30 and item 7 ×1.
        foreach (int key in awards.Keys)
        {
                awardIds.Add(key);
                awardCounts.Add(awards[key]);
        }
        //show只有个数大于0的奖励
        if (awardIds.Count > 0)
        {
            MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.Show(awardIds, awardCounts);
        }

        // show is false so each grant skips its own popup. Boxes that are not ready return their
        // current state, and saving it is skipped as unchanged.
        AchievementState state1 = GetActivityAward(activityAward1, false);
        AchievementState state2 = GetActivityAward(activityAward2, false);
        AchievementState state3 = GetActivityAward(activityAward3, false);
        AchievementState state4 = GetActivityAward(activityAward4, false);
        SaveActivityAwardState(activityAward1, state1);
        SaveActivityAwardState(activityAward2, state2);
        SaveActivityAwardState(activityAward3, state3);
        SaveActivityAwardState(activityAward4, state4);
        Singleton<EveryDayTaskModel>.Instance.GetContext();
    }

    /// <summary>
    /// Adds the box's rewards into the caller's dictionary, summing counts per item Id; a box that
    /// is not ready adds nothing.
    /// </summary>
    public void GetCombineActivityAwards(EveryDayTaskActivityAwardContext activityAward,Dictionary<int, int> awards)
    {
        if (activityAward.state == AchievementState.FinishNotGeted)
        {
            foreach (AwardsInfo award in activityAward.awards)
            {
                if (!awards.ContainsKey(award.itemId))
                {
                    awards[award.itemId] = award.itemCount;
                }
                else
                {
                    awards[award.itemId] = awards[award.itemId] + award.itemCount;

                }
            }
        }
    }
    
    /// <summary>
    /// Claims only the first ready box among boxes 1 to 3, one per click; box 4 is not considered
    /// here.
    /// </summary>
    public void ClickGetTotalBtn()
    {
        if (activityAward1.state == AchievementState.FinishNotGeted)
        {
            ClickGetActivityBtn(activityAward1);
        }
        else if (activityAward2.state == AchievementState.FinishNotGeted)
        {
            ClickGetActivityBtn(activityAward2);
        }
        else if (activityAward3.state == AchievementState.FinishNotGeted)
        {
            ClickGetActivityBtn(activityAward3);
        }
    }
    
    /// <summary>
    /// Identifies the slot by comparing references with the four box properties. The slot's
    /// analytics event fires even when the box was not ready and its state did not change.
    /// </summary>
    private void ClickGetActivityBtn(EveryDayTaskActivityAwardContext awardContext,bool show=true)
    {
        AchievementState state = GetActivityAward(awardContext,show);
        if (awardContext == activityAward1)
        {
            SaveActivityAwardState(activityAward1, state);
            InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.DaliyBox_1);
        }
        if (awardContext == activityAward2)
        {
            SaveActivityAwardState(activityAward2, state);
            InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.DaliyBox_2);
        }
        if (awardContext == activityAward3)
        {
            SaveActivityAwardState(activityAward3, state);
            InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.DaliyBox_3);
        }
        if (awardContext == activityAward4)
        {
            SaveActivityAwardState(activityAward4, state);
            InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.DaliyBox_4);
        }      
        Singleton<EveryDayTaskModel>.Instance.GetContext();
    }

    private void SaveActivityAwardState(EveryDayTaskActivityAwardContext awardContext,AchievementState state)
    {
        // Slots 1 to 4 of the stored dictionary match boxes 1 to 4, and each key must exist; a
        // slot is written only when its value differs.
        Dictionary<int, string> everyDayTaskActivityAwardStatesDict = Singleton<DBMgr>.Instance.GetPublicInfoDict("EveryDayTaskActivityAwardStates");
        if (awardContext == activityAward1)
        {
            if (everyDayTaskActivityAwardStatesDict[1].ToInt() !=(int) state)
            {
                Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", 1, ((int)state).ToString());
            }
        }
        if (awardContext == activityAward2)
        {
            if (everyDayTaskActivityAwardStatesDict[2].ToInt() != (int)state)
            {
                Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", 2, ((int)state).ToString());
            }
        }
        if (awardContext == activityAward3)
        {
            if (everyDayTaskActivityAwardStatesDict[3].ToInt() != (int)state)
            {
                Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", 3, ((int)state).ToString());
            }
        }
        if (awardContext == activityAward4)
        {
            if (everyDayTaskActivityAwardStatesDict[4].ToInt() != (int)state)
            {
                Singleton<DBMgr>.Instance.SavePublicInfo("EveryDayTaskActivityAwardStates", 4, ((int)state).ToString());
            }
        }
    }
    
    public void ClickGetActivityBtn1()
    {
        ClickGetActivityBtn(activityAward1);
    }
    public void ClickGetActivityBtn2()
    {
        ClickGetActivityBtn(activityAward2);
    }
    public void ClickGetActivityBtn3()
    {
        ClickGetActivityBtn(activityAward3);
    }
    
    public void ClickGetActivityBtn4()
    {
        ClickGetActivityBtn(activityAward4);
    }
    /// <summary>
    /// Adds every reward to the inventory before the optional popup. Claiming box 1 also sets a
    /// stored game flag.
    /// </summary>
    public AchievementState GetActivityAward(EveryDayTaskActivityAwardContext context,bool show=true)
    {
        if (context.state == AchievementState.FinishNotGeted)
        {
            Dictionary<int, Dictionary<string, string>> itemConfig = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            List<int> awardIds = new List<int>();
            List<int> awardCounts = new List<int>();
            foreach (AwardsInfo award in context.awards)
            {
                awardIds.Add(award.itemId);
                awardCounts.Add(award.itemCount);
            }
            for (int i = 0; i < awardIds.Count; i++)
            {
                ItemUtil.Add(awardIds[i].ToString(), awardCounts[i]);
            }
            if (show)
            {
                //展示任务奖励
                MonoSingletonBase<UIControllerMono>.Instance.AwardsSpecialMono.Show(awardIds, awardCounts);
            }
            if(context == activityAward1)
            {
                // The flag is written only while it is still false, so repeated claims do not
                // rewrite it.
                if (!Singleton<DBMgr>.Instance.GetGameInfo("EveryDaySpecailTaskActivityAwardsGetted").ToBool())
                {
                    Singleton<DBMgr>.Instance.SaveGameInfo("EveryDaySpecailTaskActivityAwardsGetted", true.ToString());
                }
            }
            return AchievementState.FinishAndGeted;

        }
        // A box that is not ready is returned unchanged, so callers can save the result without
        // checking.
        return context.state;
    }


    public void Refresh()
    {
        // An empty Items list counts as all finished, so Refresh shows the tip and spends nothing.
        bool allFinished = true;
        foreach (EveryDayTaskItemContext context in Items)
        {
            if (context.eveyDayTaskState == EveryDayTaskState.NotFinish)
            {
                allFinished = false;
                break;
            } 
        }

        if (allFinished)
        {
            UIManager.Tip("所有每日任务已完成，无需刷新！");
            return;
        }
        //准备 判断瞬间消耗
        int needGem = 1;
        if (MonoSingletonBase<ContextMgr>.Instance.UI.Gem < needGem)
        {
            UIManager.Tip("钻石不足！");
            return;
        }
        
        // Deducts the cost by adding a negative amount of item "2".
        ItemUtil.Add("2", -needGem);       

        // Replaces the tasks and then rebuilds this context, so the new list is shown at once.
        Singleton<EveryDayTaskModel>.Instance.RefreshEveryDayTask(false);
        Singleton<EveryDayTaskModel>.Instance.GetContext();
    }
}
}
