/*
 * Pickup that opens a gift pack offer. Init hides the item outside the common fight type, or when
 * PayControl's ShowGiftPack_Type5 returns null. Otherwise Init keeps the returned string in
 * showType, and GetItem uses it to choose between the free and paid offers.
 */
using UnityEngine;
using CustomET;
using System;

namespace SolbeTro
{
    public class GiftBagProp : PropsBase
    {
        public enum GiftType
        {
            Leishen = 6,
            Honghuang = 7
        }
        public GiftType Type;
        string showType;
        public override void Init()
        {
            if (GlobalVarMgr.CurFightType != FightType.common)
            {
                Hide();
                return;
            }
            if (GlobalVarMgr.CurFightType == FightType.common)
            {
                showType = Singleton<PayControl>.Instance.ShowGiftPack_Type5();
                if (showType == null)
                {
                    Hide();
                    return;
                }
            }
        }
        public override void GetItem()
        {
            base.GetItem();
            // Only the Leishen type opens an offer; a Honghuang pickup runs base.GetItem and
            // nothing more.
            if (Type == GiftType.Leishen)
            {
                // "free" shows the free pack, but only while product "6" has not been bought. Any
                // other string is passed to the paid offer unchanged.
                if (showType == "free")
                {
                    if (!ShopModel.IsBought("6"))//仅限购买一次
                    {
                        Singleton<PayControl>.Instance.ShowLeiShenZhiBiHuGiftPackFree();
                    }
                }
                else
                {
                    Singleton<PayControl>.Instance.ShowLeiShenZhiBiHuGiftPackNotFree(showType);
                }
            }
        }

        void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
