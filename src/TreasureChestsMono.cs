/*
 * Slide-out panel that shows counts for four chest items and opens chests for random rewards.
 * ClickShowBtn toggles the panel between two anchors and refreshes the counts when it opens.
 * ClickOpen maps a 1-based button to a chest id. Open spends one chest, and GetAwards rolls and
 * grants the configured rewards, then plays an effect that refreshes the counts when it ends.
 */
using System;
using System.Collections.Generic;
using CustomET;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SolbeTro;

public class TreasureChestsMono : MonoBehaviour
{
	public Transform rootOffSetPosition;

	public Transform MovePanel;

	public Button showBtn;

	public Transform showBtnUpDownImage;

	public Transform showTargetPosition;

	private bool isShowing;

	private int[] Counts = new int[4];

	public Text[] countTexts;
	public Text totalCountText;

	public void Reset()
	{
		MovePanel.position = rootOffSetPosition.position;
		isShowing = false;
		showBtnUpDownImage.eulerAngles = new Vector3(0,0,90);
	}

	public void ClickShowBtn()
	{
		float time = 0.28333333f;
		if(!isShowing)
		{
			isShowing = true;
			MovePanel.DOMove(showTargetPosition.position, time).SetEase(Ease.OutBack);
			RefreshData();
			showBtnUpDownImage.eulerAngles = new Vector3(0,0,-90);
		}
		else
		{
			isShowing = false;
			MovePanel.DOMove(rootOffSetPosition.position, time).SetEase(Ease.OutBack);
			showBtnUpDownImage.eulerAngles = new Vector3(0,0,90);
		}
	}

	public void RefreshData()
	{
		Counts[0] = ItemUtil.Get(WorldWindowModel.TreasureChestItemIds[0]);
		Counts[1] = ItemUtil.Get(WorldWindowModel.TreasureChestItemIds[1]);
		Counts[2] = ItemUtil.Get(WorldWindowModel.TreasureChestItemIds[2]);
		Counts[3] = ItemUtil.Get(WorldWindowModel.TreasureChestItemIds[3]);
		countTexts[0].text = Counts[0].ToString();
		countTexts[1].text = Counts[1].ToString();
		countTexts[2].text = Counts[2].ToString();
		countTexts[3].text = Counts[3].ToString();
		totalCountText.text = (Counts[0] + Counts[1] + Counts[2] + Counts[3]).ToString();
	}

	public void ClickOpen(int index)
	{
		// Button indexes start at 1, so index 1 opens TreasureChestItemIds[0].
		Open(WorldWindowModel.TreasureChestItemIds[index - 1]);
	}

	public void Open(int itemId)
	{
		int count = ItemUtil.Get(itemId);
		if (count <= 0)
		{
			UIManager.Tip("该宝箱数量不足");
			return;
		}
		ItemUtil.Add(itemId, -1);

		// The last digit of the item id is both the config key and the 1-based chest position used
		// in GetAwards, so the ids must end in 1 to 4 in list order. For example, an id ending in
		// 3 reads config row 3 and the icon of TreasureChestItemIds[2].
		int keyIndex = itemId % 10;

		GetAwards(keyIndex);
	}

	private void GetAwards(int index)
	{
		Dictionary<int, Dictionary<string, string>> config = DBMgr.Instance.GetConfigDic("TreasureChests");
		Dictionary<string, string> dict = config[index];
		string[] rewards = dict["Rewards"].Split('|');
		List<int> itemIds = new List<int>();
		List<int> itemCounts = new List<int>();
		for (int i = 0; i < rewards.Length; i++)
		{
			// Each entry is rolled on its own, with the text after the first '*' read as a
			// percent: 30 gives a 0.3 chance. Zero, one or several entries may pay out.
			float probability = rewards[i].Substring(rewards[i].IndexOf("*") + 1).ToInt() / 100f;
			bool isOk = UnityEngine.Random.Range(0f, 1f) <= probability;
			if (isOk)
			{
				// Ids come from before the first ']' and counts from the first '{' onward, each
				// comma-separated with brackets trimmed. One id is picked at random.
				string[] Items = StringExt.TrimBoth(rewards[i].Substring(0, rewards[i].IndexOf("]")), "[", "]").Split(',');
				string[] Num = StringExt.TrimBoth(rewards[i].Substring(rewards[i].IndexOf("{")), "{", "}").Split(',');
				int itemId = Items[UnityEngine.Random.Range(0, Items.Length)].ToInt();
				int itemCount = Num[0].ToInt();

				if (Num.Length > 1)
				{
					// Unity's integer Range excludes the upper bound, so counts 5 and 10 give 5 to
					// 9.
					itemCount = UnityEngine.Random.Range(Num[0].ToInt(), Num[1].ToInt());
				}

				Debug.LogWarning("itemId:"+itemId+"  count:"+itemCount);
				ItemUtil.Add(itemId, itemCount);
				itemIds.Add(itemId);
				itemCounts.Add(itemCount);
			}
		}

		int chestId = WorldWindowModel.TreasureChestItemIds[index - 1];
		Sprite chestSprite = ImageLoad.Instance.NewSprite(DBMgr.Instance.GetConfigDic("Item")[chestId]["Icon"]);
		// The rewards are already in the inventory before the effect plays; the callback only
		// refreshes the displayed counts.
		MonoSingletonBase<EffectMgr>.Instance.ShowBoxEffect(chestSprite, transform.parent, itemIds, itemCounts ,()=>
		{
			RefreshData();
		});


	}
}
