using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
	public class PanelFindGemControl : MonoBehaviour
	{
		public static PanelFindGemControl Instance;
		GameObject layoutItem;
		Button button;
		Text textGold,textExp,textTrophy,textGoldPercent,textExpPercent,textTrophyPercent;
		FindGemInfo info = new FindGemInfo();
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

			EventTriggerListener.Get (button.gameObject).onDown += TouchButton;
		}

		public void setInfo()
		{
			textGold.text = info.listPlus [0] [0].ToString ();
			textExp.text = info.listPlus [1] [0].ToString ();
			textTrophy.text = info.listPlus [2] [0].ToString ();
			textGoldPercent.text = (info.listPlus [0] [1]*100f).ToString ()+"%";
			textExpPercent.text =  (info.listPlus [1] [1]*100f).ToString ()+"%";
			textTrophyPercent.text = (info.listPlus [2] [1]*100f).ToString ()+"%";

		}
		void Start()
		{

		}
		public void Show(bool isShow)
		{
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
