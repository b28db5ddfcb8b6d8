/*
 * Shows the endless-mode result screen. Show(true) has ResultInfo.LoadInfoForEndless fill
 * listPlusEndless, whose rows 0 to 4 are score, distance, gold, experience and trophies, each a
 * pair of value and bonus fraction. setInfo writes those values into the texts, and then
 * ResultEndlessAnimation reveals the item row, tweens the numbers and scales in the ranking label.
 * The coroutine ends with AddExp, which turns the saved experience into a level, saves it and
 * opens a gift when the level changed. The panel's button loads the BuyPlayUI scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using CustomET;
using DG.Tweening;

namespace SolbeTro
{
    public class EndlessInfo
    {
    }

    public class PanelEndlessControl : MonoBehaviour
    {

        /// <summary>
        /// Assigned in Awake; the most recently awakened panel wins.
        /// </summary>
        public static PanelEndlessControl Instance;

        //无尽统计的信息
        private ResultInfo info = new ResultInfo();
        private GameObject nodeScore;   //分数节点
        private GameObject nodeMetre;   //飞行距离节点
        private Text textScore;         //无尽分数
        private Text textScorePercent;  //赢取
        private Text textMetre;         //飞行距离
        private Text textMetrePercent;  //赢取
        /// <summary>
        /// Its children after the first are item groups; each group's children after the first are
        /// hidden and then revealed by the animation.
        /// </summary>
        private GameObject layoutItem;  //节点下面物品的左右
        private Text textGold;          //金币
        private Text textExp;           //经验
        private Text textTrophy;        //奖杯
        private Text textGoldPercent;          //extra:金币
        private Text textExpPercent;           //extra:经验
        private Text textTrophyPercent;        //extra:奖杯
        /// <summary>
        /// Starts at scale zero (set in Awake) and grows to full size near the end of the
        /// animation.
        /// </summary>
        private Text imgTranscend;      //超越所有人
        private Text textRankingPercent;      //排名百分比
        private int rankingPercent = 0;//排名百分比
        private Button button;          //返回【跳转到buyui】

        /// <summary>
        /// All widgets are found by fixed paths under "Panel"; the return button uses onDown, so it
        /// fires when pressed rather than on release.
        /// </summary>
        private void Awake()
        {
            Instance = this;

            GameObject panel = transform.Find("Panel").gameObject;
            nodeScore = panel.transform.Find("NodeScore").gameObject;
            nodeMetre = panel.transform.Find("NodeMetre").gameObject;
            textScore = nodeScore.transform.Find("TextScore").GetComponent<Text>();
            textScorePercent = nodeScore.transform.Find("TextScorePercent").GetComponent<Text>();
            textMetre = nodeMetre.transform.Find("TextMetre").GetComponent<Text>();
            textMetrePercent = nodeMetre.transform.Find("TextMetrePercent").GetComponent<Text>();
            imgTranscend = panel.transform.Find("TextChaoYue").GetComponent<Text>();
            textRankingPercent = imgTranscend.transform.Find("TextTranscend").GetComponent<Text>();
            layoutItem = panel.transform.Find("LayoutItem").gameObject;
            textGold = layoutItem.transform.Find("ItemGold/Text").GetComponent<Text>();
            textExp = layoutItem.transform.Find("ItemExp/Text").GetComponent<Text>();
            textTrophy = layoutItem.transform.Find("ItemTrophy/Text").GetComponent<Text>();
            textGoldPercent = layoutItem.transform.Find("ItemGold/TextPercent").GetComponent<Text>();
            textExpPercent = layoutItem.transform.Find("ItemExp/TextPercent").GetComponent<Text>();
            textTrophyPercent = layoutItem.transform.Find("ItemTrophy/TextPercent").GetComponent<Text>();
            imgTranscend.transform.localScale = new Vector2(0, 0);
            button = panel.transform.Find("Button").GetComponent<Button>();
            EventTriggerListener.Get(button.gameObject).onDown += TouchButton;

        }

        /// <summary>
        /// Reloads the endless results on each call; column 0 is the value and column 1 a bonus
        /// fraction shown times 100, so 0.25 appears as "25%".
        /// </summary>
        public void setInfo()
        {
            info.LoadInfoForEndless();
            textScore.text = info.listPlusEndless[0][0].ToString();
            textMetre.text = info.listPlusEndless[1][0].ToString();
            textGold.text = info.listPlusEndless[2][0].ToString();
            textExp.text = info.listPlusEndless[3][0].ToString();
            textTrophy.text = info.listPlusEndless[4][0].ToString();
            textScorePercent.text = (info.listPlusEndless[0][1] * 100).ToString() + "%";
            textMetrePercent.text = (info.listPlusEndless[1][1] * 100).ToString() + "%";
            textGoldPercent.text = (info.listPlusEndless[2][1] * 100).ToString() + "%";
            textExpPercent.text = (info.listPlusEndless[3][1] * 100).ToString() + "%";
            textTrophyPercent.text = (info.listPlusEndless[4][1] * 100).ToString() + "%";
            // The ranking uses the same fraction-to-percent form as the bonus texts.
            textRankingPercent.text = (info.rankingPercent * 100).ToString() + "%";
        }

        private void Start()
        {
        }

        /// <summary>
        /// 显示无尽面板
        /// </summary>
        /// <param name="isShow"></param>
        public void Show(bool isShow)
        {
            transform.gameObject.SetActive(isShow);

            if (isShow)
            {
                setInfo();
                StartCoroutine(ResultEndlessAnimation());
            }
            else
            {
                StopCoroutine("ResultEndlessAnimation");
            }
        }

        /// <summary>
        /// Loads the BuyPlayUI scene through LoadSceneManager with the UI-scene loading type.
        /// </summary>
        private void TouchButton(GameObject go)
        {
            if (go == button.gameObject)
            {
                LoadSceneManager.LoadScene(LoadingType.type_UIScene, "BuyPlayUI");//跳转场景
            }
        }


        //面板出现前动画
        IEnumerator ResultEndlessAnimation()
        {
            nodeScore.SetActive(true);
            nodeMetre.SetActive(true);
            layoutItem.SetActive(false);
            yield return new WaitForSeconds(1);
            layoutItem.SetActive(true);
            // Index 0 is skipped at both levels, so the first item group and the first child of
            // every group stay visible throughout.
            for (int i = 0; i < layoutItem.transform.childCount; i++)
            {
                if (i > 0)
                {
                    GameObject goItem = layoutItem.transform.GetChild(i).gameObject;
                    for (int j = 0; j < goItem.transform.childCount; j++)
                    {
                        if (j > 0)
                        {
                            GameObject go = goItem.transform.GetChild(j).gameObject;
                            go.SetActive(false);
                        }
                    }
                }
            }
            yield return new WaitForSeconds(.5f);
            for (int i = 0; i < layoutItem.transform.childCount; i++)
            {
                if (i > 0)
                {
                    GameObject goItem = layoutItem.transform.GetChild(i).gameObject;
                    for (int j = 0; j < goItem.transform.childCount; j++)
                    {
                        if (j > 0)
                        {
                            GameObject go = goItem.transform.GetChild(j).gameObject;
                            go.SetActive(true);
                        }
                    }
                }
            }
            // Score and distance count down from their results to 0, while experience and trophies
            // count up from 0; each update truncates, so 12.7 is shown as 12.
            float numScore = info.listPlusEndless[0][0];
            Tween t1 = DOTween.To(() => numScore, x => numScore = x, 0, 2).OnUpdate(() =>
            {
                UpdateScore((int)numScore);
            });
            float numMetre = info.listPlusEndless[1][0];
            Tween t2 = DOTween.To(() => numMetre, x => numMetre = x, 0, 2).OnUpdate(() =>
            {
                UpdateMetre((int)numMetre);
            });
            // Gold is not tweened and keeps the text setInfo gave it.
            float numExp = 0;
            Tween t3 = DOTween.To(() => numExp, x => numExp = x, info.listPlusEndless[3][0], 2).OnUpdate(() =>
            {
                UpdateExp((int)numExp);
            });
            float numTrophy = 0;
            Tween t4 = DOTween.To(() => numTrophy, x => numTrophy = x, info.listPlusEndless[4][0], 2).OnUpdate(() =>
            {
                UpdateTrophy((int)numTrophy);
            });
            // This wait matches the 2-second tween duration, so the counters have finished before
            // the ranking label appears.
            yield return new WaitForSeconds(2);
            AudioManger.Instance.PlaySound(AudioManger.SoundName.UI_PassLast);

            imgTranscend.gameObject.SetActive(true);
            Tween t5 = imgTranscend.transform.DOScale(new Vector3(1, 1, 1), 1);
            nodeScore.SetActive(false);
            nodeMetre.SetActive(false);

            #region 运动员经验增加

            // 等级动画
            AddExp();

            #endregion

        }

        /// <summary>
        /// 增加经验
        /// </summary>
        private void AddExp()
        {
            // 原等级
            int levelLast = Singleton<DBMgr>.Instance.GetGameInfo("GameCurSelectLevel").ToInt();
            // 新经验（结算时 ResultInfo.LoadInfoForEndless 已加上本局经验）
            int newExp = Singleton<DBMgr>.Instance.GetGameInfo("GameExp").ToInt();
            // 球员等级
            int playerLevel = Singleton<DBMgr>.Instance.GetGameInfo("GameLevel").ToInt();

            // Filled by reference from GetLevelAndPrecent; only the level is saved, and the
            // percent is not used afterwards.
            int resultLevel = 0;
            float resultPercent = 0.0f;

            Singleton<AccountLevelModel>.Instance.GetLevelAndPrecent(newExp, ref resultLevel, ref resultPercent);
            // The old level was read into playerLevel before this overwrite, so the comparison
            // below sees the level from before this run.
            Singleton<DBMgr>.Instance.SaveGameInfo("GameLevel", resultLevel.ToString());

            // 新老等级不一致，跳礼包
            if (playerLevel != resultLevel)
            {
                // A changed level opens gift 5 and logs an upgrade event with the new level.
                GameUIControl.Instance.ShowGift(5);
                InfoCollectEvent.PlayerUpgradeEvent(resultLevel);
            }
        }

        /// <summary>
        /// These setters are called on every tween update, so each text follows its counter frame
        /// by frame.
        /// </summary>
        private void UpdateScore(int num)
        {
            textScore.text = num.ToString();
        }
        private void UpdateMetre(int num)
        {
            textMetre.text = num.ToString();
        }
        private void UpdateExp(int num)
        {
            textExp.text = num.ToString();
        }

        private void UpdateTrophy(int num)
        {
            textTrophy.text = num.ToString();
        }
    }
}
