/*
 * Shows a confirm box that lists special rewards, one prefab row per item, with a tip line chosen
 * by UIType. The UIType given to Show is kept until the confirm click. That click hides the box,
 * runs finishCallBack once, raises the matching show counter and offers the type 9 gift pack for
 * that UIType.
 */
using System ;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CustomET;

namespace SolbeTro
{
    public class AwardsSpecialMono : UIBoxMono
    {
        public Action finishCallBack;
        public Transform content;
        public Text tipTxt ;

        private int UIType;
		// 0:part上的领取提示UIType ，1:活跃度领取提示UIType
        public void Show(List<int> itemIds, List<int> itemCounts,int UIType = 1)
        {

            base.Show();
            this.UIType = UIType;

            // Old rows are removed first, so repeated Show calls do not stack rows.
            content.gameObject.RemoveAllChildren();

            GameObject item = Resources.Load("Prefabs/AwardsSpecailItem") as GameObject;
			if(UIType==0){
				tipTxt.text="收集足够的战神盖即可解放世界战神之秘藏";
			}
			else{
				tipTxt.text="每日完成6个活跃度任务即可领取终极大奖";
			}
			

            // Ids and counts are paired by index, so itemCounts must be at least as long as
            // itemIds.
            for (int i = 0; i < itemIds.Count; i++)
            {
                AwardSpecialItemMono comp = GameObject.Instantiate<GameObject>(item).GetComponent<AwardSpecialItemMono>();
                int itemid = itemIds[i];
                int count = itemCounts[i];
                comp.Init(itemIds[i], itemCounts[i]);

                comp.transform.SetParent(content);
                // SetParent keeps world scale by default, so local scale is reset to one
                // afterwards.
                comp.transform.localScale = Vector3.one;
            }

      
        }

        public void ClickConformBtn()
        {

            gameObject.SetActive(false);
            if (finishCallBack != null)
            {
                finishCallBack();
                finishCallBack = null;
            }

            // UIType 0 and 1 each have their own counter. Any other value shows the second tip
            // text but raises no counter.
            if (UIType==0) {
                GlobalVarMgr.showPartAwardsCount++;
            }
            else if (UIType==1) {
                GlobalVarMgr.showActivityAwardsCount++;
            }
            Singleton<PayControl>.Instance.ShowGiftPack_Type9(UIType);

        }

    }

}
