/*
 * Sets the about window to a fixed height and fills its text with a built-in rich-text block. The
 * block has white labels followed by game, type, publisher, contact, disclaimer and version
 * details.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Slash.Unity.DataBind.Core.Presentation;
using Slash.Unity.DataBind.Core.Data;
using LitJson;

namespace SolbeTro
{
	public class GameAboutMono : MonoBehaviour
	{
        public RectTransform winRTF;
        public Text AboutText;

        void Awake()
        {
            // Only the height changes; the width from the layout is kept.
            winRTF.sizeDelta = new Vector2(winRTF.sizeDelta.x, 376.45f);
            AboutText.text =
            "<color=#ffffff>游戏名称：</color>飓风战魂3之追风少年\n" +
            "<color=#ffffff>应用类型：</color>单机\n" +
            "<color=#ffffff>公司名称：</color>示范互娱工作室\n" +
            "<color=#ffffff>客服电话：</color>400-0000000\n" +
            "<color=#ffffff>免责声明：</color>本游戏版权归示范互娱\n工作室（简称“示范互娱”）所\n有，游戏中文字、图片等内容均为游戏\n版权所有者的个人态度或立场，示例发\n行平台对此不承担任何法律责\n任\n"+
            "<color=#ffffff>版本号：</color>v1.0";
        }
	}
}
