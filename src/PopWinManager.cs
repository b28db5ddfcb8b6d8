/*
 * Opens pop-up windows, mainly gift packs, by showing a UIWindow and giving its ContextHolder the
 * Context that its bound widgets read. The _Auto variants also set isAuto on that context.
 * ClosePopup hides every gift pack window and also deactivates the activity egg object if it is
 * active.
 */
using UnityEngine;
using System.Collections.Generic;
using Devdog.InventorySystem;
using Devdog.InventorySystem.UI;
using SolbeTro;
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;

public class PopWinManager : MonoSingletonBase<PopWinManager> {
	public UIWindow AccountLevelUpGoldenAward;
	public UIWindow AccountLevelUpPowerAward;
	public UIWindow AccountLevelUpItemAward;

	public List<UIWindow> GiftPacks;
	

    public override void Init()
    {
    }

	public void Show (UIWindow window, Context context)
	{
		window.Show ();
		window.GetComponent<ContextHolder> ().Context = context;
	}

	public void Show_Auto (UIWindow window, Context context)
	{
		window.Show ();
		window.GetComponent<ContextHolder> ().Context = context;
		context.isAuto = true;
	}

	public void ShowGiftPack (int id, Context context)
	{
		// Ids are 1-based: id 1 shows GiftPacks[0], and an id of 0 or one past the list's end
		// throws.
		Show (GiftPacks [id - 1], context);
	}

	public GiftPackContext ShowGiftPack (int id)
	{
		// Here the window comes from the context that the model builds, not from the GiftPacks
		// list.
		GiftPackContext context = GiftPackModel.Instance.GetContext (id);
		MonoSingletonBase<PopWinManager>.Instance.Show (context.window, context);
		return context;
	}

	public GiftPackContext ShowGiftPack_Auto (int id)
	{
		GiftPackContext giftPackContext = ShowGiftPack (id);
		giftPackContext.isAuto = true;
		return giftPackContext;
	}

	public void ClosePopup ()
	{
		if (GiftPacks != null)
		{
			foreach (UIWindow window in GiftPacks)
			{
				window.Hide();
			}
		}

		//关闭限时蛋
		if (UIControllerMono.Instance.ActivityEggMono != null && UIControllerMono.Instance.ActivityEggMono.gameObject.activeInHierarchy) {
			UIControllerMono.Instance.ActivityEggMono.gameObject.SetActive (false);
		}
	}
}
