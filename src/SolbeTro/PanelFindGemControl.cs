/*
 * Shows the find-gem reward figures (gold, experience, honor and a percentage for each) and sends
 * the player to the BuyPlayUI scene. Awake caches the Text fields from fixed child paths under
 * "Panel/LayoutItem" and hooks the button. Show(true) activates the panel and then calls setInfo,
 * which reloads the shared ResultInfo and writes its values into those fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
	public class PanelFindGemControl : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so it refers to the most recently awoken instance and stays null until one
		/// has awoken.
		/// </summary>
		public static PanelFindGemControl Instance;
		GameObject layoutItem;
		Button button;
		Text textGold,textExp,textTrophy,textGoldPercent,textExpPercent,textTrophyPercent;
		/// <summary>
		/// Reused across calls; setInfo refreshes it in place with LoadInfoForFindGem before
		/// reading it.
		/// </summary>
		ResultInfo info = new ResultInfo();
		void Awake()
		{
			Instance = this;
			var panel = transform.Find("Panel").gameObject;
			layoutItem =  panel.transform.Find("LayoutItem").gameObject;
			textGold = layoutItem.transform.Find("ItemGold/Text").GetComponent<Text>();
			textExp = layoutItem.transform.Find("ItemExp/Text").GetComponent<Text>();
			textTrophy = layoutItem.transform.Find("ItemTrophy/Text").GetComponent<Text>();
			textGoldPercent = layoutItem.transform.Find("ItemGold/TextPercent").GetComponent<Text>();
			textExpPercent = layoutItem.transform.Find("ItemExp/TextPercent").GetComponent<Text>();
			textTrophyPercent = layoutItem.transform.Find("ItemTrophy/TextPercent").GetComponent<Text>();
			button = panel.transform.Find("Button").GetComponent<Button>();

			// Hooked to onDown, so the scene change fires when the button is pressed rather than
			// on a full click.
			EventTriggerListener.Get (button.gameObject).onDown += TouchButton;
		}

		public void setInfo()
		{
			info.LoadInfoForFindGem ();
			textGold.text = info.gold.ToString ();
			textExp.text = info.exp.ToString ();
			textTrophy.text = info.honor.ToString ();
			// Fractions are scaled to percent text, so a goldPercent of 0.5 shows as "50%".
			textGoldPercent.text = (info.goldPercent*100f).ToString ()+"%";
			textExpPercent.text =  (info.expPercent*100f).ToString ()+"%";
			textTrophyPercent.text = (info.honorPercent*100f).ToString ()+"%";

		}
		void Start()
		{

		}
		public void Show(bool isShow)
		{
			// Activation comes first so that, on a panel that starts inactive, Awake has run and
			// the Text fields are assigned before setInfo uses them.
			transform.gameObject.SetActive(isShow);
			if (isShow) {
				setInfo ();
			}
		}
		void TouchButton(GameObject go)
		{
			if (go == button.gameObject) {
				LoadSceneManager.LoadScene (LoadingType.type_UIScene,"BuyPlayUI");
			}
		}
	}
}
