/*
 * Animates pegtop drops in one fixed container. Init lays out item sprites and then coin sprites
 * as children. Items burst outward on a full circle and fall, while coins pop up and sideways with
 * random timing. A follow coroutine then pulls the loot to the character and hides everything.
 * Children are reused across calls by index, items first and coins after them, and the container
 * is not pooled but simply deactivated at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CustomET;
using UnityEngine;
using DG.Tweening;

namespace SolbeTro
{
    public class PegtopDropItemsList : MonoBehaviour
    {
        //由掉落物管理器掌控
        [HideInInspector]
        public DropItemMgr DropItemManager;

        private bool isPause;

        //跳出镜头的垂直飞行高度
        private float minPopupHight = 0.2f;
        /// <summary>
        /// Together with minPopupHight, bounds the random local height each coin pops up to.
        /// </summary>
        private float maxPopupHight = 1f;
        //跳出镜头的水平飞行范围
        private float left = -1.4f;
        /// <summary>
        /// Together with left, bounds the random local x each coin drifts to, spreading coins up to
        /// 1.4 either side.
        /// </summary>
        private float right = 1.4f;

        void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }
        void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }
        void PauseEvent(bool pause)
        {
            isPause = pause;
            if (pause)
            {
                transform.DOPause();
                // Sequences are paused through the shared PegtopDropItemSequence id, which reaches
                // every pegtop drop sequence at once.
                DOTween.Pause("PegtopDropItemSequence");
            }
            else
            {
                transform.DOPlay();
                DOTween.Play("PegtopDropItemSequence");
            }
        }

        //掉落物跳出镜头激活使用函数
        public IEnumerator Init(Transform TempItem, Vector3 pos, float radius, int coinCount, int silverCount, params int[] itemIdArray)
        {
            gameObject.SetActive(true);
            
            // One frame passes after activation before the container is placed 0.6 above the given
            // point.
            yield return null;

            transform.position = pos + new Vector3(0, 0.6f, 0);

            List<Transform> itemList = new List<Transform>();

            //设置掉落物
            for (int i = 0; i < itemIdArray.Length; i++)
            {
                Transform item;
                // Item slots are children 0 to n-1; coin slots follow at indices offset by the
                // item count.
                if (i >= transform.childCount)
                {
                    item = UnityEngine.Object.Instantiate(TempItem);
                    item.SetParent(this.transform);
                }
                else
                {
                    item = transform.GetChild(i);
                }
                itemList.Add(item);
                Transform ChipFlag = itemList[i].FindChildByName("ChipFlag");
                itemList[i].gameObject.SetActive(true);
                ChipFlag.gameObject.SetActive(DropItemManager.allItemsList[itemIdArray[i]]["Type"] == "16");
                itemList[i].localPosition = Vector3.zero;
                if (itemIdArray[i] == 5)
                {
                    itemList[i].localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                else
                {
                    itemList[i].localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }

                SpriteRenderer sprite = itemList[i].GetComponent<SpriteRenderer>();
                SpriteRenderer flagSprite = ChipFlag.GetComponent<SpriteRenderer>();
                sprite.color = new Color(1, 1, 1, 1);
                flagSprite.color = new Color(1, 1, 1, 1);
                sprite.sprite = ImageLoad.Instance.NewSprite(DropItemManager.GetItemSprite(itemIdArray[i]));

                if (itemIdArray.Length != 1)
                {
                    Sequence mySequence = DOTween.Sequence().SetId("PegtopDropItemSequence");
                    // Full-circle spread with a random reach: for 5 items the angles step by 72°,
                    // and with radius 1.6 each item travels 1.28 to 2.56 out over 0.35 to 0.9 s.
                    mySequence.Append(itemList[i].DOLocalMove(CalculateAngleToPoint(Vector3.zero, UnityEngine.Random.Range(radius*0.8f, radius*1.6f), (Mathf.PI*2 / itemIdArray.Length) * i), UnityEngine.Random.Range(0.35f, 0.9f)));
                    // The fall goes to a local y 5 below the centre, with an accelerating ease.
                    mySequence.Append(itemList[i].DOLocalMoveY(itemList[i].localPosition.y - 5, 0.6f).SetEase(Ease.InCubic));
                }
                yield return null;
            }
            //设置钱币
            for (int i = 0; i < coinCount + silverCount; i++)
            {
                Transform item;
                // Coin i uses child i plus the item count, so with 3 items and 20 coins children 3
                // to 22 are used, cloning any that are missing.
                if (i + itemIdArray.Length >= transform.childCount)
                {
                    item = UnityEngine.Object.Instantiate(TempItem);
                    item.SetParent(this.transform);
                }
                else
                {
                    item = transform.GetChild(i + itemIdArray.Length);
                }
                itemList.Add(item);
                Transform ChipFlag = itemList[i + itemIdArray.Length].FindChildByName("ChipFlag");
                ChipFlag.gameObject.SetActive(false);
                itemList[i + itemIdArray.Length].gameObject.SetActive(true);
                itemList[i + itemIdArray.Length].localPosition = Vector3.zero;
                itemList[i + itemIdArray.Length].localScale = new Vector3(0.7f, 0.7f, 0.7f);

                SpriteRenderer sprite = itemList[i + itemIdArray.Length].GetComponent<SpriteRenderer>();
                sprite.color = new Color(1, 1, 1, 1);

                // The first coinCount coins use the 4040 icon and the rest use 4000, matching the
                // manager's coin and silver ids.
                int imageId = i < coinCount ? 4040 : 4000;
                sprite.sprite = ImageLoad.Instance.NewSprite(DropItemManager.GetItemSprite(imageId));

                Sequence mySequence = DOTween.Sequence().SetId("PegtopDropItemSequence");
                Transform coin = itemList[i + itemIdArray.Length];
                float top = UnityEngine.Random.Range(minPopupHight, maxPopupHight);
                float width = UnityEngine.Random.Range(left, right);
                // A random 0.02 to 0.2 s delay staggers the coins so they do not rise in unison.
                float delay = UnityEngine.Random.Range(0.02f, 0.2f);
                mySequence.Append(itemList[i + itemIdArray.Length].DOLocalMoveY(top, 0.2f).SetEase(Ease.OutCubic).SetDelay(delay));
                // Joined so the sideways drift over 0.3 s runs alongside the 0.2 s rise.
                mySequence.Join(itemList[i + itemIdArray.Length].DOLocalMoveX(width, 0.3f));
                mySequence.Insert(delay + 0.2f, coin.DOLocalMoveY(top - 5, 0.2f).SetEase(Ease.InCubic));
                
                yield return null;
            }
            // The follow run starts only after every slot is set up, and is restarted by name so a
            // run left from an earlier call is stopped.
            StopCoroutine("ItemFollowRoleIE");
            StartCoroutine("ItemFollowRoleIE");
        }

        //掉落物飞向角色
        IEnumerator ItemFollowRoleIE()
        {
            // Waits 1 s of scaled time before the chase begins.
            yield return new WaitForSeconds(1f);

            float followTime = 2f;
            float curTime = 0;
            bool isMoveParent = true;
            // Per-axis lerp rates; z has the highest rate, so depth closes its gap fastest.
            Vector3 followSpeed = new Vector3(6f, 6f, 16f);
            while (curTime < followTime)
            {
                curTime += Time.fixedDeltaTime;
                Vector3 targetPos = RoleController.Instance.transform.position + new Vector3(0.8f, 0.6f, -1f);
                // Phase one moves the whole container; once it comes within 1.5 of the target, the
                // loop switches for good to moving each child separately.
                if (isMoveParent && Vector3.Distance(transform.position, targetPos) < 1.5f)
                {
                    isMoveParent = false;
                }
                if (isMoveParent)
                {
                    Vector3 tempPos;
                    tempPos.x = Mathf.Lerp(transform.position.x, targetPos.x, followSpeed.x * Time.fixedDeltaTime);
                    tempPos.y = Mathf.Lerp(transform.position.y, targetPos.y, followSpeed.y * Time.fixedDeltaTime);
                    tempPos.z = Mathf.Lerp(transform.position.z, targetPos.z, followSpeed.z * Time.fixedDeltaTime);
                    transform.position = tempPos;
                }
                else
                {
                    for(int i = 0; i < transform.childCount;i++)
                    {
                        // Children within 0.8 of the target are hidden and stop moving; the rest
                        // close 24% of their gap each 0.02 s step (12 × 0.02).
                        if (Vector3.Distance(transform.GetChild(i).position, targetPos) < 0.8f)
                        {
                            transform.GetChild(i).gameObject.SetActive(false);
                        }
                        if (transform.GetChild(i).gameObject.activeInHierarchy)
                        {
                            transform.GetChild(i).position = Vector3.Lerp(transform.GetChild(i).position, targetPos, 12f * Time.fixedDeltaTime);
                        }
                    }
                }
                yield return new WaitForFixedUpdate();
                // While paused the loop waits without advancing curTime, so the 2 s budget counts
                // only unpaused steps.
                while(isPause)
                {
                    yield return new WaitForFixedUpdate();
                }
            }

            //隐藏所有掉落物
            for (int i = 0; i < transform.childCount; i++)
            {
                // Whatever has not reached the character by the end is hidden too, and the
                // container is deactivated rather than returned to any pool.
                transform.GetChild(i).gameObject.SetActive(false);
            }
            gameObject.SetActive(false);
        }

        //掉落道具 圆心
        Vector3 CalculateAngleToPoint(Vector3 center, float radius, float theta)
        {
            Vector3 Point = new Vector3(center.x + radius * Mathf.Cos(theta), center.y + radius * Mathf.Sin(theta), 0);
            return Point;
        }
    }
}
