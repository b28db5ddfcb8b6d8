/*
 * Makes the About button visible when the settings panel wakes; the More button is held as a
 * reference but not changed here.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Slash.Unity.DataBind.Core.Presentation;
using Slash.Unity.DataBind.Core.Data;
using LitJson;

namespace SolbeTro
{
	public class GameSettingMono : MonoBehaviour
	{
        public Button BtnAbout;
        public Button BtnMore;
        void Awake()
        {
            BtnAbout.gameObject.SetActive(true);
        }
	}
}
