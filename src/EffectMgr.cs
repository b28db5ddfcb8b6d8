/*
 * Plays a reward-box opening followed by an item reveal. ShowBoxEffect creates the box under the
 * parent and waits for its opening. It then calls ShowAwards, which lays the items out in a
 * centered row, reveals them one by one, triggers their Disappear animation and calls back.
 * CancelShowAwards stops the reveal and destroys the entries. It runs at the end of every reveal
 * and can also be called to cut one short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using SolbeTro;
using DG.Tweening;
using Debug = UnityEngine.Debug;

public class EffectMgr : MonoSingletonBase<EffectMgr>
{
    public override void Init()
    {
    }

    public void ShowBoxEffect(Sprite boxSprite, Transform parent,
       List<int> itmeIds, List<int> ItemCounts, Action OnFinish)
    {
        StartCoroutine(ShowBoxEffectIE(boxSprite, parent, itmeIds, ItemCounts, OnFinish));
    }
 
 
    BoxEffect boxEffect;
    IEnumerator ShowBoxEffectIE(Sprite boxSprite, Transform parent, List<int> itmeIds, List<int> ItemCounts, Action OnFinish)
    {
        GameObject prefab1 = Resources.Load("Prefabs/Animations/BoxEffect") as GameObject;
        BoxEffect box = boxEffect = Instantiate(prefab1).GetComponent<BoxEffect>();
        boxEffect.transform.SetParent(parent, false);
        boxEffect.target.sprite = boxSprite;
        boxEffect.target.SetNativeSize();
        //播放宝箱动画开启
        Debug.LogWarning("Enter showEffect");
        // The box is destroyed only in the callback, after the awards have finished.
        yield return new WaitForSeconds(2.1833334f);
        //消失显示动画
        ShowAwards(itmeIds, ItemCounts, parent, () =>
        {
            Destroy(box.gameObject);
            if(OnFinish!=null)
                OnFinish();
        },0.25f,false);
    }

    IEnumerator showAwardsIE;
    string ShowAwardsDoTweenId = "ShowAwardsDoTweenId";
    public void ShowAwards(List<int> itmeIds, List<int> ItemCounts,
        Transform parent, Action OnFinish,float delay = 0.5f, bool needDelay = true)
    {
        showAwardsIE =ShowAwardsIE(itmeIds, ItemCounts, parent, OnFinish, delay, needDelay);
        StartCoroutine(showAwardsIE);
    }

    List<BoxEffect2> boxEffect2List = new List<BoxEffect2>();

    IEnumerator ShowAwardsIE(List<int> itmeIds, List<int> ItemCounts, 
        Transform parent,Action OnFinish, float delay, bool needDelay)
    {
        if (needDelay)
        {
            yield return new WaitForSeconds(0.4f);
        }
         
        float eachWidth = 180;//物体长度
        int length = itmeIds.Count;
        float startPosX;
        if (length % 2 == 0)//偶数
        {
            // The row is centered on zero. With 4 items the start is -(2-1)*180-90 = -270, giving
            // -270, -90, 90, 270; with 3 items it is -180, giving -180, 0, 180.
            startPosX = -(length / 2 - 1) * eachWidth - eachWidth / 2f;
        }
        else
        {
            startPosX = -(length / 2) * eachWidth;
        }
        var Item = DBMgr.Instance.GetConfigDic("Item");
        GameObject prefab2 = Resources.Load("Prefabs/Animations/BoxEffect02") as GameObject;
        // Holds only the current run's entries, which CancelShowAwards destroys.
        boxEffect2List = new List<BoxEffect2>();
        List<BoxEffect2> runList = boxEffect2List;
        for (int i = 0; i < itmeIds.Count; i++)
        {
            int itemId = itmeIds[i];
            string name = Item[itemId]["Name"];
            // ItemCounts needs at least as many entries as itmeIds; a count of 5 gives the item
            // name followed by x5.
            string desc = name + "x" + ItemCounts[i];
            string icon = Item[itemId]["Icon"];
            BoxEffect2 boxEffect2 = Instantiate(prefab2).GetComponent<BoxEffect2>();
            boxEffect2.transform.SetParent(parent, false);
            boxEffect2.transform.localPosition = new Vector3(startPosX + i * eachWidth, 0, 0);
            boxEffect2.target.sprite = SolbeTro.ImageLoad.Instance.NewSprite(icon);
            boxEffect2.Desc.text = desc;
            boxEffect2.transform.gameObject.SetActive(false);
            runList.Add(boxEffect2);
        }
 
        Sequence sq = DOTween.Sequence();
        sq.SetId(ShowAwardsDoTweenId);
        for (int i = 0; i < runList.Count; i++)
        {
            runList[i].gameObject.SetActive(true);
            // Entries appear left to right, about every 0.167 seconds.
            yield return new WaitForSeconds(0.3f/ 1.8F);
        }
        yield return new WaitForSeconds(0.5f); ;
        //其他奖励播放消失动画

        foreach (var boxEffect2 in runList)
        {
            boxEffect2.GetComponent<Animator>().SetTrigger("Disappear");//消失
        }
        yield return new WaitForSeconds(0.25f);//消失动画播放时间
        //其他奖励动画消失
        if(OnFinish!=null)
        OnFinish();
        // This runs after OnFinish, so the entries are destroyed only once the caller's callback
        // has returned.
        if (runList == boxEffect2List)
            CancelShowAwards();
        else
            foreach (var item in runList)
                Destroy(item.gameObject);
    }
    public void CancelShowAwards()
    {
        if (showAwardsIE != null)
        {
            StopCoroutine(showAwardsIE);
        }

        DOTween.Kill(ShowAwardsDoTweenId);
        if (boxEffect2List != null && boxEffect2List.Count > 0)
        {
            foreach (var item in boxEffect2List)
            {
                Destroy(item.gameObject);
            }
            boxEffect2List.Clear();
        }
    }
}
