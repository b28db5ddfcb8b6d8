/*
 * Handles the claim button on one achievement row. A click saves the achievement as claimed, shows
 * its two rewards and adds them to the inventory. It then plays a slide-out effect, after which
 * the achievement list is rebuilt.
 */
using System.Collections.Generic;
using CustomET;
using DG.Tweening;
using SolbeTro;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;

namespace SolbeTro
{
public class AchievementItemMono:MonoBehaviour
{
    public ContextHolder contextHolder;
    public AchievementItemContext itemContext;
    public ParticleSystem ps;

    public void ClickGetBtn()
    {
        // Reads the bound context at click time, so the row claims whatever achievement it
        // currently displays.
        itemContext = contextHolder.Context as AchievementItemContext;
        // The claimed state is saved before the rewards are granted.
        Singleton<DBMgr>.Instance.SavePublicInfo("AchievementCurState" , itemContext.id , ((int)AchievementState.FinishAndGeted).ToString());
        StartCoroutine(StartEffectIE());
        Dictionary<int, Dictionary<string, string>> itemConfig = Singleton<ConfigData>.Instance.ItemConfig;
        List<int> awardIds = new List<int>();
        List<int> awardCounts = new List<int>();
        awardIds.Add(itemContext.award1.id.ToInt());
        awardIds.Add(itemContext.award2.id.ToInt());
        awardCounts.Add(itemContext.award1.count);
        awardCounts.Add(itemContext.award2.count);
        MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.Show(awardIds, awardCounts);
        for (int i = 0; i < awardIds.Count; i++)
        {
            ItemUtil.Add(awardIds[i].ToString(), awardCounts[i]);
        }
    }

    IEnumerator<WaitForSeconds> StartEffectIE()
    {
        // After 0.5 s, shows the particles and slides the row to x 900 over 0.3 s. On completion
        // it hides the particles, rebuilds the list and moves the row back to x 0 so it can show
        // its next entry.
        yield return new WaitForSeconds(0.5f);
        ps.gameObject.SetActive(true);
        transform.DOLocalMoveX(900, 0.3f).SetEase(Ease.Linear).OnComplete(()=>
        {
            ps.gameObject.SetActive(false);
            Singleton<AchievementModel>.Instance.GetContext();
            transform.localPosition = new Vector3(0,transform.localPosition.y,transform.localPosition.z);
        } );
    }
}
}
