/*
 * Drives the in-game pause menu with Restart, Back and Resume buttons, and branches on
 * GlobalVarMgr.CurFightType. Restart reloads the run scene. In common fights it first charges the
 * current level's "Power" cost from the "SelectLevel" config and stops with a tip if the player
 * has too little. Back picks the UI scene to load from the fight type. Resume closes the menu
 * through GameUIControl and resumes GameController. Leaving an overLess fight by Restart or Back
 * records an Endless_Break count event.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace SolbeTro
{
	public class PanelMenuControl : MonoBehaviour
	{
		Button buttonRestart;
		Button buttonBack;
		Button buttonResume;
		void Awake()
		{
			var bgPanel = transform.Find("BGPanel").gameObject;
			buttonRestart = bgPanel.transform.Find("ButtonRestart").GetComponent<Button>();
			buttonBack = bgPanel.transform.Find("ButtonBack").GetComponent<Button>();
			buttonResume = bgPanel.transform.Find("ButtonResume").GetComponent<Button>();

			EventTriggerListener.Get(buttonRestart.gameObject).onClick += TouchRestart;
			EventTriggerListener.Get(buttonBack.gameObject).onClick += TouchBack;
			EventTriggerListener.Get(buttonResume.gameObject).onClick += TouchResume;
		}
		public void Show(bool isShow)
		{
			transform.gameObject.SetActive(isShow);
		}
		/// <summary>
		/// 重新开始
		/// </summary>
		/// <param name="go">Go.</param>
		void TouchRestart(GameObject go)
		{
			// Each handler compares go with its own button, so a handler only acts for the button
			// it was registered on.
			if (go == buttonRestart.gameObject) {
				// Only common fights cost Power to restart; other fight types reload without a
				// charge.
				if (GlobalVarMgr.CurFightType == FightType.common) {
					int id = GlobalVarMgr.CurLevel;
					// Example: if the level's Power is 5 and UI.Power is 8, ItemUtil.Add receives
					// id 3 and -5 and the scene reloads. If UI.Power is 3, the tip is shown
					// instead.
					int power = CustomET.ExtensionTool.ToInt(Singleton<DBMgr>.Instance.GetConfigDic ("SelectLevel")[id]["Power"]);
					if (MonoSingletonBase<ContextMgr>.Instance.UI.Power >= power) {
						ItemUtil.Add(3,-power);
					} else {
						UIManager.Tip("体力不足");
						// Returning here skips both the event and the reload, so the menu stays
						// open.
						return;
					}
				}

				if (GlobalVarMgr.CurFightType==FightType.overLess) {
					InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Endless_Break);
				}
				LoadSceneManager.LoadScene (LoadingType.type_runScene,string.Empty);
			}
		}
		/// <summary>
		/// 返回上级界面
		/// </summary>
		/// <param name="go">Go.</param>
		void TouchBack(GameObject go)
		{
			if (go == buttonBack.gameObject) {
				// common goes back to SelectLevelUI, overLess and findGem go to BuyPlayUI, and any
				// other type goes to MainUI.
				switch (GlobalVarMgr.CurFightType)
				{
				case FightType.common:
					LoadSceneManager.LoadScene(LoadingType.type_UIScene,"SelectLevelUI");
					break;
				case FightType.overLess:
					LoadSceneManager.LoadScene(LoadingType.type_UIScene,"BuyPlayUI");
					break;
				case FightType.findGem:
					LoadSceneManager.LoadScene(LoadingType.type_UIScene, "BuyPlayUI");
					break;
				default:
					LoadSceneManager.LoadScene (LoadingType.type_UIScene,"MainUI");
					break;
				}
				// The event is logged after LoadScene is requested, and only for overLess.
				if (GlobalVarMgr.CurFightType==FightType.overLess) {
					InfoCollectEvent.NormalCountEvent(InfoCollectEvent.EventName.Endless_Break);
				}
			}
		}
		/// <summary>
		/// 继续游戏
		/// </summary>
		/// <param name="go">Go.</param>
		void TouchResume(GameObject go)
		{
			if (go == buttonResume.gameObject) {
			
					GameUIControl.Instance.showMenu (false);
					GameController.Instance.ResumeGame ();
				
			
			}
		}
	}
}
