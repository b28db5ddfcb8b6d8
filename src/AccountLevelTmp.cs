/*
 * Shows the account level, and the progress toward the next level, from the experience stored
 * under "GameExpTmp". OnEnable draws the current values at once. AddExp saves the new total,
 * counts the level and percent labels up over 0.5 s, and plays the slider through each level
 * passed. When the slider finishes it hides the level-select mask, then shows the level-up reward
 * popup or pops the next queued screen.
 */
using DG.Tweening;
using SolbeTro;
using UnityEngine;
using UnityEngine.UI;

public class AccountLevelTmp : MonoBehaviour
{
    public Text lvl, precent;
    public Slider slider;
    /// <summary>
    /// Level and bar fraction captured in OnEnable; AddExp animates from these.
    /// </summary>
    private int orgLvl = 0;
    private float orgPrecent = 0;

    private void OnEnable()
    {

        var exp = Singleton<DBMgr>.Instance.GetGameInfo("GameExpTmp").ToInt();

        Singleton<AccountLevelModel>.Instance.GetLevelAndPrecent(exp, ref orgLvl, ref orgPrecent);

        lvl.text = orgLvl.ToString();
        slider.value = orgPrecent;

        // Truncates rather than rounds, so 0.876 shows as "87%".
        precent.text = (int)(orgPrecent * 100) + "%";
    }

    public void AddExp(int addExp)
    {
        var exp = Singleton<DBMgr>.Instance.GetGameInfo("GameExpTmp").ToInt();
        int lvl = 0;
        float precent = 0;
        UnityEngine.Debug.LogWarning(exp + addExp);
        Singleton<AccountLevelModel>.Instance.GetLevelAndPrecent(exp + addExp, ref lvl, ref precent);
        // The new total is saved before any animation runs.
        Singleton<DBMgr>.Instance.SaveGameInfo("GameExpTmp", (exp + addExp).ToString());

        float time = 0.5f;
        var tempLvl = orgLvl;

        DOTween.To(() => tempLvl, x => tempLvl = x, lvl, time).OnUpdate(() => { this.lvl.text = tempLvl.ToString(); });

        var tmpPrecent = orgPrecent;
        DOTween.To(() => tmpPrecent, x => tmpPrecent = x, precent, time).OnUpdate(() =>
        {
            this.precent.text = (int)(tmpPrecent * 100) + "%";
             });
        Sequence sequn = DOTween.Sequence();

        // Progress measured in levels, e.g. from level 2 at 0.5 to level 4 at 0.25 gives 4.25 -
        // 2.5 = 1.75.
        var expAll = lvl + precent - (orgLvl + orgPrecent);
        var isLvlUp = lvl != orgLvl;

        // Seconds per full bar, so every segment's time is in proportion to its share: 0.5 / 1.75
        // ≈ 0.286, giving 0.143 + 0.286 + 0.071 = 0.5 s in the example.
        var tmpTime = time / expAll;
        for (int i = orgLvl; i <= lvl; i++)
        {
            // The first level fills from its fraction to 1, middle levels fill fully, and the last
            // fills to the new fraction; each full bar resets to 0.
            if (i == orgLvl)
            {
                if (orgLvl == lvl) sequn.Append(DOTween.To(() => slider.value, x => slider.value = x, precent, time));
                else sequn.Append(DOTween.To(() => slider.value, x => slider.value = x, 1, (1 - orgPrecent) * tmpTime).OnComplete(() => slider.value = 0));
            }
            else if (i == lvl) sequn.Append(DOTween.To(() => slider.value, x => slider.value = x, precent, precent * tmpTime));
            else sequn.Append(DOTween.To(() => slider.value, x => slider.value = x, 1, 1 * tmpTime).OnComplete(() => slider.value = 0));
        }
        // isLvlUp picks the popup.
        sequn.OnComplete(() =>
        {
            MonoSingletonBase<UIControllerMono>.Instance.SelectLevelUIMono.mask.SetActive(false);

            if (isLvlUp)
                MonoSingletonBase<PopWinManager>.Instance.Show(
                    MonoSingletonBase<PopWinManager>.Instance.AccountLevelUpGoldenAward,
                    Singleton<AccountLevelUpGoldenAwardModel>.Instance.GetContext());

            else ShowSequenceMgr.Instance.Pop();
        });

    }
}
