/*
 * Maps a UI page name to an analytics count event: known names send the matching InfoCollectEvent
 * event and unknown names are ignored. The player's highest level is read on every call, before
 * the switch, even for pages whose event carries no level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class UIPageInfo : MonoBehaviour
    {
        static Dictionary<string, int> mh;
        public static void UIPageOpenEvent(string pageName)
        {
            int curLevel = Singleton<SelectLevelModel>.Instance.GetAbsCurMaxLevel();
            // Names must match exactly: "ShopUI" sends Open_ShopPanel with the level, while
            // "shopui" falls to default and sends nothing.
            switch (pageName)
            {
                case "RoleUI":
                    InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Open_RolePanel, curLevel);
                    break;

                case "PartnerUI":
                    InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Open_PegtopPanel, curLevel);
                    break;

                case "SkateUI":
                    InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Open_SkatePanel, curLevel);
                    break;

                case "ShopUI":
                    InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Open_ShopPanel, curLevel);
                    break;

                case "DressDiceUI":
                    InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Open_BaoXiangPanel, curLevel);
                    break;

                case "ActivityUI":
                    InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Open_ActivityPanel, curLevel);
                    break;

                case "WorldWindowUI":
                    // The world window and glory shop events use the overload without a level, so
                    // they go to the Java gameEvent method instead of actEvent.
                    InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Open_WorldWinPanel);
                    break;

                case "GloryShopUI":
                    InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Open_HonorShopPanel);
                    break;

                default:
                    break;
            }


        }

    }

}
