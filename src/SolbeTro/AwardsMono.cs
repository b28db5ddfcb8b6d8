/*
 * Shows a reward box whose reward animation EffectMgr runs over this transform, and closes the box
 * when EffectMgr calls back. Show cancels any award display still running before it starts a new
 * one. ClickClose cancels the display again and runs the caller's finishCallBack once.
 */
using CustomET;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class AwardsMono : UIBoxMono
    {
        public delegate void FinishCallBack();
        public Transform content;
        public Image backGround;
        Color orgBackGroundColor;
        public Transform Awards;

        public FinishCallBack finishCallBack;

        

        void Awake()
        {
            // Cached here so a later Show can restore the original colour after an earlier call
            // made the background transparent.
            orgBackGroundColor = backGround.color;
        }

        public void Show(List<int> itemIds, List<int> itemCounts, bool useBlackBackGround = true, bool isMainMaskRayCast = true, bool isShowLock = false, bool isDelayHide = false)
        {
            base.Show();
            MonoSingletonBase<EffectMgr>.Instance.CancelShowAwards();

            
            AudioManger.Instance.PlaySound(AudioManger.SoundName.UI_GetReward);

            Image img = GetComponent<Image>();
            // isMainMaskRayCast decides whether the box's own image catches clicks.
            img.raycastTarget = isMainMaskRayCast;

            if (useBlackBackGround)
            {
                //后面是否显示任意点击事件
                backGround.color = orgBackGroundColor;
            }
            else
            {
                // Keeps the colour and sets alpha to 0, which hides the dim backdrop.
                backGround.color = new Color(orgBackGroundColor.r, orgBackGroundColor.g, orgBackGroundColor.b, 0);
            }
            MonoSingletonBase<EffectMgr>.Instance.ShowAwards(itemIds, itemCounts, this.transform, ClickClose);
            

        }

        public void ClickClose()
        {
            gameObject.SetActive(false);
            MonoSingletonBase<EffectMgr>.Instance.CancelShowAwards();
            if (finishCallBack != null)
            {
                finishCallBack();
                // Cleared after the call, so a second close does not run the callback again.
                finishCallBack = null;
            }
        }

    }

}
