/*
 * The reward panel shown after the win panel (GameUI/RewardPanel). Show(true) loads the level's
 * rewards (PanelRewardModel, ResultReward config) and grants what this win earns: the
 * first-pass reward when the level was passed for the first time, and the gold-crown reward (or
 * else the plain one) for the result. It shows these and, beside them, the other rewards the level
 * holds. The grand-slam pack may then be offered (PayControl.ShowGiftPack_Type8 sets CanBuyAll and
 * the texts of the receive button and the tip): receiving then buys the pack, whose awards are
 * added on success. Otherwise receiving, like the back button, returns to the level select.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class PanelRewardControl : MonoBehaviour
    {
        [HideInInspector]
        public bool CanBuyAll;
        [HideInInspector]
        public Text textReceive;
        [HideInInspector]
        public Text textTips;

        /// <summary>
        /// The grand-slam pack that PayControl.SetDaManGuan prices.
        /// </summary>
        private int giftPackId = 10;
        private Transform layoutReward;
        private Transform layoutOther;
        private Button buttonReceive;
        private Button buttonBack;

        void Awake()
        {
            Transform panel = transform.Find("Panel");
            layoutReward = panel.Find("LayoutReward");
            layoutOther = panel.Find("LayoutOther");
            buttonReceive = panel.Find("ButtonReceive").GetComponent<Button>();
            buttonBack = panel.Find("ButtonBack").GetComponent<Button>();
            textReceive = buttonReceive.transform.Find("Text").GetComponent<Text>();
            textTips = panel.Find("TextTips").GetComponent<Text>();
            EventTriggerListener.Get(buttonReceive.gameObject).onClick += TouchReceive;
            EventTriggerListener.Get(buttonBack.gameObject).onClick += TouchBack;
        }

        public void Show(bool isShow)
        {
            transform.gameObject.SetActive(isShow);
            if (isShow)
            {
                setInfo();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.UI_GetReward);
            }
        }

        private void setInfo()
        {
            CanBuyAll = false;
            textTips.text = string.Empty;

            PanelRewardModel model = Singleton<PanelRewardModel>.Instance;
            model.Init();
            model.LoadConfig(GlobalVarMgr.CurLevel);
            model.RandomRewardOthers();

            List<List<int>> rewards = new List<List<int>>();
            List<List<string>> rewardShows = new List<List<string>>();
            if (PanelResultWinControl.Instance.isFirstPass)
            {
                rewards.AddRange(model.listFirst);
                rewardShows.AddRange(model.listRewardFirst);
            }
            if (PanelResultWinControl.Instance.levelType >= 3)
            {
                rewards.AddRange(model.listThree);
                rewardShows.AddRange(model.listRewardThree);
            }
            else
            {
                rewards.AddRange(model.listOne);
                rewardShows.AddRange(model.listRewardOne);
            }
            for (int i = 0; i < rewards.Count; i++)
            {
                ItemUtil.Add(rewards[i][0], rewards[i][1]);
            }

            ShowItems(layoutReward, rewardShows);
            List<List<string>> otherShows = new List<List<string>>();
            for (int i = 0; i < model.listOthers.Count; i++)
            {
                otherShows.AddRange(model.listOthers[i]);
            }
            ShowItems(layoutOther, otherShows);

            Singleton<PayControl>.Instance.ShowGiftPack_Type8();
        }

        /// <summary>
        /// Each entry is an icon name and its text, shown in the layout's children Item1, Item2...
        /// </summary>
        private void ShowItems(Transform layout, List<List<string>> shows)
        {
            for (int i = 0; i < shows.Count; i++)
            {
                Transform item = layout.Find("Item" + (i + 1));
                item.gameObject.SetActive(true);
                item.Find("Icon").GetComponent<Image>().sprite = ImageLoad.Instance.NewSprite(shows[i][0]);
                item.Find("Text").GetComponent<Text>().text = shows[i][1];
            }
        }

        private void TouchReceive(GameObject go)
        {
            if (go != buttonReceive.gameObject)
            {
                return;
            }
            if (CanBuyAll)
            {
                PayBuildPayManage.Instance.Pay(giftPackId, PayCallBack);
            }
            else
            {
                Back();
            }
        }

        private void TouchBack(GameObject go)
        {
            if (go == buttonBack.gameObject)
            {
                Back();
            }
        }

        public void PayCallBack(string result)
        {
            if (result != "Success")
            {
                InfoCollectEvent.PayEvent(giftPackId, GiftInfo.Popup.Auto, result == "Cancel" ? GiftInfo.Buy.Cancel : GiftInfo.Buy.Fail);
                return;
            }
            InfoCollectEvent.PayEvent(giftPackId, GiftInfo.Popup.Auto, GiftInfo.Buy.Success);
            Singleton<DBMgr>.Instance.SavePublicInfo("DaManGuanNotFreeBuyed", GlobalVarMgr.CurLevel, "True");
            Singleton<GiftPackModel>.Instance.GetContext(giftPackId).AddAwards();
            Back();
        }

        private void Back()
        {
            GlobalVarMgr.IsWinBack = true;
            LoadSceneManager.LoadScene(LoadingType.type_UIScene, "SelectLevelUI");
        }
    }
}
