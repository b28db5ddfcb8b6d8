/*
 * Runs the level-lost panel. Each time Show(true) is called it hides the three offer buttons (QSX,
 * ZJX, ZS) and re-shows exactly one. ShopModel ownership of items "2" and then "3" decides which.
 * Show(true) also plays the lose sound, calls SetCollectToQSL on GameUIControl's info and reports
 * a ChuangGuan check with value 1 to AchievementCheckManager. Again reloads the run scene and Back
 * loads SelectLevelUI. Each offer button opens GameUIControl.ShowGift with its own id (2, 3 or 15)
 * and false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
	public class PanelResultLoseControl : MonoBehaviour
	{
		#region 对象
		Button buttonAgain;
		Button buttonBack;

		Button buttonQSX,buttonZJX,buttonZS;
		#endregion
		void Awake()
		{
			buttonAgain = transform.Find ("BGPanel/ButtonAgain").GetComponent<Button> ();
			buttonBack = transform.Find ("BGPanel/ButtonBack").GetComponent<Button> ();
			buttonQSX = transform.Find ("BGPanel/ButtonQSX").GetComponent<Button> ();
			buttonZJX = transform.Find ("BGPanel/ButtonZJX").GetComponent<Button> ();
			buttonZS = transform.Find ("BGPanel/ButtonZS").GetComponent<Button> ();

			EventTriggerListener.Get (buttonAgain.gameObject).onClick += TouchAgain;
			EventTriggerListener.Get (buttonBack.gameObject).onClick += TouchBack;
			EventTriggerListener.Get (buttonQSX.gameObject).onClick += TouchButtonQSX;
			EventTriggerListener.Get (buttonZJX.gameObject).onClick += TouchButtonZJX;
			EventTriggerListener.Get (buttonZS.gameObject).onClick += TouchButtonZS;

		}
		public void  Show(bool isShow)
		{
			transform.gameObject.SetActive(isShow);
			// Everything below runs only on showing, so Show(false) just deactivates the panel
			// without sound, collection or achievement calls.
			if (isShow) {
				// All three are hidden first so that a button left visible by an earlier Show does
				// not stay on beside the newly chosen one.
				buttonQSX.gameObject.SetActive (false);
				buttonZJX.gameObject.SetActive (false);
				buttonZS.gameObject.SetActive (false);
				// QSX shows while "2" is unbought. ZJX shows once "2" is bought but "3" is not. ZS
				// shows only when both are bought.
				if (!ShopModel.IsBought("2"))
				{
					buttonQSX.gameObject.SetActive (true);
				}
				else if (!ShopModel.IsBought("3"))
				{
					buttonZJX.gameObject.SetActive (true);
				}
				else
				{
					buttonZS.gameObject.SetActive (true);
				}


				AudioManger.Instance.PlaySound (AudioManger.SoundName.UI_Lose);


				GameUIControl.Instance.info.SetCollectToQSL ();
				// Because this is called on every Show(true), showing the panel twice reports the
				// check twice.
				SolbeTro.MonoSingletonBase<AchievementCheckManager>.Instance.Check(SolbeTro.EveryDayTaskType.ChuangGuan, 1);
			}
		}
		#region 按钮事件
		/// <summary>
		/// 再次挑战
		/// </summary>
		/// <param name="go">Go.</param>
		void TouchAgain(GameObject go)
		{
			if (go == buttonAgain.gameObject) {
				LoadSceneManager.LoadScene (LoadingType.type_runScene,string.Empty);
			}
		}
		/// <summary>
		/// 返回选关界面
		/// </summary>
		/// <param name="go">Go.</param>
		void TouchBack(GameObject go)
		{
			if (go == buttonBack.gameObject) {
				// Unlike the pause menu's Back, this always loads SelectLevelUI whatever the fight
				// type.
				LoadSceneManager.LoadScene (LoadingType.type_UIScene,"SelectLevelUI");
			}
		}

		void TouchButtonQSX(GameObject go)
		{
			if (go == buttonQSX.gameObject) {
				GameUIControl.Instance.ShowGift (2,false);
			}
		}

		void TouchButtonZJX(GameObject go)
		{
			if (go == buttonZJX.gameObject) {
				GameUIControl.Instance.ShowGift (3,false);
			}
		}

		void TouchButtonZS(GameObject go)
		{
			if (go == buttonZS.gameObject) {
				// Id 15 is passed here, not a shop id, even though ZS appears only after "2" and
				// "3" are bought.
				GameUIControl.Instance.ShowGift (15,false);
			}
		}
		#endregion
	}
}
