/*
 * The win panel of a level (GameUI/ResultWinPanel). Show(true) settles the run through
 * ResultInfo.LoadInfoForWin against the level's NPC leaderboard and shows the score with its five
 * parts (pickups, kills, mission, dress, partner), the gold won and the leaderboard with the
 * player's best in its place. It adds the part's collectables picked up in the run to the bag, as
 * the lose panel does, and records the level's result, which opens the next level: a
 * gold crown (3) when the level's mission was finished, else a plain pass (1); a better result
 * than the one saved replaces it. The button goes on to the reward panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class PanelResultWinControl : MonoBehaviour
    {
        public static PanelResultWinControl Instance;

        /// <summary>
        /// Whether this win passed the level for the first time.
        /// </summary>
        [HideInInspector]
        public bool isFirstPass;
        /// <summary>
        /// The result of this win: 3 with the mission finished, else 1.
        /// </summary>
        [HideInInspector]
        public int levelType;

        private ResultInfo info = new ResultInfo();
        private Text textScore;
        private Text textGold;
        private Transform layoutPlus;
        private Transform layoutStar;
        private Transform layoutPlayer;
        private Button button;

        void Awake()
        {
            Instance = this;
            Transform panel = transform.Find("Panel");
            textScore = panel.Find("TextScore").GetComponent<Text>();
            textGold = panel.Find("TextGold").GetComponent<Text>();
            layoutPlus = panel.Find("LayoutPlus");
            layoutStar = panel.Find("LayoutStar");
            layoutPlayer = panel.Find("LayoutPlayer");
            button = panel.Find("Button").GetComponent<Button>();
            EventTriggerListener.Get(button.gameObject).onClick += TouchButton;
        }

        public void Show(bool isShow)
        {
            transform.gameObject.SetActive(isShow);
            if (isShow)
            {
                setInfo();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.UI_PassLast);
            }
        }

        private void setInfo()
        {
            Singleton<PanelResultWinModel>.Instance.Init();
            info.LoadInfoForWin();
            GameUIControl.Instance.info.SetCollectToQSL();

            isFirstPass = !Singleton<SelectLevelModel>.Instance.IsPassLevel(GlobalVarMgr.CurLevel);
            levelType = GameUIControl.Instance.info.isFinishMission ? 3 : 1;
            Singleton<SelectLevelModel>.Instance.UpdateLevelScore(levelType);

            textScore.text = info.score.ToString();
            textGold.text = info.gold.ToString();
            for (int i = 0; i < info.listPlusWin.Count; i++)
            {
                layoutPlus.Find("Item" + (i + 1) + "/Text").GetComponent<Text>().text = info.listPlusWin[i].ToString();
            }
            for (int i = 1; i <= 3; i++)
            {
                layoutStar.Find("Star" + i).gameObject.SetActive(i <= levelType);
            }
            for (int i = 0; i < info.listPlayer.Count; i++)
            {
                ResultWinPlayerInfo player = info.listPlayer[i];
                Transform item = layoutPlayer.Find("Item" + (i + 1));
                item.Find("TextRanking").GetComponent<Text>().text = (i + 1).ToString();
                item.Find("TextName").GetComponent<Text>().text = player.name;
                item.Find("TextScore").GetComponent<Text>().text = player.score.ToString();
                item.Find("Icon").GetComponent<Image>().sprite = ImageLoad.Instance.NewSprite(player.icon);
            }
        }

        private void TouchButton(GameObject go)
        {
            if (go == button.gameObject)
            {
                Show(false);
                GameUIControl.Instance.showRewardPanel(true);
            }
        }
    }
}
