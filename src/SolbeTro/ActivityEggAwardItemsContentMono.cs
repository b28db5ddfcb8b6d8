/*
 * Builds a horizontally scrolling strip of award entries from parallel lists of item ids and
 * descriptions. Show clears the old children and creates each entry through
 * CreateActivityEggAward. It lays out two copies of the list side by side and starts DOTween moves
 * that shift both copies left.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    public class ActivityEggAwardItemsContentMono : MonoBehaviour
    {
        /// <summary>
        /// itemIds and descs are read by the same index, so descs needs at least as many entries as
        /// itemIds. With three items and eachWidth 110, the first copy starts at x -110, 0, 110 and
        /// the second at 220, 330, 440.
        /// </summary>
        public void Show(List<int> itemIds, List<string> descs)
        {


            int childCount = transform.childCount;
            for (int i = 0; i < childCount; ++i)
            {
                // Unity's Destroy takes effect at the end of the frame, so childCount and the
                // child indexes stay valid during this loop.
                Destroy(transform.GetChild(i).gameObject);
            }

            GameObject go = Resources.Load("Prefabs/ActivityEggAwradItem") as GameObject;
            int count = itemIds.Count;
            float eachWidth = 110f;
            float eachSpeed = 0.5f;
            float y = -5;
            for (int i = 0; i < count; ++i)
            {
                RectTransform rt = CreateActivityEggAward(go, itemIds[i], descs[i]);
                rt.anchoredPosition = new Vector2(-1 * eachWidth + i * eachWidth, y);
                // The first copy moves left by count * eachWidth. With three items it ends at
                // -440, -330, -220, and the jump of 2 * count * eachWidth then puts it at 220,
                // 330, 440, where the second copy started.
                rt.DOBlendableLocalMoveBy(new Vector3(-eachWidth * count, 0, 0), eachSpeed * count).SetEase(Ease.Linear).
                    OnComplete(() =>
                    {
                        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + 2 * eachWidth * count, rt.anchoredPosition.y);
                        rt.DOBlendableLocalMoveBy(new Vector3(-2 * eachWidth * count, 0, 0), eachSpeed * count * 2).SetEase(Ease.Linear).
                                                OnComplete(() =>
                        {
                            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + 2 * eachWidth * count, rt.anchoredPosition.y);
                        }).SetLoops(-1);
                    });
            }

            for (int i = 0; i < count; ++i)
            {
                RectTransform rt = CreateActivityEggAward(go, itemIds[i], descs[i]);
                rt.anchoredPosition = new Vector2(-1 * eachWidth + i * eachWidth + eachWidth * count, y);
                // This copy covers twice the distance in twice the time, so both copies move at
                // eachWidth per eachSpeed seconds.
                rt.DOBlendableLocalMoveBy(new Vector3(-2 * eachWidth * count, 0, 0), eachSpeed * count * 2).SetEase(Ease.Linear).
                                        OnComplete(() =>
                                        {
                                            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x + 2 * eachWidth * count, rt.anchoredPosition.y);
                                        }).SetLoops(-1);
            }
        }

        /// <summary>
        /// Trait from ConfigData picks the background sprite and the text colour, and Icon comes
        /// from the DBMgr Item table; an itemId missing from either throws. Local position and
        /// scale are reset after parenting so that Show can place the entry by anchoredPosition.
        /// </summary>
        public RectTransform CreateActivityEggAward(GameObject prefab, int itemId, string desc)
        {
            Dictionary<int, Dictionary<string, string>> itemData = Singleton<DBMgr>.Instance.GetConfigDic("Item");
            GameObject obj = Instantiate(prefab);
            ActivityEggAwardItemMono activityEggAwardItem = obj.GetComponent<ActivityEggAwardItemMono>();
            int trait = Singleton<ConfigData>.Instance.ItemConfig[itemId]["Trait"].ToInt();
            activityEggAwardItem.backGround.sprite = ImageLoad.Instance.NewSprite("Dress/box0" + trait);
            activityEggAwardItem.icon.sprite = ImageLoad.Instance.NewSprite(itemData[itemId]["Icon"]);
            activityEggAwardItem.desc.text = TextQuality.SetTextColor(desc, (QualityType)Singleton<ConfigData>.Instance.ItemConfig[itemId]["Trait"].ToInt());
            if (ItemUtil.IsPiece(itemId))
            {
                activityEggAwardItem.piece.SetActive(true);
            }
            else
            {
                activityEggAwardItem.piece.SetActive(false);
            }
            activityEggAwardItem.transform.SetParent(transform);
            activityEggAwardItem.transform.localPosition = Vector3.zero;
            activityEggAwardItem.transform.localScale = Vector3.one;

            RectTransform rt = activityEggAwardItem.GetComponent<RectTransform>();

            return rt;
        }
    }
}
