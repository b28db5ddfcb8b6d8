/*
 * Forwards analytics events from Unity to the Android activity: each public method writes a
 * console log, then calls a named Java method on UnityPlayer's currentActivity with string
 * arguments or a JSON string. The Java class and activity handles are fetched on first use and
 * cached in static fields shared by all methods. Every bridge call sits in an empty catch, so a
 * failure, such as running off Android, drops the event without error. Pay events given no level
 * work it out from game state before building a GiftInfo.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 数据收集
    /// </summary>
    public class InfoCollectEvent
    {
        /// <summary>
        /// Cached UnityPlayer class and its currentActivity; null until the first event is sent,
        /// then reused by every method.
        /// </summary>
        private static AndroidJavaClass ajc;
        private static AndroidJavaObject ajo;

        /// <summary>
        /// 闯关状态
        /// </summary>
        private enum ChallengeState
        {
            /// <summary>
            /// Challenge sends the integer value (0, 1, 2), so reordering these members changes the
            /// codes the Java side receives.
            /// </summary>
            StartLevel, FailLevel, FinishLevel
        }
        //友盟事件枚举
        public enum EventName
        {
            /// <summary>
            /// Events are sent as the member's ToString() text, so renaming a member changes the
            /// reported event id.
            /// </summary>
            To_UIScene_Start,
            To_UIScene_End,
            To_GameScene_Sart,
            To_GameScene_End,

            Open_RolePanel,
            Open_PegtopPanel,
            Open_SkatePanel,
            Open_ShopPanel,
            Open_BaoXiangPanel,
            Open_ActivityPanel,
            Open_WorldWinPanel,
            Open_HonorShopPanel,

            BuyTicket_1,
            BuyTicket_10,

            Endless_Enter,
            Endless_Break,//无尽boss击碎（非无尽世界）
            Endless_Exit,

            DaliyBox_1,
            DaliyBox_2,
            DaliyBox_3,
            DaliyBox_4,
            PowerShopBuyEnterprisePower1,
            PowerShopBuyEnterprisePower2,
        }

        private static bool Is_Umeng_Event = true;

        /// <summary>
        /// 次数事件
        /// </summary>
        public static void NormalCountEvent(EventName eventName)
        {
            Debug.Log("次数加一：" + eventName);
            try {

                // Both handles are looked up only while null, so after the first successful call
                // later events skip the JNI lookup.
                if (ajc == null) {
                    ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }
                if (ajo == null) {
                    ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                // Sends only the event name, to the Java method gameEvent.
                ajo.Call("gameEvent", eventName.ToString());

            } catch { }
        }
        /// <summary>
        /// 次数事件 带关卡参数
        /// </summary>
        public static void NormalCountEvent(EventName eventName, int curLevel)
        {
            Debug.Log("次数加一：第" + curLevel + "关 " + eventName);
            try {

                if (ajc == null) {
                    ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }
                if (ajo == null) {
                    ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                // Packs name and level as JSON, e.g. Open_ShopPanel at level 7 gives
                // {"EventName":"Open_ShopPanel","Level":"7"}, which goes to actEvent.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("EventName", eventName.ToString());
                dic.Add("Level", curLevel.ToString());
                string json = Json.Serialize(dic);
                Debug.Log(json);
                ajo.Call("actEvent", Json.Serialize(dic));

            } catch { }
        }

        /// <summary>
        /// 挑战
        /// </summary>
        private static void Challenge(ChallengeState state, int level)
        {
            try {

                if (ajc == null) {
                    ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }

                if (ajo == null) {
                    ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                // Sends the state code and level as strings, e.g. FailLevel at level 3 gives ("1",
                // "3") to gameLevel.
                ajo.Call("gameLevel", ((int)state).ToString(), level.ToString());

            } catch { }
        }

        /// <summary>
        /// 开始级别
        /// </summary>
        public static void StartLevel(int level)
        {
            Debug.Log("开始关卡：" + level);
            Challenge(ChallengeState.StartLevel, level);
        }
        /// <summary>
        /// 失败级别
        /// </summary>
        public static void FailLevel(int level)
        {
            Debug.Log("失败关卡：" + level);
            Challenge(ChallengeState.FailLevel, level);
        }
        /// <summary>
        /// 完成级别
        /// </summary>
        public static void FinishLevel(int level)
        {
            Debug.Log("完成关卡：" + level);
            Challenge(ChallengeState.FinishLevel, level);
        }

        /// <summary>
        /// 玩家支付（礼包ID）
        /// </summary>
        public static void PayEvent(int giftId, int curLevel, GiftInfo.Popup popupType, GiftInfo.Buy buyState)
        {
            GiftInfo giftInfo = new GiftInfo() { GiftID = giftId, CurLevel = curLevel, PopupType = popupType, BuyState = buyState };
            PayEvent(giftInfo);
        }

        /// <summary>
        /// In the run scene, common fights report GlobalVarMgr.CurLevel and other fight types
        /// SectionMgr.Instance.OverLessID; outside it, the highest level from SelectLevelModel. The
        /// initial 1 is overwritten on every branch.
        /// </summary>
        public static void PayEvent(int giftId, GiftInfo.Popup popupType, GiftInfo.Buy buyState)
        {
            int curLevel = 1;
            if (GlobalVarMgr.loadingSceneType == LoadingType.type_runScene)
            {
                //冒险
                if (GlobalVarMgr.CurFightType == FightType.common)
                {
                    curLevel = GlobalVarMgr.CurLevel;
                }
                else
                {
                    curLevel = SectionMgr.Instance.OverLessID;
                }

            }
            else//其他的
            {
                curLevel = Singleton<SelectLevelModel>.Instance.GetAbsCurMaxLevel();
            }

            PayEvent(giftId, curLevel, popupType, buyState);
        }


        //将参数包装成giftInfo类传过来

        private static void PayEvent(GiftInfo giftInfo)
        {
            Debug.Log("PayEvent:  " + giftInfo.ToString());
            try
            {

                if (ajc == null)
                {
                    ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }

                if (ajo == null)
                {
                    ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                }

                // GiftInfo.ToJson builds the payload for the Java giftEvent method.
                string json = giftInfo.ToJson();

                Debug.Log(json);
                ajo.Call("giftEvent", json);
            }
            catch { }

        }
        /// <summary>
        /// 玩家等级事件
        /// </summary>
        public static void PlayerUpgradeEvent(int level)
        {
            Debug.Log("玩家升级：" + level);
            try {

                if (ajc == null) {
                    ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }

                if (ajo == null) {
                    ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                ajo.Call("playLevel", level.ToString());

            } catch { }
        }

        /// <summary>
        /// 玩家角色信息事件
        /// </summary>
        public static void RoleInfo(Dictionary<string, int> roleInfo)
        {
            // Role and partner info share one path: the dictionary is serialized to JSON and sent
            // to the same Java method, playerInfo.
            PlayerInfo(roleInfo);
        }
        /// <summary>
        /// 玩家伙伴信息事件
        /// </summary>
        public static void PartnerInfo(Dictionary<string, int> partnerInfo)
        {
            PlayerInfo(partnerInfo);
        }

        private static void PlayerInfo(Dictionary<string, int> dic)
        {
            try {

                
                if (ajc == null) {
                    ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }

                if (ajo == null) {
                    ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                
                string json = Json.Serialize(dic);
                Debug.Log(json);
                ajo.Call("playerInfo", json);

            } catch { }
        }
    }

}
