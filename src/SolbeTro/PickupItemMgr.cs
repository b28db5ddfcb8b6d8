/*
 * Plays pickup animations for collected loot: item icons reused from a local free list, single
 * coins spawned from the "ItemsPool" pool, and bursts of boss coins. Each animation stores its
 * position as an offset from CameraFollow.instace, tweens that offset toward a target camera
 * offset, and re-adds the camera position every update so the loot keeps pace with the moving
 * view. Every tween tagged "PickupItem" is paused and resumed together by PauseEvent. A coroutine
 * per item counts unpaused fixed-step time and then hides the icon for reuse or despawns the coin.
 * Awake must run before any pickup call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CustomET;
using PathologicalGames;

namespace SolbeTro
{
    public class PickupItemMgr : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the most recently awakened instance is the one reached through it.
        /// </summary>
        public static PickupItemMgr Instance;
        [HideInInspector]
        public List<Transform> ReadyToUseContainer;
        [HideInInspector]
        public Dictionary<int, Dictionary<string, string>> allItemsList;
        [HideInInspector]
        public List<Transform> PickupCoinModelList;




        /// <summary>
        /// Template cloned when no free icon exists.
        /// </summary>
        Transform TempItem;
        Transform ItemsListContainer;


        /// <summary>
        /// Fetched on first use by PickupItem_model or PickupItem_boss; RecycleModelItem relies on
        /// one of them having set it.
        /// </summary>
        SpawnPool itemSp;

        Dictionary<Transform, Coroutine> modelRecycleRoutines = new Dictionary<Transform, Coroutine>();

        // Use this for initialization
        void Awake()
        {
            Instance = this;

            ReadyToUseContainer = new List<Transform>();
            PickupCoinModelList = new List<Transform>();

            TempItem = transform.FindChildByName("TempItem");
            // Hidden so the template itself never shows; clones are activated explicitly.
            TempItem.gameObject.SetActive(false);

            ItemsListContainer = transform.FindChildByName("ItemsListContainer");
            allItemsList = Singleton<ConfigData>.Instance.ItemConfig;
        }

        void OnEnable()
        {
            // Paired with the removal in OnDisable so a disabled manager gets no pause callbacks.
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        /// <summary>
        /// Affects only tweens whose id is "PickupItem".
        /// </summary>
        void PauseEvent(bool ispause)
        {
            if (ispause)
            {
                DOTween.Pause("PickupItem");
            }
            else
            {
                DOTween.Play("PickupItem");
            }
        }

        public void PickupItem_Icon(int itemId, Vector3 itemPos, Vector3 CameraOffset, float moveTime = 0.5f)
        {
            Transform item = null;
            // Reuses the first free icon, else clones the template under the container.
            if (ReadyToUseContainer.Count > 0)
            {
                item = ReadyToUseContainer[0];
                ReadyToUseContainer.Remove(item);
            }
            else
            {
                item = Instantiate<Transform>(TempItem);
                item.SetParent(ItemsListContainer);
            }

            Transform ChipFlag = item.FindChildByName("ChipFlag");

            item.gameObject.SetActive(true);
            // The chip marker shows only when the item's "Type" field is "16".
            ChipFlag.gameObject.SetActive(allItemsList[itemId]["Type"] == "16");
            item.localPosition = Vector3.zero;
            // Item id 5 is drawn at 0.4 scale; every other id at 0.7.
            if (itemId == 5)
            {
                item.localScale = new Vector3(0.4f, 0.4f, 0.4f);
            }
            else
            {
                item.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
            

            SpriteRenderer RendererIcon = item.GetComponent<SpriteRenderer>();
            SpriteRenderer RendererChip = ChipFlag.GetComponent<SpriteRenderer>();
            
            // Resets alpha because a reused icon may keep the color from its previous use.
            RendererIcon.color = new Color(1, 1, 1, 1);
            RendererChip.color = new Color(1, 1, 1, 1);

            RendererIcon.sprite = ImageLoad.Instance.NewSprite(GetItemSprite(itemId));
            item.position = itemPos;

            // Worked example: icon at (10,2,0) with camera at (8,0,-10) gives offset (2,2,10);
            // with CameraOffset (-3,4,10) the icon ends at camera + (-3,4,10) wherever the camera
            // has moved.
            Vector3 curOffet = item.position - CameraFollow.instace.transform.position;

            StartCoroutine(RecycleIconItem(item, moveTime));
            DOTween.To(() => { return curOffet; }, (x) => { curOffet = x; }, CameraOffset, moveTime)
                .OnUpdate(() => {
                    item.position = CameraFollow.instace.transform.position + curOffet;
                }).SetId("PickupItem");
            // InQuint keeps the icon near full size until late in the flight.
            item.DOScale(Vector3.zero, moveTime).SetEase(Ease.InQuint).SetId("PickupItem");
        }

        /// <summary>
        /// Advances by fixedDeltaTime per fixed step and stalls while paused; with dur 0.5 and a
        /// 0.02 step it waits 25 unpaused steps before hiding and freeing the icon.
        /// </summary>
        IEnumerator RecycleIconItem(Transform item, float dur)
        {
            float curTime = 0;
            while (curTime < dur)
            {
                yield return new WaitForFixedUpdate();
                curTime += Time.fixedDeltaTime;
                while (GameInfo.Instance.IsPause)
                {
                    yield return new WaitForFixedUpdate();
                }
            }
            item.gameObject.SetActive(false);
            ReadyToUseContainer.Add(item);
        }

        /// <summary>
        /// Logs and returns null when the id has no config entry.
        /// </summary>
        string GetItemSprite(int id)
        {
            if (allItemsList.ContainsKey(id))
            {
                return allItemsList[id]["Icon"];
            }
            else
            {
                Debug.LogError("no icon that ItemId = " + id);
                return null;
            }
        }


        public void PickupItem_model(ModelName modelName, Vector3 itemPos, Vector3 CameraOffset, float moveTime = 0.5f)
        {
            // Coin models are skipped entirely below quality level 8.
            if (QualitySetting.QualityLevel < 8)
            {
                return;
            }
            if (itemSp == null)
            {
                itemSp = PoolManager.Pools["ItemsPool"];
            }
            // Once more than 15 coins are live, one at index 0 to 6 (the int Range excludes 7) is
            // despawned, its transform tweens such as the spin are killed, and it is removed, so
            // the list never exceeds 16.
            if (PickupCoinModelList.Count > 15)
            {
                Transform targetCoinModel = PickupCoinModelList[UnityEngine.Random.Range(0, 7)];
                if (itemSp.IsSpawned(targetCoinModel))
                {
                    itemSp.Despawn(targetCoinModel);
                }
                targetCoinModel.DOKill(false);
                PickupCoinModelList.Remove(targetCoinModel);
                Coroutine oldRecycle;
                if (modelRecycleRoutines.TryGetValue(targetCoinModel, out oldRecycle))
                {
                    StopCoroutine(oldRecycle);
                    modelRecycleRoutines.Remove(targetCoinModel);
                }
            }

            Transform model = null;
            // Gold uses "MiddleCoinProp" and Silver "SmallCoinProp"; any other value leaves model
            // null, which is logged.
            switch (modelName)
            {
                case ModelName.Gold:
                    model = itemSp.Spawn("MiddleCoinProp");
                    break;
                case ModelName.Silver:
                    model = itemSp.Spawn("SmallCoinProp");
                    break;
            }

            if (model == null)
            {
                Debug.LogError("Spawn model \"" + modelName + "\" error.");
                return;
            }

            PickupCoinModelList.Add(model);

            model.GetComponent<CoinProp>().HideCollider();
            model.SetParent(ItemsListContainer);
            model.position = itemPos;

            Vector3 curOffet = model.position - CameraFollow.instace.transform.position;

            modelRecycleRoutines[model] = StartCoroutine(RecycleModelItem(model, moveTime * 1.3f));

            //飞到目标附近
            Sequence mySequence = DOTween.Sequence().SetTarget(model).SetId("PickupItem");
            // The first phase takes 30% of moveTime and nudges the offset right by 0.5 to 1.2 and
            // up by 0.1 to 0.3.
            mySequence.Append(DOTween.To(() => { return curOffet; }, (x) => { curOffet = x; }, curOffet + new Vector3(UnityEngine.Random.Range(0.5f, 1.2f), UnityEngine.Random.Range(0.1f, 0.3f)), moveTime * 0.3f)
                .SetEase(Ease.Linear)
                .OnUpdate(() =>
                {
                    model.position = CameraFollow.instace.transform.position + curOffet;
                }).SetId("PickupItem"));
            //飞到UI位置
            mySequence.Append(DOTween.To(() => { return curOffet; }, (x) => { curOffet = x; }, new Vector3(curOffet.x, curOffet.y, 0) + CameraOffset, moveTime)
                .SetEase(Ease.Linear)
                .OnUpdate(() =>
                {
                    model.position = CameraFollow.instace.transform.position + curOffet;
                }).SetId("PickupItem"));

            // Because the tween is speed-based, 360 times 1.5 to 3 means 540 to 1080 degrees per
            // second, looping until killed.
            model.DORotate(new Vector3(0, 360, 0), 360 * UnityEngine.Random.Range(1.5f, 3.0f), RotateMode.FastBeyond360).SetSpeedBased(true).SetLoops(-1, LoopType.Restart).SetId("PickupItem");
        }

        /// <summary>
        /// Also ends early once the coin goes inactive; the checks that follow keep it from being
        /// removed or despawned twice.
        /// </summary>
        IEnumerator RecycleModelItem(Transform item, float dur)
        {
            float curTime = 0;
            while (curTime < dur && item.gameObject.activeInHierarchy)
            {
                yield return new WaitForFixedUpdate();
                curTime += Time.fixedDeltaTime;
                while (GameInfo.Instance.IsPause)
                {
                    yield return new WaitForFixedUpdate();
                }
            }
            DOTween.Kill(item);
            if (PickupCoinModelList.Contains(item))
            {
                PickupCoinModelList.Remove(item);
            }
            if (itemSp.IsSpawned(item))
            {
                itemSp.Despawn(item);
            }
        }

        /// <summary>
        /// Local-space bounds for the random height and sideways spread of boss coins.
        /// </summary>
        float minPopupHight = -1.6f;
        float maxPopupHight = 1.6f;
        float left = -1.8f;
        float right = 1.8f;
        public void PickupItem_boss(Vector3 bossPos, int glodCount, int silverCount, Vector3 CameraOffset)
        {
            if (itemSp == null)
            {
                itemSp = PoolManager.Pools["ItemsPool"];
            }
            // The shared container is placed at the boss and then moved with the camera, carrying
            // all burst coins as children.
            ItemsListContainer.position = bossPos;
            Vector3 curOffet = ItemsListContainer.position - CameraFollow.instace.transform.position;

            // The first glodCount coins are gold and the rest silver: 3 and 2 give indices 0 to 2
            // gold and 3 to 4 silver.
            for (int i = 0; i < glodCount + silverCount; i++)
            {
                Transform item = null;
                if (i < glodCount)
                {
                    item = itemSp.Spawn("MiddleCoinProp");
                }
                else
                {
                    item = itemSp.Spawn("SmallCoinProp");
                }

                item.SetParent(ItemsListContainer);
                item.gameObject.SetActive(true);
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;

                float PopupHight = UnityEngine.Random.Range(minPopupHight, maxPopupHight);
                float MoveRange = UnityEngine.Random.Range(left, right);
                float delay = UnityEngine.Random.Range(0.0f, 0.4f);


                // Matches the burst timing: 0.8 s of scatter plus the 0.4 s final flight.
                StartCoroutine(RecycleModelItem(item, 1.2f));

                Sequence mySequence = DOTween.Sequence().SetId("PickupItem");
                // After a random delay of 0 to 0.4 s, each coin rises for 0.2 s; its OnComplete
                // then starts a separate 0.6 s fall of 3 units.
                mySequence.Append(item.DOLocalMoveY(PopupHight, 0.2f)
                    .SetDelay(delay)
                    .SetEase(Ease.OutCubic)
                    .OnComplete(() =>
                    {
                        item.DOLocalMoveY(PopupHight - 3, 0.6f)
                        .SetEase(Ease.InCubic).SetId("PickupItem");
                    }));

                mySequence.Join(item.DOLocalMoveX(MoveRange, 0.8f));

                // Every coin's sequence rewrites the container position from the shared curOffet.
                mySequence.OnUpdate(() =>
                    {
                        ItemsListContainer.position = CameraFollow.instace.transform.position + curOffet;
                    });

                item.DORotate(new Vector3(0, 360, 0), 360 * UnityEngine.Random.Range(1.5f, 3.0f), RotateMode.FastBeyond360).SetSpeedBased(true).SetLoops(-1, LoopType.Restart).SetId("PickupItem");

            }

            // Starts at 0.8 s, as the scatter ends, and carries the whole container to
            // CameraOffset over 0.4 s.
            DOTween.To(() => { return curOffet; }, (x) => { curOffet = x; }, CameraOffset, 0.4f)
                        .SetDelay(0.8f)
                        .SetEase(Ease.Linear)
                        .SetId("PickupItem")
                        .OnUpdate(() =>
                        {
                            ItemsListContainer.position = CameraFollow.instace.transform.position + curOffet;
                        });
        }


        public enum ModelName
        {
            Gold,
            Silver
        }
    }
}
