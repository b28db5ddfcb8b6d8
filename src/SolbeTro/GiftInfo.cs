/*
 * One gift pack event for the Android side's statistics: which pack, at which level, whether it
 * popped up by itself or from a button, and how the purchase ended. ToJson gives the text sent
 * with giftEvent, each value as text and the two states by number.
 */
using System.Collections.Generic;
using MiniJSON;

namespace SolbeTro
{
    public class GiftInfo
    {
        public enum Popup
        {
            Auto,
            Button,
        }

        public enum Buy
        {
            Success,
            Fail,
            Cancel,
            Close,
            Failed = Fail,
            No = Cancel,
        }

        public int GiftID;
        public int CurLevel;
        public Popup PopupType;
        public Buy BuyState;

        public string ToJson()
        {
            // The states go by number because Fail/Failed and Cancel/No share one.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("GiftID", GiftID.ToString());
            dic.Add("CurLevel", CurLevel.ToString());
            dic.Add("PopupType", ((int)PopupType).ToString());
            dic.Add("BuyState", ((int)BuyState).ToString());
            return Json.Serialize(dic);
        }
    }
}
