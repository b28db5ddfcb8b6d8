/*
 * Drives the detail panel for the selected world window: it reads the selected item from the bound
 * context, shows its communication time or countdown, fills the dress seats from saved user data
 * and derives a success chance. The item's state holds the hours still needed while below 100, and
 * once communication starts it holds the target time in DateTime ticks, so the branches compare it
 * against 100. ClickBtn either starts communication (GouTong stores the target ticks and plays
 * tweens) or, once the target time has passed, grants rewards, clears the saved state and plays an
 * animator sequence. Both paths end by rebuilding the context and reselecting an item.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine.UI;
using Slash.Unity.DataBind.Core.Data;
using CustomET;
using SolbeTro;
using DG.Tweening;

public class WorldWindowMono : UIBoxMono
{
    //挂载绑定器，这个对象主要是用来包含context的
    public ContextHolder contextHolder;
    //用来装时间的context，这个context包含在主context里面。
    WorldWindowContext WorldWindowContext;
    /// <summary>
    /// Item selected when the panel was shown; GetFinishAward and DealWithState read a fresh copy
    /// from the holder instead of this field.
    /// </summary>
    WorldWindowItemContext currentItemContext;

    /// <summary>
    /// Copy of the item's state taken in RefreshData; Refresh checks this copy, while
    /// ClickSelectable and ClickBtn read the context directly.
    /// </summary>
    long state;

    //离渡劫剩余时间UI
    public Text NeedTimeTxt;
    //渡劫倒计时UI
    public Text DaoJiShiTxt;
    //渡劫按钮文本
    public Text BtnTxt;

    public Button btn;

    public TreasureChestsMono TreasureChestsMono;

    //五个穿戴位置按钮
    public Button[] selectableButtons;
    //五个装备按钮散图
    public Image[] selectableImages;

    //五个装备按钮散图下显示的
    public Image[] selectableImagesXu;

    //五个装备按钮散图外框
    public Image[] selectableImageBoxes;

    /// <summary>
    /// Id of the shown window, taken from the item in RefreshData and matched against the tens part
    /// of each dress's saved seat code.
    /// </summary>
    public int worldWindowId = 0;

    //获取装备时用到的文本
    public Text suceessPercentTxt;
    /// <summary>
    /// Chance from 0 to 1 computed in RefreshData; GetFinishAward rolls against it, so RefreshData
    /// must have run before a reward is claimed.
    /// </summary>
    float suceessPercent;

    public Transform LuckyTreasureChest;

    public Image GetFinishFlag;
    public Image FailRewardImg;
    public Text FailRewardTxt;
    public Image[] SuccessRewardsImg;
    public Text[] SuccessRewardsTxt;

    public Image LuckyBoxImg;

    public GameObject GouTongPs;
    public GameObject LuckyFindPs;

    public GameObject rayCast;

    /// <summary>
    /// Dress id per seat, indexed by the seat digit of the saved code; 0 means the seat is empty,
    /// and GouTong refuses to start unless every entry is nonzero.
    /// </summary>
    public int[] dressIds = new int[3];
    /// <summary>
    /// Hides the finish flag left from an earlier claim, then picks up the bound context and its
    /// selected item before refreshing, so it has to run before any click handler.
    /// </summary>
    public void OnShow()
    {
        GetFinishFlag.gameObject.SetActive(false);
        //绑定器获取交互数据
        WorldWindowContext = contextHolder.Context as WorldWindowContext;
        //得到当前选中的世界窗口
        currentItemContext = WorldWindowContext.curSelectedWorldWindowItem;

        RefreshData();
    }

    //刷新时间，顺便刷新宝箱
    public void RefreshData()
    {
        state = currentItemContext.state;
        // Stops a countdown left from an earlier refresh; the string name matches the string
        // StartCoroutine below, so only one countdown writes the text.
        StopCoroutine("DaoJiShi");
        //没进行过抉择
        if (state < 100)
        {
            // Below 100 the state is still the hour count, e.g. 8 shows "8小时";
            // NeedTimeTxtJianBanAnimation later parses this exact text.
            NeedTimeTxt.gameObject.SetActive(true);
            DaoJiShiTxt.gameObject.SetActive(false);
            NeedTimeTxt.text = state + "小时";
            BtnTxt.text = "沟通";
            currentItemContext.isBtnNotGray = true;
        }
        //显示剩余时间
        else if (DateTime.Now.Ticks >= state)
        {
            // State now holds target ticks and that time has passed, so the button moves on to
            // exploring.
            NeedTimeTxt.gameObject.SetActive(true);
            DaoJiShiTxt.gameObject.SetActive(false);
            NeedTimeTxt.text = "沟通完毕";
            BtnTxt.text = "探索";
            currentItemContext.isBtnNotGray = true;
        }
        else
        {
            // Target still ahead: the remaining whole seconds feed the DaoJiShi countdown and the
            // item is marked so its button is not active.
            NeedTimeTxt.gameObject.SetActive(false);
            DaoJiShiTxt.gameObject.SetActive(true);
            var dTime = new DateTime(state) - DateTime.Now;
            Debug.LogWarning("target11:" + state);
            Debug.LogWarning("target:" + new DateTime(state));
            Debug.LogWarning("now:" + DateTime.Now);
            StartCoroutine("DaoJiShi", (int)dTime.TotalSeconds);
            BtnTxt.text = "沟通中";
            currentItemContext.isBtnNotGray = false;
        }

        // The treasure chest view is refreshed and reset together with every data refresh.
        TreasureChestsMono.RefreshData();
        TreasureChestsMono.Reset();

        worldWindowId = currentItemContext.id;

        var itemConfig = ConfigData.Instance.ItemConfig;
        var dressConfig = DBMgr.Instance.GetConfigDic("RoleDress");
        var dressList = DBMgr.Instance.GetUserDic("DressList");
        // Clears every seat first so dresses from a previously shown window never linger.
        for (int i = 0; i < selectableImages.Length; i++)
        {
            var img = selectableImages[i];
            dressIds[i] = 0;
            img.sprite = null;
            selectableImagesXu[i].sprite = null;
            img.gameObject.SetActive(true);
            selectableImageBoxes[i].sprite = null;
            selectableImageBoxes[i].gameObject.SetActive(true);
        }

        // Scans all saved dresses, not only this window's, and fills the seat that each matching
        // one occupies.
        foreach (var dress in dressList.Values)
        {
            var dressId = dress["Id"].ToInt();

            //十位数id个位数位置id
            var index = dress["WorldWindowIdAndIndex"].ToInt();
            // For example a code of 42 gives window 4 and seat 2; only codes whose window part
            // matches worldWindowId fill a seat.
            var windowId = index / 10;
            var seatId = index % 10;
            if (windowId == worldWindowId)
            {
                var itemId = dressConfig[dressId]["ItemId"].ToInt();
                dressIds[seatId] = dressId;
                selectableImages[seatId].sprite = ImageLoad.Instance.NewSprite(itemConfig[itemId]["Icon"]);
                selectableImagesXu[seatId].sprite = selectableImages[seatId].sprite;
                var trait = ConfigData.Instance.ItemConfig[itemId]["Trait"].ToInt();
                // The frame sprite comes from the item's Trait, giving paths such as Dress/box01
                // for trait 1.
                selectableImageBoxes[seatId].sprite = ImageLoad.Instance.NewSprite("Dress/box0" + trait);
            }
        }
        // Seats still without a sprite after the scan are hidden together with their frame.
        for (int i = 0; i < selectableImages.Length; i++)
        {
            if (selectableImages[i].sprite == null)
            {
                selectableImages[i].gameObject.SetActive(false);
                selectableImageBoxes[i].gameObject.SetActive(false);
            }
        }

        //计算成功率
        suceessPercent = 0;
        // Shifted by one so the window type lines up with item Trait values in the difference
        // below.
        var worldType = currentItemContext.type + 1;
        //好友专属装备
        var favourItemId = currentItemContext.favourItemId;
        for (int i = 0; i < dressIds.Length; i++)
        {
            var dressId = dressIds[i];
            if (dressId != 0)
            {
                var itemId = dressConfig[dressId]["ItemId"].ToInt();
                var trait = itemConfig[itemId]["Trait"].ToInt(); //0 穿越1派2秘
                // Higher traits need more clicks and so give less per level: trait 0 gives 10,
                // trait 2 gives 30.
                var clickTime = (trait + 1) * 10;
                var level = dressList[dressId]["Level"].ToInt();
                float quxian = 0;
                // d compares the dress trait to the window; a trait at or above the window
                // multiplies by 1 up to 3, one below it shrinks the share to 0.5 down to 0.1.
                var d = trait - worldType;
                if (d >= 0)
                {
                    if (d == 0)
                    {
                        quxian = 1;
                    }
                    else if (d == 1)
                    {
                        quxian = 2;
                    }
                    else if (d == 2)
                    {
                        quxian = 2.5f;
                    }
                    else
                    {
                        quxian = 3;
                    }
                }
                else
                {
                    var trueD = Math.Abs(d);
                    if (trueD == 1)
                    {
                        quxian = 0.5f;
                    }
                    else if (trueD == 2)
                    {
                        quxian = 0.3f;
                    }
                    else if (trueD == 3)
                    {
                        quxian = 0.2f;
                    }
                    else
                    {
                        quxian = 0.1f;
                    }
                }
                // Worked example: trait 1 in a type 0 window gives d 0, multiplier 1 and clickTime
                // 20, so a level 4 dress adds 25/20*4*1 = 5 points.
                suceessPercent += (float)25 / clickTime * level * quxian;
                // A dress matching the window's favoured item adds a flat 5 points on top.
                if (favourItemId == itemId)
                {
                    suceessPercent += 5;
                }
            }
        }
        // Points become a fraction: 5 points is 0.05, shown as "5.0%"; totals over 100 cap at 1,
        // and anything under 1 point becomes 0.
        suceessPercent = suceessPercent / 100;
        suceessPercent = suceessPercent > 1 ? 1 : suceessPercent;
        suceessPercent = suceessPercent < 0.01f ? 0 : suceessPercent;
        suceessPercentTxt.text = String.Format("{0:N1}", suceessPercent * 100) + "%";
    }


    //点击4个按钮
    public void ClickSelectable(int index) {

        // A state above 100 means target ticks are stored and communication has started, so the
        // seats are locked.
        if (currentItemContext.state > 100)
        {
            UIManager.Tip("沟通中，不能置换");
            return;
        }
        
        // Passes window id, seat index and the seat's current dress id (0 if empty) to the dress
        // picker panel.
        ArrayList list = new ArrayList();
        //挡墙世界窗口Id
        list.Add(currentItemContext.id);
        //穿戴的位置
        list.Add(index);
        //当前位置所穿戴的装备Id
        list.Add(dressIds[index]);

        UIControllerMono.Instance.WorldWindowDressMono.Show(list);
    }

    private IEnumerator DaoJiShi(int seconds)
    {
        // Counts down through 0 inclusive, so a 3 second wait shows 3, 2, 1, 0 at one-second steps
        // before the context is rebuilt.
        while (seconds >= 0)
        {
            DaoJiShiTxt.text = TimeTool.ToFormateTime(seconds, ":");
            seconds--;
            yield return new WaitForSeconds(1f);
        }
        RefreshContext();
    }

    //reflesh按钮刷新
    public void Refresh() {
        // Rerolls this window for 3 of item 2, blocked once communication has started;
        // DealWithState first releases the saved state and seated dresses.
        if (state > 100)
        {
            UIManager.Tip("探索时空坐标中...");
            return;
        }

        int id = 2;
        int count = 3;

        if (ItemUtil.Get(id) < count)
        {
            UIManager.Tip("钻石不足");
            return;
        }

        // The cost is taken before the reroll, and the new window is then selected by the Id of
        // the record RandomWorldWindow returns.
        ItemUtil.Add(id, -count);

        DealWithState();

        //说白了把当前的一条数据置空，变成新的
        var temp = WorldWindowModel.Instance.RandomWorldWindow();
        WorldWindowModel.Instance.GetContext();
        ContextMgr.Instance.WorldWindow.SelectTask(temp["Id"]);
        //刷新当前选中的任务，这个函数涉及到先清空任务UI再创建新UI，同时链接到onSelectTask函数，
        //给主InfoContext赋值，主InfoContext会同时发哦那个给WorldWindowContext一份。

    }

    public void ClickBtn()
    {
        //取情报
        if (currentItemContext.state > 100)
        {
            // Claims only once the target time is reached; before that the click does nothing.
            if (DateTime.Now.Ticks >= currentItemContext.state)
            {
                GetFinishAward();
            }
        }
        //去沟通
        else
        {
            GouTong();
        }
    }


    //领取奖励
    private void GetFinishAward()
    {
        //一开始是成功还是失败的动画
        var isSuccess = false;
        // Reads the selected item again from the holder rather than the cached field.
        WorldWindowItemContext currentItemContext = (contextHolder.Context as WorldWindowContext).curSelectedWorldWindowItem;

        // Succeeds when the roll is at most suceessPercent, so a 0.3 chance succeeds on about
        // three rolls in ten.
        var randomAll = UnityEngine.Random.Range(0f, 1f);
        if (randomAll <= suceessPercent)
        {
            isSuccess = true;
        }
        var isLucky = false;
        if (isSuccess)
        {
            // The first success on each window id is lucky and records that in WorldWindowLucky2;
            // later successes are lucky 5% of the time.
            var isHasGetLuck = DBMgr.Instance.GetPublicInfoDict("WorldWindowLucky2")[currentItemContext.id].ToInt();
            if (isHasGetLuck == 0)
            {
                DBMgr.Instance.SavePublicInfo("WorldWindowLucky2", currentItemContext.id,1.ToString());
                isLucky = true;
            }
            else
            {
                var randomLucky = UnityEngine.Random.Range(0f, 1f);
                if (randomLucky < 0.05f)
                {
                    isLucky = true;
                }
            }

            // Type 3 windows never turn lucky, though the first-success flag is still saved above.
            if (currentItemContext.type == 3)
            {
                isLucky = false;
            }
        }

        //是第一个类似宝箱的奖励动画
        var isChest = false;
        List<int> itemIds = new List<int>();
        List<int> counts = new List<int>();
        if (!isSuccess)
        {
            itemIds.Add(currentItemContext.failReward1.itemId);
            counts.Add(currentItemContext.failReward1.count);
        }
        else
        {
            if (!isLucky)
            {
                itemIds.Add(currentItemContext.successReward1.itemId);
                counts.Add(currentItemContext.successReward1.count);
                itemIds.Add(currentItemContext.successReward2.itemId);
                counts.Add(currentItemContext.successReward2.count);
            }
            else
            {
                // Lucky replaces the first success reward with the chest entry at index type+1,
                // keeping successReward1's count; the second reward is unchanged.
                itemIds.Add(WorldWindowModel.TreasureChestItemIds[currentItemContext.type+1]);
                isChest = true;
                counts.Add(currentItemContext.successReward1.count);
                itemIds.Add(currentItemContext.successReward2.itemId);
                counts.Add(currentItemContext.successReward2.count);
            }
        }


        // Items are granted and the saved state cleared before any animation starts.
        for (int i = 0; i < itemIds.Count; i++)
        {
            ItemUtil.Add(itemIds[i], counts[i]);
        }

        DealWithState();

        //后续动画
        if (!isSuccess)
        {
            // The coroutine chosen matches the reward layout: one item on failure, two on success
            // with or without the chest.
            StartCoroutine(GetFinishAwardFail(itemIds, counts));
        }
        else
        {
            if (isChest)
            {
                StartCoroutine(GetFinishAwardSuccessLucky(itemIds, counts));
            }
            else
            {
                StartCoroutine(GetFinishAwardSuccessNotLucky(itemIds, counts));
            }
        }
    }

    //领取奖励后操作
    void DealWithState()
    {

        // Zeroes the window's saved state and creation time, so the stored state is back below
        // 100, and clears the seat code of every dress in dressIds so they leave their seats.
        WorldWindowItemContext currentItemContext = (contextHolder.Context as WorldWindowContext).curSelectedWorldWindowItem;

        DBMgr.Instance.SavePublicInfo("WorldWindowState", currentItemContext.id, 0.ToString());
        DBMgr.Instance.SavePublicInfo("WorldWindowCreateTime", currentItemContext.id, 0.ToString());
        foreach (var item in dressIds)
        {
            DBMgr.Instance.SaveValue("DressList","WorldWindowIdAndIndex", item, 0.ToString());
        }
    }

    //100%完成取得失败动画
    private IEnumerator GetFinishAwardFail(List<int> itemIds, List<int>counts)
    {
        // rayCast stays active from the start of the animation until it ends.
        rayCast.SetActive(true);
        var anim = GetComponent<Animator>();
        anim.enabled = true;
        anim.SetTrigger("fail");

        var ItemConfig = DBMgr.Instance.GetConfigDic("Item");
        FailRewardImg.sprite = ImageLoad.Instance.NewSprite(ItemConfig[itemIds[0]]["Icon"]);
        FailRewardImg.SetNativeSize();
        FailRewardTxt.text = ItemConfig[itemIds[0]]["Name"] + "x" + counts[0];
        // Waits 6.5 seconds for the fail animation before disabling the animator and rebuilding
        // the context.
        yield return new WaitForSeconds(6.5f);
        GetComponent<Animator>().enabled = false;
        RefreshContext();

        rayCast.SetActive(false);
    }

    //刷新数据
    void RefreshContext()
    {
        // Remembers the position of the current item, rebuilds the context, then selects the same
        // position, clamped to the last item if the list has shrunk; e.g. index 4 in a list now of
        // 3 selects index 2.
        var selectedID = WorldWindowContext.Items.IndexOf(currentItemContext);
        WorldWindowModel.Instance.GetContext();
        WorldWindowContext = contextHolder.Context as WorldWindowContext;
        selectedID = selectedID > WorldWindowContext.Items.Count - 1 ? WorldWindowContext.Items.Count - 1 : selectedID;
        ContextMgr.Instance.WorldWindow.SelectTaskByIndex(selectedID);
    }

    //宝箱飞入和显示
    DG.Tweening.Sequence SuceessFailProcess(bool isSuccess)
    {

        GetFinishFlag.gameObject.SetActive(true);
        // Starts the flag four times larger at a fixed offset, then move and scale tweens run
        // together over 0.5 seconds so it lands at the local origin at normal size.
        GetFinishFlag.GetComponent<RectTransform>().anchoredPosition = new Vector2(32,195);
        GetFinishFlag.transform.localScale = new Vector3(4, 4, 4);
        if (isSuccess)
        {
            GetFinishFlag.sprite = ImageLoad.Instance.NewSprite("WorldWindow/imgcg");
        }
        else
        {
            GetFinishFlag.sprite = ImageLoad.Instance.NewSprite("WorldWindow/imgsb");
        }
        var seq = DG.Tweening.DOTween.Sequence();
        seq.Append(GetFinishFlag.transform.DOLocalMove(Vector3.zero, 0.5f));
        seq.Join(GetFinishFlag.transform.DOScale(Vector3.one, 0.5f));
        return seq;

    }

    //100%完成后取得成功动画
    IEnumerator GetFinishAwardSuccessLucky(List<int> itemIds, List<int> counts)
    {
        rayCast.SetActive(true);

        var anim = GetComponent <Animator>();
        anim.enabled = true;
        anim.SetTrigger("success");

        var ItemConfig = DBMgr.Instance.GetConfigDic("Item");
        for (int i = 0; i < itemIds.Count; i++)
        {
            SuccessRewardsImg[i].sprite = ImageLoad.Instance.NewSprite(ItemConfig[itemIds[i]]["Icon"]);
            SuccessRewardsTxt[i].text = ItemConfig[itemIds[i]]["Name"] + "x" + counts[i];
            SuccessRewardsImg[i].SetNativeSize();
        }
        // Waits are written in sixtieths of a second: the chest effect appears after 95/60 s
        // showing the chest for the window's type, and after a further 56/60 s it swaps to the
        // type+1 chest that was granted.
        yield return new WaitForSeconds(1+35f/60);
        LuckyFindPs.SetActive(true);
        LuckyBoxImg.sprite = ImageLoad.Instance.NewSprite(ItemConfig[WorldWindowModel.TreasureChestItemIds[currentItemContext.type]]["Icon"]);
        yield return new WaitForSeconds(56f / 60);
        LuckyBoxImg.sprite = ImageLoad.Instance.NewSprite(ItemConfig[WorldWindowModel.TreasureChestItemIds[currentItemContext.type+1]]["Icon"]);
        // The remaining 4+5/60 seconds let the animation finish before the effect is hidden and
        // the context rebuilt.
        yield return new WaitForSeconds(4 + 5f / 60);

        GetComponent<Animator>().enabled = false;
        LuckyFindPs.gameObject.SetActive(false);
        rayCast.SetActive(false);
        RefreshContext();
    }


    IEnumerator GetFinishAwardSuccessNotLucky(List<int> itemIds, List<int> counts)
    {
        rayCast.SetActive(true);

        var anim = GetComponent<Animator>();
        anim.enabled = true;
        anim.SetTrigger("successNo");

        var ItemConfig = DBMgr.Instance.GetConfigDic("Item");
        for (int i = 0; i < itemIds.Count; i++)
        {
            Debug.LogWarning(itemIds[i]);
            SuccessRewardsImg[i].sprite = ImageLoad.Instance.NewSprite(ItemConfig[itemIds[i]]["Icon"]);
            SuccessRewardsTxt[i].text = ItemConfig[itemIds[i]]["Name"] + "x" + counts[i];
            SuccessRewardsImg[i].SetNativeSize();
        }
        // 4.3 seconds covers the successNo animation.
        yield return new WaitForSeconds(4.3f);

        GetComponent<Animator>().enabled = false;
        rayCast.SetActive(false);
        RefreshContext();
    }


    private void GouTong()
    {
        // Every seat in dressIds must hold a dress before communication can start.
        foreach (var item in dressIds)
        {
            if (item == 0)
            {
                UIManager.Tip("沟通需3个时装作为祭品");
                return;
            }
        }
        //获取幸运人番号
        var isHasGetLuck = DBMgr.Instance.GetPublicInfoDict("WorldWindowLucky1")[currentItemContext.id].ToInt();
        // The first communication on each window id goes lucky and sets WorldWindowLucky1; later
        // ones are lucky on a roll of 0.1 or less.
        if (isHasGetLuck == 0)
        {
            DBMgr.Instance.SavePublicInfo("WorldWindowLucky1", currentItemContext.id, 1.ToString());
            GouTongLucky();
        }
        else
        {
            var randomLucky = UnityEngine.Random.Range(0f, 1f);
            if (randomLucky <= 0.1f)
            {
                GouTongLucky();
            }
            else
            {
                GouTongNotLucky();
            }
        }
    }

    //幸运选择，时间减半
    void GouTongLucky()
    {
        rayCast.SetActive(true);
        // Turns the hour count into a target time: state 8 gives now plus 4 hours, stored as
        // ticks, which lifts the saved state above 100.
        var target = DateTime.Now.AddHours(currentItemContext.state / 2f).Ticks;
        DBMgr.Instance.SavePublicInfo("WorldWindowState", currentItemContext.id, target.ToString());
        WorldWindowModel.Instance.RandomWorldWindow();

        // The halving shake plays first, then the old text fades after 0.4 s and the countdown
        // appears; currentItemContext.state still holds hours until OnComplete rebuilds the
        // context, and the countdown text depends on that.
        var seq = NeedTimeTxtJianBanAnimation();
        //阶段1消失动画：NeedTimeTxt文本旧文本的消失动画
        seq.Append(NeedTimeAnimation1(0.40f));
        //阶段2出现动画：DaoJiShiTxt文本的出现动画
        seq.Append(DaoJiShiAnimation(true));
        //奖励取完之后刷新
        seq.OnComplete(() =>
        {
            // Rebuilds and reselects by id only after the tweens, since both animations read the
            // hour count from the old item.
            WorldWindowModel.Instance.GetContext();
            WorldWindowContext.SelectTask(currentItemContext.id.ToString());
            rayCast.SetActive(false);
        });
    }

    //非幸运取得
    void GouTongNotLucky()
    {
        rayCast.SetActive(true);
        // Full hour count: state 8 gives now plus 8 hours.
        var target = DateTime.Now.AddHours(currentItemContext.state).Ticks;
        DBMgr.Instance.SavePublicInfo("WorldWindowState", currentItemContext.id, target.ToString());
        WorldWindowModel.Instance.RandomWorldWindow();

        var seq = NeedTimeAnimation1();
        //阶段2出现动画：DaoJiShiTxt文本的出现动画
        seq.Append(DaoJiShiAnimation(false));
        //奖励取完之后刷新
        seq.OnComplete(() =>
        {
            WorldWindowModel.Instance.GetContext();
            WorldWindowContext.SelectTask(currentItemContext.id.ToString());
            rayCast.SetActive(false);
        });
        // Half-second delay before the fade starts.
        seq.SetDelay(0.5f);
    }

    //阶段1消失动画：NeedTimeTxt文本旧文本的消失动画
    private Sequence NeedTimeAnimation1(float delay = 0)
    {
        // Scales the text to 5x while fading alpha from 1 to 0 over 1/6 second, then restores
        // scale 1, turns the alpha control off and hides the text so it is ready for the next
        // show.
        var seq = DG.Tweening.DOTween.Sequence();
        var alphaControl = NeedTimeTxt.GetComponent<AlphaControl>();
        seq.SetDelay(delay);
        seq.Append(NeedTimeTxt.transform.DOScale(new Vector3(5, 5, 1), 0.25f*2f/3).SetEase(Ease.Linear)
            .OnStart(() =>
            {
                // Alpha is reset to 1 at start so the fade begins fully visible.
                alphaControl.alpha = 1;
                alphaControl.enabled = true;
            }));
        seq.Join(DOTween.To(() => alphaControl.alpha, (float x) => alphaControl.alpha = x, 0, 0.25f*2f/3).SetEase(Ease.Linear)
            .OnStart(() =>
            {
                alphaControl.enabled = true;
            }));
        seq.OnStepComplete(() =>
        {
            alphaControl.enabled = false;
            NeedTimeTxt.transform.localScale = Vector3.one;
            NeedTimeTxt.gameObject.SetActive(false);
        });
        return seq;
    }

    //阶段2出现动画：DaoJiShiTxt文本的出现动画
    private Sequence DaoJiShiAnimation(bool isJianBan)
    {
        var seq = DG.Tweening.DOTween.Sequence();
        var alphaControl = DaoJiShiTxt.GetComponent<AlphaControl>();
        // Fades in from 0 while sliding from x 68.7 to -14.1 over 1/6 s, then settles at 0 over
        // 1/10 s.
        seq.Append(DOTween.To(() => alphaControl.alpha, (float x) => alphaControl.alpha = x, 1, 0.25f*2f/3).SetEase(Ease.Linear)
            .OnStart(() =>
            {
                NeedTimeTxt.gameObject.SetActive(false);
                DaoJiShiTxt.gameObject.SetActive(true);
                alphaControl.alpha = 0;
                alphaControl.enabled = true;
                DaoJiShiTxt.rectTransform.anchoredPosition = new Vector2(68.7f, 0);
                if (isJianBan)
                {
                    // Seconds shown are hours times 3600, halved when lucky: 8 hours shows 14400
                    // seconds when lucky or 28800 otherwise, formatted by TimeTool.
                    DaoJiShiTxt.text = TimeTool.ToFormateTime((int)(currentItemContext.state / 2.0f * 60 * 60), ":");
                }
                else
                {
                    DaoJiShiTxt.text = TimeTool.ToFormateTime((int)(currentItemContext.state * 60 * 60), ":");
                }
            }));
        seq.Join(DaoJiShiTxt.rectTransform.DOAnchorPosX(-14.1f, 0.25f*2f/3).SetEase(Ease.Linear));
        seq.Append(DaoJiShiTxt.rectTransform.DOAnchorPosX(0, 0.15f*2f/3).SetEase(Ease.Linear));
        seq.OnComplete(() =>
        {
            alphaControl.enabled = false;
        });
        return seq;
    }

    //幸运减半时间的小板抖动动画
    private Sequence NeedTimeTxtJianBanAnimation()
    {
        // Activates the effect, waits 80/60 s, squashes the text to half size, rewrites the hours,
        // pops to 1.2 and back to 1, then hides the effect.
        GouTongPs.gameObject.SetActive(true);
        var seq = DG.Tweening.DOTween.Sequence();
        seq.SetDelay(1+20f/60);
        seq.Append(NeedTimeTxt.transform.DOScale(new Vector3(0.5f, 0.5f, 1f),2.5f/30).OnComplete(() =>
        {
            // Parses the number before 小时 and halves it as a float: "8小时" becomes "4小时" and "5小时"
            // becomes "2.5小时"; it needs the text written by RefreshData's hour branch.
            NeedTimeTxt.text = (int.Parse(NeedTimeTxt.text.Substring(0, NeedTimeTxt.text.IndexOf("小时"))) / 2f).ToString() + "小时";
        }));
        seq.Append(NeedTimeTxt.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 3.5f/30));
        seq.Append(NeedTimeTxt.transform.DOScale(new Vector3(1f, 1f, 1f), 2f/30).OnComplete(() =>
        {
            GouTongPs.gameObject.SetActive(false);
        }));
        return seq;
    }

}
