/*
 * Builds the data-bound view models for a chapter-based level selection screen from config tables
 * and saved progress. Saved progress is a list of per-level scores under "AllLevelData", where
 * zero means not yet passed; levels are grouped 20 per chapter, so absolute level n sits at index
 * n-1 and belongs to chapter (n-1)/20+1. UpdateLevelList fills 20 LevelItemContext objects for one
 * chapter and pushes them into the ContextMgr's SelectLevel context. GetPartContext builds a
 * PartLevelContext with chapter targets and award state, and its OpenGift grants the rewards once.
 * SectionUpDownMono reads SelectLevelModel.CurPart every frame, and SetCurLevel and
 * UpdateLevelScore rely on UpdateLevelList having built LevelItems and CurLevel first.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using SolbeTro;
using LitJson;
using Slash.Unity.DataBind.Core.Data;
using System.Reflection.Emit;
using UnityEngine.UI;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// One level's bindable view model: plain fields hold config values read by code, while the
    /// Property-backed members raise change events to bound UI when set.
    /// </summary>
    public class LevelItemContext : Context
    {
        //共有属性
        public int Id;
        public int Part;
        public int TaskType;
        public int TaskScore;
        public string NpcInfo;
        public string Monster1;
        public string Monster2;
        public string Monster3;
        public int SuggestGiftPackId;   //建议购买的礼包ID 用来显示
        public int SuggestItemId;       //建议购买礼包对应的商品id 用来打开礼包展示页面
        public string SuggestToPage;    //建议页面类型 B商店页面 S装备页面 列如B|1

        private readonly Property<string> taskDescProperty = new Property<string>();
        private readonly Property<int> taskCountProperty = new Property<int>();
        private readonly Property<int> powerProperty = new Property<int>();
        private readonly Property<int> levelProperty = new Property<int>();
        private readonly Property<int> typeProperty = new Property<int>();
        private readonly Property<Sprite> iconImgProperty = new Property<Sprite>();
        private readonly Property<bool> isOpenProperty = new Property<bool>();
        private readonly Collection<ItemContext> items = new Collection<ItemContext>();

        public string TaskDesc
        {
            get
            {
                return this.taskDescProperty.Value;
            }
            set
            {
                this.taskDescProperty.Value = value;
            }
        }
        public int TaskCount
        {
            get
            {
                return this.taskCountProperty.Value;
            }
            set
            {
                this.taskCountProperty.Value = value;
            }
        }

        public int Power
        {
            get
            {
                return this.powerProperty.Value;
            }
            set
            {
                this.powerProperty.Value = value;
            }
        }

        public int Level
        {
            get
            {
                return this.levelProperty.Value;
            }
            set
            {
                this.levelProperty.Value = value;
            }
        }

        /// <summary>
        /// Holds the saved score for the level, set from AllLevelData in UpdateLevelList and raised
        /// by UpdateLevelScore; zero means not passed.
        /// </summary>
        public int type
        {
            get { return this.typeProperty.Value; }
            set { this.typeProperty.Value = value; }
        }

        public Sprite IconImg
        {
            get
            {
                return this.iconImgProperty.Value;
            }
            set
            {
                this.iconImgProperty.Value = value;
            }
        }

        /// <summary>
        /// True when the saved score is above zero; UpdateLevelList also opens the first unpassed
        /// level of the chapter so it can be played.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return this.isOpenProperty.Value;
            }
            set
            {
                this.isOpenProperty.Value = value;
            }
        }

        public Collection<ItemContext> Items
        {
            get
            {
                return this.items;
            }
        }
        //建议
        private readonly Property<bool> isUseSuggestProperty = new Property<bool>();
        public bool isUseSuggest
        {
            get
            {
                return this.isUseSuggestProperty.Value;
            }
            set
            {
                this.isUseSuggestProperty.Value = value;
            }
        }
        private readonly Property<Sprite> suggestIconProperty = new Property<Sprite>();
        public Sprite suggestIcon
        {
            get
            {
                return this.suggestIconProperty.Value;
            }
            set
            {
                this.suggestIconProperty.Value = value;
            }
        }

        private readonly Property<float> buyCostProperty = new Property<float>();
        public float buyCost
        {
            get
            {
                return this.buyCostProperty.Value;
            }
            set
            {
                this.buyCostProperty.Value = value;
            }
        }

        private readonly Property<bool> isDisplayBuyCostProperty = new Property<bool>();
        public bool isDisplayBuyCost
        {
            get
            {
                return this.isDisplayBuyCostProperty.Value;
            }
            set
            {
                this.isDisplayBuyCostProperty.Value = value;
            }
        }

        /// <summary>
        /// Splits a pipe-separated list of item ids: "101|205" gives two ItemContext entries built
        /// from 101 and 205. Clearing first keeps a repeated call from appending a second copy of
        /// the drops.
        /// </summary>
        public void InitItems(string DropRewards)
        {
            var str = DropRewards.Split('|');
            this.Items.Clear();
            for (int i = 0; i < str.Length; i++)
            {
                var item = new ItemContext(str[i].ToInt());
                this.Items.Add(item);
            }
        }

        /// <summary>
        /// Hands the whole context to PayControl so it can read the suggestion fields (gift pack
        /// id, item id, target page) that UpdateLevelList filled in.
        /// </summary>
        public void ClickSuggestBtn()
        {
            Singleton<PayControl>.Instance.ShowGiftPackSuggest_Type4(this);
        }
    }
}

/// <summary>
/// Holds scene references for one level button; it has no behaviour, only public fields that Unity
/// serializes for the inspector.
/// </summary>
public class LevelItemMono : MonoBehaviour
{
    public Transform PathNode;
    public RectTransform typeRect;
}
namespace SolbeTro
{
    /// <summary>
    /// One chapter target: an item id, how many the player owns (Count), how many are needed
    /// (Need), plus the item's icon and background icon.
    /// </summary>
    public class PartGiftContext : Context
    {
        public int Id;
        private readonly Property<int> countProperty = new Property<int>();
        private readonly Property<int> needProperty = new Property<int>();
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();
        private readonly Property<Sprite> iconBgProperty = new Property<Sprite>();

        public override void Init()
        {
            base.Init();
        }

        public int Count
        {
            get
            {
                return this.countProperty.Value;
            }
            set
            {
                this.countProperty.Value = value;
            }
        }

        public int Need
        {
            get
            {
                return this.needProperty.Value;
            }
            set
            {
                this.needProperty.Value = value;
            }
        }

        public Sprite Icon
        {
            get
            {
                return this.iconProperty.Value;
            }
            set
            {
                this.iconProperty.Value = value;
            }
        }

        public Sprite IconBg
        {
            get
            {
                return this.iconBgProperty.Value;
            }
            set
            {
                this.iconBgProperty.Value = value;
            }
        }
    }

    /// <summary>
    /// A chapter's bindable state: GiftItems are the targets to reach, AwardItems the rewards, and
    /// awardsState tracks whether the rewards are locked, claimable or claimed, as resolved by
    /// GetPartContext.
    /// </summary>
    public class PartLevelContext : Context
    {
        //共有属性
        public int Id;
        public int GiftId;
        private readonly Property<string> nameProperty = new Property<string>();
        private readonly Property<bool> isOpenProperty = new Property<bool>();
        private readonly Property<int> typeProperty = new Property<int>();
        private readonly Property<int> awardsStateProperty = new Property<int>();
        public string Name
        {
            get
            {
                return this.nameProperty.Value;
            }
            set
            {
                this.nameProperty.Value = value;
            }
        }

        public bool IsOpen
        {
            get
            {
                return this.isOpenProperty.Value;
            }
            set
            {
                this.isOpenProperty.Value = value;
            }
        }


        /// <summary>
        /// The setter logs every new value as a warning before storing it.
        /// </summary>
        public int awardsState
        {
            get
            {
                return this.awardsStateProperty.Value;
            }
            set
            {
                Debug.LogWarning("why:" + value);
                this.awardsStateProperty.Value = value;
            }
        }

        private readonly Collection<PartGiftContext> giftItems = new Collection<PartGiftContext>();

        public Collection<PartGiftContext> GiftItems
        {
            get
            {
                return this.giftItems;
            }
        }

        private readonly Collection<AwardsContext> awardItems = new Collection<AwardsContext>();
        public Collection<AwardsContext> AwardItems
        {
            get
            {
                return this.awardItems;
            }
        }

        /// <summary>
        /// Copies award ids and counts into two parallel lists. Only in the FinishNotGet state does
        /// it add the items, persist FinishAndGeted and update the bound state, so a second call
        /// grants nothing more; the award popup is shown in every state.
        /// </summary>
        public void OpenGift()
        {
            // 章节奖励：目标达成未领取时领取，并展示奖励
            List<int> itemIds = new List<int>();
            List<int> itemCounts = new List<int>();
            foreach (AwardsContext award in this.AwardItems)
            {
                itemIds.Add(award.itemId);
                itemCounts.Add(award.itemCount);
            }

            if (this.awardsState == (int)PartAwardsState.FinishNotGet)
            {
                // Index i pairs each id with the count at the same position, since both lists were
                // filled in the same loop.
                for (int i = 0; i < itemIds.Count; i++)
                {
                    ItemUtil.Add(itemIds[i].ToString(), itemCounts[i]);
                }
                // Persists the claimed state under this chapter's Id in the saved PartAwardsState
                // data, which GetPartContext reads back by chapter number.
                Singleton<DBMgr>.Instance.SavePublicInfo("PartAwardsState", this.Id, ((int)PartAwardsState.FinishAndGeted).ToString());
                this.awardsState = (int)PartAwardsState.FinishAndGeted;
            }
            // Shows the popup with the same lists whether or not items were granted just now.
            MonoSingletonBase<UIControllerMono>.Instance.AwardsSpecialMono.Show(itemIds, itemCounts, 0);
        }
    }
}
/// <summary>
/// Each frame, shows the previous or next chapter arrow by comparing the chapter shown in the
/// SelectLevel context with SelectLevelModel.CurPart, the chapter of the player's progress.
/// </summary>
public class SectionUpDownMono : MonoBehaviour
{
    public GameObject tfPre;
    public GameObject tfNext;

    void Update()
    {
        int currenpart = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.Id;
        int curPart = Singleton<SelectLevelModel>.Instance.CurPart;
        // Shown chapter 1 with progress past it (e.g. CurPart 3) shows only next; shown chapter 1
        // with CurPart 1 hides both; any other shown chapter shows only previous, whatever the
        // progress.
        if (currenpart == 1)
        {
            if (curPart > 1)
            {
                tfNext.SetActive(true);
                tfPre.SetActive(false);
            }
            else
            {
                tfNext.SetActive(false);
                tfPre.SetActive(false);
            }
        }
        else
        {
            tfNext.SetActive(false);
            tfPre.SetActive(true);
        }



    }
}
namespace SolbeTro
{
    /// <summary>
    /// Singleton that reads config tables and saved progress, builds level and chapter contexts,
    /// and writes progress back through DBMgr.
    /// </summary>
    public class SelectLevelModel : Singleton<SelectLevelModel>
    {
        public PartLevelContext PartContext;
        private List<Dictionary<string, string>> SelectLevel;
        private List<Dictionary<string, string>> PartLevel;
        private Dictionary<int, Dictionary<string, string>> TaskInfo;
        private List<string> AllLevelData;
        private Collection<LevelItemContext> LevelItems;

        /// <summary>
        /// 1-based chapter of the player's progress, recomputed by UpdateLevelList; used when a
        /// method receives part 0 and by ForcePartAwardFinish.
        /// </summary>
        public int CurPart = 1;
        /// <summary>
        /// 1-based position within the chapter of the first unpassed level, set by UpdateLevelList;
        /// keeps its previous value when all 20 are passed.
        /// </summary>
        public int CurMaxLevel = 1;
        
        public void Init()
        {
            
        }


        /// <summary>
        /// 更新关卡列表
        /// </summary>
        /// <param name="part"></param>
        public void UpdateLevelList(int part)
        {
            // Config rows and saved scores are both indexed by level-1, so each needs at least
            // part*20 entries for the chapter being built.
            SelectLevel = Singleton<ConfigData>.Instance.SelectLevel;
            TaskInfo = Singleton<ConfigData>.Instance.TaskInfo;
            AllLevelData = Singleton<DBMgr>.Instance.GetPublicInfo("AllLevelData");
            LevelItems = new Collection<LevelItemContext>();

            // The first zero score at index i gives chapter i/20+1, e.g. index 45 gives 3. Each
            // nonzero entry before it sets CurPart to Count/20, which a later zero overwrites;
            // with no zero, e.g. 60 entries all passed, CurPart ends as 3; an empty list leaves
            // CurPart unchanged.
            for (int i = 0; i < AllLevelData.Count; i++)
            {
                if (AllLevelData[i].ToInt() == 0)
                {
                    CurPart = i / 20 + 1;
                    break;
                }
                else
                {
                    CurPart = AllLevelData.Count / 20;
                }
            }

            // Part 0 means the chapter of the player's progress.
            if (part == 0)
                part = CurPart;


            LevelItems.Clear();

            int passedCount = 0;
            // Builds exactly 20 items; chapter 2 with j 0 gives level 21, reading index 20 from
            // both the scores and the SelectLevel config.
            for (int j = 0; j < 20; j++)
            {
                int level = (part - 1) * 20 + j + 1;
                int passScore = AllLevelData[level - 1].ToInt();

                var LevelItem = new LevelItemContext();
                LevelItem.Id = level;
                LevelItem.Part = part;
                // Level is the 1..20 position in the chapter while Id is the absolute level
                // number; SetCurLevel matches on Level.
                LevelItem.Level = j + 1;
                LevelItem.type = passScore;
                LevelItem.IsOpen = passScore > 0;
                LevelItem.TaskCount = SelectLevel[level - 1]["TaskCount"].ToInt();
                LevelItem.TaskScore = SelectLevel[level - 1]["TaskScore"].ToInt();
                LevelItem.TaskType = SelectLevel[level - 1]["TaskType"].ToInt();
                LevelItem.Power = SelectLevel[level - 1]["Power"].ToInt();
                LevelItem.NpcInfo = SelectLevel[level - 1]["NpcInfo"].ToString();
                // TaskInfo is keyed by the TaskType number, and its "Dec" text becomes the task
                // description.
                LevelItem.TaskDesc = TaskInfo[SelectLevel[level - 1]["TaskType"].ToInt()]["Dec"].ToString();
                LevelItem.InitItems(SelectLevel[level - 1]["DropRewards"]);
                LevelItem.Monster1 = SelectLevel[level - 1]["Monster1"].ToString();
                LevelItem.Monster2 = SelectLevel[level - 1]["Monster2"].ToString();
                // Monster3 takes the "Boss" column.
                LevelItem.Monster3 = SelectLevel[level - 1]["Boss"].ToString();
                LevelItem.SuggestToPage = SelectLevel[level - 1]["SuggestToPage"];

                // The SuggestIcon column is an item id: it is stored as SuggestItemId and used to
                // look up that item's icon in ItemConfig; zero turns the suggestion off.
                int suggestIcon = SelectLevel[level - 1]["SuggestIcon"].ToInt();
                int suggestGiftPackId = SelectLevel[level - 1]["SuggestGiftPackId"].ToInt();
                // The stored pack id is whatever PayControl returns for the configured one.
                LevelItem.SuggestGiftPackId = Singleton<PayControl>.Instance.GetGiftPackSuggestGiftPackId_Type4(suggestGiftPackId);
                LevelItem.SuggestItemId = suggestIcon;
                if (suggestIcon == 0)
                {
                    LevelItem.isUseSuggest = false;
                }
                else
                {
                    LevelItem.isUseSuggest = true;
                    LevelItem.suggestIcon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[suggestIcon]["Icon"]);
                    // The price is hidden when the pack id is 0 or ShopModel reports it bought;
                    // short-circuiting skips IsBought for id 0. Otherwise the price comes from the
                    // pack's GiftPackContext cost.
                    if (LevelItem.SuggestGiftPackId == 0 || ShopModel.IsBought(LevelItem.SuggestGiftPackId.ToString()))
                    {
                        LevelItem.isDisplayBuyCost = false;
                    }
                    else
                    {
                        LevelItem.isDisplayBuyCost = true;
                        GiftPackContext giftContext = Singleton<GiftPackModel>.Instance.GetContext(LevelItem.SuggestGiftPackId);
                        LevelItem.buyCost = giftContext.cost;
                    }
                }
                LevelItems.Add(LevelItem);
                // Counts levels of this chapter with score 0 in order; at the third, lastTwoId
                // gets its 1-based position, e.g. levels 5..20 unpassed gives 7. With fewer than
                // three unpassed levels lastTwoId is left as it was.
                if (passScore == 0)
                {
                    passedCount++;
                    if (passedCount == 3)
                    {
                        MonoSingletonBase<ContextMgr>.Instance.SelectLevel.lastTwoId = j + 1;
                    }
                }
            }

            // Opens the first level with score 0 and makes it current: levels 1-4 passed gives
            // CurLevel item 5 and CurMaxLevel 5. If every level is passed, neither is changed
            // here.
            for (int i = 0; i < LevelItems.Count; i++)
            {
                if (!LevelItems[i].IsOpen)
                {
                    LevelItems[i].IsOpen = true;
                    MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel = LevelItems[i];
                    CurMaxLevel = i + 1;
                    break;
                }
            }

            // On return from a level, restores the saved selection; selectIndex maps an absolute
            // level to its position: 45 gives 45%20=5, index 4; 40 gives 0, treated as 20, index
            // 19.
            if (MonoSingletonBase<SceneInMgr>.Instance.IsReturnFromSelectLevel)
            {
                int GameCurSelectPart = Singleton<DBMgr>.Instance.GetGameInfo("GameCurSelectPart").ToInt();
                int GameCurSelectLevel = Singleton<DBMgr>.Instance.GetGameInfo("GameCurSelectLevel").ToInt();
                int selectIndex = (GameCurSelectLevel % 20 == 0 ? 20 : (GameCurSelectLevel % 20)) - 1;
                int GameCurSelecType = Singleton<DBMgr>.Instance.GetGameInfo("GameCurSelecType").ToInt();

                // The item's type is overwritten only when the saved type is 0, so it shows as
                // unscored.
                if (GameCurSelecType == 0)
                {
                    LevelItems[selectIndex].type = GameCurSelecType;
                }
            }
            // Level1..Level20 receive the items by position, relying on the loop above always
            // producing 20 entries.
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level1 = LevelItems[0];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level2 = LevelItems[1];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level3 = LevelItems[2];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level4 = LevelItems[3];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level5 = LevelItems[4];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level6 = LevelItems[5];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level7 = LevelItems[6];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level8 = LevelItems[7];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level9 = LevelItems[8];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level10 = LevelItems[9];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level11 = LevelItems[10];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level12 = LevelItems[11];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level13 = LevelItems[12];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level14 = LevelItems[13];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level15 = LevelItems[14];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level16 = LevelItems[15];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level17 = LevelItems[16];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level18 = LevelItems[17];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level19 = LevelItems[18];
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.Level20 = LevelItems[19];

            // Reset first and set only when GetChargingShow returns true, so the flag mirrors that
            // call on each refresh.
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.isShowSanYuanTeQuan = false;
            if (Singleton<PayControlJsonData>.Instance.GetChargingShow())
            {
                MonoSingletonBase<ContextMgr>.Instance.SelectLevel.isShowSanYuanTeQuan = true;
            }
        }


        /// <summary>
        /// 获取当前关卡数
        /// </summary>
        public int GetAbsCurMaxLevel()
        {
            // Returns the 1-based number of the first level whose saved text is exactly "0": a
            // zero at index 7 returns 8. With no such entry maxLevel stays 1 and the result is 2.
            // This compares raw text, unlike the ToInt checks elsewhere.
            var AllLevelData = Singleton<DBMgr>.Instance.GetPublicInfo("AllLevelData");
            int maxLevel = 1;
            for (int i = 0; i < AllLevelData.Count; i++)
            {
                if (AllLevelData[i] == "0")
                {
                    maxLevel = i;
                    break;
                }
            }

            return maxLevel + 1;
        }

        /// <summary>
        /// 获取章节进度数据
        /// </summary>
        /// <param name="part"></param>
        /// <returns></returns>
        public PartLevelContext GetPartContext(int part)
        {
            // Part 0 means the chapter of the player's progress.
            if (part == 0)
                part = CurPart;

            PartLevel = Singleton<ConfigData>.Instance.PartLevel;
            var PartAwardsState = Singleton<DBMgr>.Instance.GetPublicInfo("PartAwardsState");

            var partLevel = PartLevel[part - 1];
            
            var PartContext = new PartLevelContext();
            PartContext.Id = part;
            PartContext.Name = partLevel["Name"];

            // AwardTargets holds pipe-separated pairs of item id and needed count joined by a
            // comma: "3,10|4,5" gives two targets; each entry needs both parts.
            var giftInfo = partLevel["AwardTargets"].Split('|');
            var ItemCount = Singleton<DBMgr>.Instance.GetUserColumnDic("ItemCount", "Count");
            bool reachTarget = true;
            for (int i = 0; i < giftInfo.Length; i++)
            {
                var gift = giftInfo[i].Split(',');
                int id = gift[0].ToInt();
                int needCount = gift[1].ToInt();

                var PartGiftContext = new PartGiftContext();
                PartGiftContext.Id = id;
                // Owned counts come from the user's ItemCount table keyed by item id, so every
                // target id must have an entry there.
                PartGiftContext.Count = ItemCount[id].ToInt();
                PartGiftContext.Need = needCount;

                var itemConfig = Singleton<ConfigData>.Instance.ItemConfig[id];
                PartGiftContext.Icon = ImageLoad.Instance.NewSprite(itemConfig["Icon"]);
                // The background sprite name is the item's icon name with "bg" appended.
                PartGiftContext.IconBg = ImageLoad.Instance.NewSprite(itemConfig["Icon"] + "bg");
                PartContext.GiftItems.Add(PartGiftContext);

                // reachTarget turns false once any owned count is below its need; owning exactly
                // the need counts as reached.
                if (PartGiftContext.Need > PartGiftContext.Count && reachTarget)
                {
                    reachTarget = false;
                }
            }
            var temp = Singleton<DBMgr>.Instance.GetPublicInfoDict("PartAwardsState");
            // Unmet targets give 0 without saving; met with saved 0 saves 1 and shows 1; met with
            // saved 1 shows 1; met with saved 2 shows 2. The saved dictionary is only read when
            // targets are met and needs an entry for this chapter.
            if (!reachTarget)
            {
                PartContext.awardsState = 0;
            }
            else if (reachTarget)
            {
                if (temp[part].ToInt() != 2)
                {
                    if (temp[part].ToInt() == 0)
                    {
                        Singleton<DBMgr>.Instance.SavePublicInfo("PartAwardsState", part, 1.ToString());
                    }
                    PartContext.awardsState = 1;
                }
                else
                {
                    if (temp[part].ToInt() != 2)
                    {
                        Singleton<DBMgr>.Instance.SavePublicInfo("PartAwardsState", part, 2.ToString());
                    }
                    PartContext.awardsState = 2;
                }
            }
            
            var curPart = PartLevel[part - 1];
            // Rewards are parsed from the chapter's "Awards" column by GiftPackModel; clearing
            // first means the collection holds only this chapter's awards.
            var awards = GiftPackModel.GetAwardsContexts(curPart["Awards"]);
            PartContext.AwardItems.Clear();
            foreach (var award in awards)
            {
                PartContext.AwardItems.Add(award);
            }
            return PartContext;
        }

        /// <summary>
        /// 强制领取章节奖励
        /// </summary>
        public void ForcePartAwardFinish()
        {
            // For CurPart, tops every target item up by its shortfall (need 10, own 4 adds 6) so
            // the targets are met, then moves a saved state of 0 to 1 and sets the displayed
            // chapter's state to 1 unless it was saved as 2.
            PartLevel = Singleton<ConfigData>.Instance.PartLevel;
            int part = CurPart;
            var PartAwardsState = Singleton<DBMgr>.Instance.GetPublicInfo("PartAwardsState");
            var partLevel = PartLevel[part - 1];

            var PartContext = new PartLevelContext();
            PartContext.Id = part;

            var giftInfo = partLevel["AwardTargets"].Split('|');
            var ItemCount = Singleton<DBMgr>.Instance.GetUserColumnDic("ItemCount", "Count");
            for (int i = 0; i < giftInfo.Length; i++)
            {
                var gift = giftInfo[i].Split(',');
                int id = gift[0].ToInt();
                int needCount = gift[1].ToInt();

                var PartGiftContext = new PartGiftContext();
                PartGiftContext.Id = id;
                PartGiftContext.Count = ItemCount[id].ToInt();
                PartGiftContext.Need = needCount;
                PartContext.GiftItems.Add(PartGiftContext);

                if (PartGiftContext.Need > PartGiftContext.Count)
                {
                    ItemUtil.Add(PartGiftContext.Id, PartGiftContext.Need - PartGiftContext.Count);
                }
            }
            var temp = Singleton<DBMgr>.Instance.GetPublicInfoDict("PartAwardsState");

            // Both checks read the same saved value: a saved 0 becomes 1 in storage and on screen,
            // a saved 1 updates only the screen, and a saved 2 is left alone.
            if (temp[part].ToInt() == 0)
            {
                Singleton<DBMgr>.Instance.SavePublicInfo("PartAwardsState", part, 1.ToString());
            }

            if (temp[part].ToInt() != 2)
            {
                // Updates the chapter context already held by SelectLevel rather than the one
                // built above.
                MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.awardsState = 1;
            }
        }


        /// <summary>
        /// Matches the chapter-relative Level (1..20), not the absolute Id; no match leaves
        /// CurLevel unchanged. LevelItems must have been built by UpdateLevelList.
        /// </summary>
        public void SetCurLevel(int level)
        {
            for (int i = 0; i < LevelItems.Count; i++)
            {
                if (LevelItems[i].Level == level)
                {
                    MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel = LevelItems[i];
                }
            }
        }

        /// <summary>
        /// Keeps the best score per level: it saves only when the new score is strictly greater
        /// than the saved one, keyed by the absolute Id. Saved 2 with score 3 stores 3 and updates
        /// the bound type; score 2 changes nothing. A first clear turns 0 into a positive, passed
        /// score.
        /// </summary>
        public void UpdateLevelScore(int score)
        {
            var temp = Singleton<DBMgr>.Instance.GetPublicInfoDict("AllLevelData");
            if (temp[MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Id].ToInt() < score)
            {
                MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.type = score;
                Singleton<DBMgr>.Instance.SavePublicInfo("AllLevelData", MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Id, score.ToString());
            }
        }

        /// <summary>
        /// Takes an absolute 1-based level; passed means a saved score above zero, and level 0 or
        /// one past the list is out of range.
        /// </summary>
        public bool IsPassLevel(int level)
        {
            var AllLevelData = Singleton<DBMgr>.Instance.GetPublicInfo("AllLevelData");
            return AllLevelData[level - 1].ToInt() > 0;
        }

        /// <summary>
        /// Returns the raw saved score for an absolute 1-based level.
        /// </summary>
        public int GetLevelType(int level)
        {
            var AllLevelData = Singleton<DBMgr>.Instance.GetPublicInfo("AllLevelData");
            return AllLevelData[level - 1].ToInt();
        }

        /// <summary>
        /// Counts the leading run of levels with a positive score, stopping at the first zero or
        /// negative: scores 3,2,0,1 give 2.
        /// </summary>
        public int GetPassedLevel()
        {
            var AllLevelData = Singleton<DBMgr>.Instance.GetPublicInfo("AllLevelData");

            int passedLevel = 0;
            for (; passedLevel < AllLevelData.Count; passedLevel++)
            {
                if (AllLevelData[passedLevel].ToInt() <= 0)
                    break;
            }

            return passedLevel;
        }

        public void SaveGemsCount(int itemId, int count)
        {
        }

        /// <summary>
        /// Reads the item's Type from the Item config: type 11 compares the current role with the
        /// role mapped from the item, type 13 compares the UI's Partner value with the item id, and
        /// every other type returns false.
        /// </summary>
        public bool CheckEquiped(int itemId)
        {
            var Item = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            var Type = Item[itemId]["Type"].ToInt();
            if (Type == 11)
            {
                return Singleton<RoleModel>.Instance.CurRoleId == Singleton<RoleModel>.Instance.GetRoleIdByItemId(itemId);
            }
            else if (Type == 13)
            {
                return MonoSingletonBase<ContextMgr>.Instance.UI.Partner == itemId;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Dispatches on the same Type values, asking RoleModel or PartnerModel whether the player
        /// owns the item; other types return false.
        /// </summary>
        public bool CheckHas(int itemId)
        {
            var Item = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            var Type = Item[itemId]["Type"].ToInt();
            if (Type == 11)
            {
                return Singleton<RoleModel>.Instance.HasRoleByItemId(itemId);
            }
            else if (Type == 13)
            {
                return Singleton<PartnerModel>.Instance.HasPartnerByItemId(itemId);
            }
            else
            {
                return false;
            }
        }
    }
}
