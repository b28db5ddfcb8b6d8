/*
 * Runs the death and revive screen. Awake caches the widgets and wires the revive, upgrade and
 * close buttons. Show(true) decides whether a revive is free or paid, labels and sizes the revive
 * button to match, and starts a roughly four-second countdown, after which the close button
 * appears. A revive tap goes to PayControl.Type7_Reborn; PayCallBack logs the purchase outcome and
 * calls Reborn on success, which hides the panel, refills health and resumes play. Closing opens
 * the result screen chosen by GameUIControl unless a role skill intercepts, and the free-revive
 * count and first-revive flag are saved through DBMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using CustomET;
namespace SolbeTro
{
    public class PanelDeathControl : MonoBehaviour
    {

        private Image imgCountDown;
        private Text textCountTime;     //倒计时时间
        private Button buttonDClose;    //关闭按钮
        private Button buttonUpgrade;   //升级按钮
        private Button buttonReborn;    //复活按钮
        private Text textReborn;        //复活按钮上的文本
        private Text textReborn2;        //复活按钮上的文本
        private Image costIcon;         //复活花费

        /// <summary>
        /// Set in Show(true) by the same test IsPay uses, so it equals !IsPay() at that moment; it
        /// decides whether a tap uses up one free revive.
        /// </summary>
        private bool isFreeReborn;       //第一次先免费复活  
        /// <summary>
        /// Reloaded from the saved "FreeRebornCount" on every Show(true), and incremented and saved
        /// after each free revive tap.
        /// </summary>
        private int freeRebornCount;     //免费复活次数
        /// <summary>
        /// Read from the saved "IsFirstFreeReborn" on every Show call; cleared and saved after the
        /// first revive tap.
        /// </summary>
        private bool isFirstFreeReborn;  //是否是第一次免费复活

        /// <summary>
        /// Reset to 3 in Show and stepped 3, 2, 1, 0 by DeathCountDown.
        /// </summary>
        private int countTime = 3;      //倒计时显示时间
        // 组件复用
        private Vector2 orgBuyButtonSize = new Vector2(222f, 87f);
        //数据监测 娱乐礼包ID
        private int giftPackId = 9;

        /// <summary>
        /// The close button starts hidden and only appears once DeathCountDown finishes; handlers
        /// are registered once here, not on each Show.
        /// </summary>
        private void Awake()
        {
            imgCountDown = transform.Find("BGPanel/BGCountDown/Image").GetComponent<Image>();
            textCountTime = transform.Find("BGPanel/BGCountDown/TextCount").GetComponent<Text>();
            buttonDClose = transform.Find("BGPanel/ButtonClose").GetComponent<Button>();
            buttonDClose.gameObject.SetActive(false);
            buttonUpgrade = transform.Find("BGPanel/ButtonUpgrade").GetComponent<Button>();
            buttonReborn = transform.Find("BGPanel/ButtonReborn").GetComponent<Button>();
            textReborn = buttonReborn.transform.Find("Text").GetComponent<Text>();
            textReborn2 = buttonReborn.transform.Find("Text2").GetComponent<Text>();
            costIcon = buttonReborn.transform.Find("CostIcon").GetComponent<Image>();

            EventTriggerListener.Get(buttonUpgrade.gameObject).onClick += TouchUpgrade;
            EventTriggerListener.Get(buttonReborn.gameObject).onClick += TouchRebornButton;
            EventTriggerListener.Get(buttonDClose.gameObject).onClick += CloseDeathPanel;
        }

        public void Show(bool isShow)
        {
            transform.gameObject.SetActive(isShow);

            // The role preview is toggled and the lose-animation model is loaded on both show and
            // hide.
            To2DManager1.Instance.SetActive(isShow);
            To2DManager1.Instance.LoadRoleModel(Singleton<RoleModel>.Instance.CurRoleId, new Vector3(0f, 0.16f, 0f), new Vector3(1f, 1f, 1f), new Vector3(0f, 155.6f, 0f)
                                               , To2DManager1.AnimationType.Lose);

            isFirstFreeReborn = Singleton<DBMgr>.Instance.GetGameInfo("IsFirstFreeReborn").ToBool();
            if (isShow)
            {
                buttonReborn.interactable = true;

                // At role level 30 or above the upgrade button is hidden, and the revive button is
                // moved to x = 0 to sit alone in the centre with its tip text centred.
                if (Singleton<RoleModel>.Instance.GetCurRoleInfo().Level >= 30)
                {
                    buttonUpgrade.gameObject.SetActive(false);
                    buttonReborn.transform.localPosition = new Vector3(0f, buttonReborn.transform.localPosition.y, buttonReborn.transform.localPosition.z);
                    textReborn2.alignment = TextAnchor.MiddleCenter;
                }
                freeRebornCount = Singleton<DBMgr>.Instance.GetGameInfo("FreeRebornCount").ToInt();
                // Common levels 1 and 2 give a revive that is neither free nor paid: isFreeReborn
                // is false and IsPay also returns false, so no free revive is used up. Beyond
                // that, with a configured free number of 2 and a saved count of 1, the revive is
                // free; at a count of 2 it is paid.
                if (GlobalVarMgr.CurFightType == FightType.common && GlobalVarMgr.CurLevel <= 2)
                {
                    isFreeReborn = false;
                }
                else if (freeRebornCount < Singleton<PayControl>.Instance.GetType7_FreeReviveNum())
                {
                    isFreeReborn = true;
                }
                else
                {
                    isFreeReborn = false;
                }

                // Both the button label and the tip text come from PayControl for the current pay
                // state.
                textReborn.text = Singleton<PayControl>.Instance.GetType7_ReviveButtonShow(IsPay());
                textReborn2.text = Singleton<PayControl>.Instance.GetType7_ReviveTip(IsPay());

                // Paid branch: the cost icon is hidden when the payment is real money and shown
                // for other currencies, and the button's click area takes its width and height
                // from the pay config.
                if (IsPay())
                {
                    buttonDClose.gameObject.SetActive(true);
                    if (Singleton<PayControl>.Instance.Type7_isMoneyPay())
                    {
                        costIcon.gameObject.SetActive(false);
                        textReborn.transform.localPosition = new Vector2(0f, textReborn.transform.localPosition.y);
                    }
                    else
                    {
                        costIcon.gameObject.SetActive(true);
                    }

                    buttonReborn.GetComponent<RectTransform>().sizeDelta = new Vector2(Singleton<PayControlJsonData>.Instance.GetInt("buttonClickAreaLength"), 
                                                                                       Singleton<PayControlJsonData>.Instance.GetInt("buttonClickAreaWidth"));
                }
                else
                {
                    // Free branch: no cost icon, label moved to x = 0, and the button restored to
                    // its 222×87 default.
                    buttonDClose.gameObject.SetActive(false);
                    costIcon.gameObject.SetActive(false);
                    textReborn.transform.localPosition = new Vector2(0f, textReborn.transform.localPosition.y);
                    buttonReborn.GetComponent<RectTransform>().sizeDelta = orgBuyButtonSize;
                }

                //处理关闭按钮
                buttonDClose.GetComponent<Image>().sprite = ImageLoad.Instance.NewSprite(GiftPackMono.closeBtnImgPaths[Singleton<PayControlJsonData>.Instance.GetInt("closeButtrnFuzziness") - 1]);
                // The close sprite set just above is chosen by the 1-based config value
                // "closeButtrnFuzziness" (1 selects path index 0); this resizes the button to that
                // sprite.
                buttonDClose.GetComponent<Image>().SetNativeSize();

                // The ring tweens to half fill over 1.5 s; the close button is hidden again here
                // whatever the pay branch did, so the player always waits out the countdown before
                // closing.
                countTime = 3;
                imgCountDown.DOFillAmount(0.5f, 1.5f);
                imgCountDown.gameObject.SetActive(true);
                transform.Find("BGPanel/BGCountDown").gameObject.SetActive(true);
                buttonDClose.gameObject.SetActive(false);
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Die);
                // Started by name so that the StopCoroutine call with the same string in the hide
                // branch stops it.
                StartCoroutine("DeathCountDown");
            }
            else
            {
                StopCoroutine("DeathCountDown");
            }
        }

        /// <summary>
        /// 花钱？
        /// </summary>
        /// <returns>花钱</returns>
        bool IsPay()
        {
            if (GlobalVarMgr.CurFightType == FightType.common && GlobalVarMgr.CurLevel <= 2)
            {
                return false;
            }
            else if (freeRebornCount < Singleton<PayControl>.Instance.GetType7_FreeReviveNum())
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        //倒计时
        IEnumerator DeathCountDown()
        {
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_CountDown);
            countTime = 3;
            textCountTime.text = countTime.ToString();

            yield return new WaitForSeconds(1f);
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_CountDown);
            countTime = 2;
            textCountTime.text = countTime.ToString();

            yield return new WaitForSeconds(1f);
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_CountDown);
            countTime = 1;
            textCountTime.text = countTime.ToString();

            yield return new WaitForSeconds(1f);
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_CountDown);
            countTime = 0;
            textCountTime.text = countTime.ToString();

            yield return new WaitForSeconds(1f);
            buttonDClose.gameObject.SetActive(true);
            transform.Find("BGPanel/BGCountDown").gameObject.SetActive(false);
            imgCountDown.gameObject.SetActive(false);
        }

        private void TouchUpgrade(GameObject go)
        {
            if (go == buttonUpgrade.gameObject)
            {

            }
        }
        /// <summary>
        /// The button is disabled until PayCallBack re-enables it, blocking repeat taps while the
        /// revive is in progress.
        /// </summary>
        private void TouchRebornButton(GameObject go)
        {
            if (go == buttonReborn.gameObject)
            {
                buttonReborn.interactable = false;
                // IsPay() is evaluated here before the free count below is incremented, so
                // PayControl sees the pay state as it was when the tap happened.
                Singleton<PayControl>.Instance.Type7_Reborn(IsPay());

                if (isFreeReborn)
                {
                    freeRebornCount++;
                    Singleton<DBMgr>.Instance.SaveGameInfo("FreeRebornCount", freeRebornCount.ToString());
                }

                // Only the very first revive tap reaches this; it hides the guide overlay and
                // saves the cleared flag so it doesn't run again.
                if (isFirstFreeReborn)
                {
                    isFirstFreeReborn = false;
                    ShowGuideReborn(false);
                    Singleton<DBMgr>.Instance.SaveGameInfo("IsFirstFreeReborn", isFirstFreeReborn.ToString());
                }
            }
        }

        /// <summary>
        /// The button is re-enabled for every result; only the exact string "Success" revives,
        /// "Cancel" is logged as No, and any other string as Fail, all under gift pack 9.
        /// </summary>
        public void PayCallBack(string result)
        {
            buttonReborn.interactable = true;
            if(result != "Success")
            {
                InfoCollectEvent.PayEvent(giftPackId, GiftInfo.Popup.Auto, result == "Cancel" ? GiftInfo.Buy.No : GiftInfo.Buy.Fail);
                return;
            }
            InfoCollectEvent.PayEvent(giftPackId, GiftInfo.Popup.Auto, GiftInfo.Buy.Success);
            Reborn();
        }

        /// <summary>
        /// Hides the panel first, then sets health to the role's max before the game controller
        /// resumes play.
        /// </summary>
        public void Reborn()
        {
            GameUIControl.Instance.showDeathPanel(false);
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp = MonoSingletonBase<GameInfo>.Instance.RoleInfo.maxRoleHp;
            GameController.Instance.Reborn();

            // 付费不做每日任务
            if (!IsPay())
            {
                MonoSingletonBase<AchievementCheckManager>.Instance.Check(EveryDayTaskType.FuHuo, 1);
                MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.FuHuo, 1);
            }
        }

        /// <summary>
        /// The panel is hidden before anything else; if CheckDeathBeikeng returns true the method
        /// stops there, with no close event and no result screen.
        /// </summary>
        private void CloseDeathPanel(GameObject go)
        {
            Show(false);
            if (RoleController.Instance.roleSkill.CheckDeathBeikeng())
            {
                return;
            }

            // A close is logged as a declined purchase only when the revive would have been paid.
            if (IsPay())
            {
                InfoCollectEvent.PayEvent(giftPackId, GiftInfo.Popup.Auto, GiftInfo.Buy.Close);
            }
            GameUIControl.Instance.SwitchToShowResult();
        }

        /// <summary>
        /// Looks up the GameGuide overlay under GameUIControl, adds GuideDeathControl if it is
        /// missing, and passes the revive button as the highlight target.
        /// </summary>
        private void ShowGuideReborn(bool isShow)
        {
            GameObject goGuide = GameUIControl.Instance.transform.Find("GameUI/GameGuide").gameObject;
            GuideDeathControl scGuideDeathControl = goGuide.transform.GetComponent<GuideDeathControl>();
            if (scGuideDeathControl == null)
            {
                scGuideDeathControl = goGuide.transform.gameObject.AddComponent<GuideDeathControl>();
            }
            scGuideDeathControl.Show(isShow, buttonReborn.gameObject);
        }

    }
}
