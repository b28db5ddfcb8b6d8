/*
 * Shows the treasure chest lottery count, as read from DBMgr, out of 20 on this object's Text when
 * it starts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class CountText : MonoBehaviour
    {
        /// <summary>
        /// Static, so it holds the Text of whichever instance ran Start last.
        /// </summary>
        public static Text ToText;

        public CountText()
        {
        }
        //抽奖次数
        private void Start()
        {
            ToText = transform.GetComponent<Text>();
            ToText.text = Singleton<DBMgr>.Instance.GetGameInfo("TreasureChestLotteryNnumber") + "/20";
        }//把获取的次数赋值到TOText文本上面去

        private void Update()
        {

        }//更新事件
    }
}
