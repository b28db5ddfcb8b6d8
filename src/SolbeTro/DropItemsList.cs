/*
 * Animates one ordinary drop group. Init places the container at the kill point and glides it up
 * and to the right, fanning the items out on a quarter circle and pulling them back. The follow
 * coroutine then chases the character and returns the container to the manager's pool. Pausing
 * freezes both the tweens and the follow loop.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using CustomET;

namespace SolbeTro
{
    public class DropItemsList : MonoBehaviour
    {
        //由掉落物管理器掌控
        [HideInInspector]
        public DropItemMgr DropItemManager;

        private bool isPause;
        void OnEnable()
        {
            // Subscribed only while enabled; a recycled container is deactivated and so stops
            // receiving pause changes until it is reused.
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
                // Pausing by id reaches every sequence tagged DropItemSequence, including those of
                // other active containers.
                DOTween.Pause("DropItemSequence");
            }
            else
            {
                transform.DOPlay();
                DOTween.Play("DropItemSequence");
            }
        }

        //掉落物跳出镜头激活使用函数
        public IEnumerator Init(Transform TempItem, Vector3 pos,float radius, params int[] itemIdArray)
        {
            gameObject.SetActive(true);
            transform.position = pos;

            // Target for the container's 0.4 s glide; when it finishes, the follow coroutine is
            // restarted by name, so a run left from an earlier use is stopped first.
            Vector3 containerTarget = pos + new Vector3(3,1.4f,0);
            transform.DOMove(containerTarget, 0.4f).OnComplete(() => { StopCoroutine("ItemFollowRoleIE"); StartCoroutine("ItemFollowRoleIE"); });

            yield return null;

            //对每个掉落物设置位置
            for (int i = 0; i < itemIdArray.Length; i++)
            {
                Transform item;
                // Children left from earlier uses are reused in order; only indices past them are
                // cloned from the template.
                if(i >= transform.childCount)
                {
                    item = UnityEngine.Object.Instantiate(TempItem);
                    item.SetParent(this.transform);
                }
                else
                {
                    item = transform.GetChild(i);
                }
                Transform ChipFlag = item.FindChildByName("ChipFlag");
                item.gameObject.SetActive(true);
                // The chip flag shows only for config Type "16", the same type the manager's chip
                // pools are fetched with.
                ChipFlag.gameObject.SetActive(DropItemManager.allItemsList[itemIdArray[i]]["Type"] == "16");
                item.localPosition = Vector3.zero;
                if(itemIdArray[i] == 5)
                {
                    item.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                else
                {
                    item.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }

                SpriteRenderer sprite = item.GetComponent<SpriteRenderer>();
                SpriteRenderer flagSprite = ChipFlag.GetComponent<SpriteRenderer>();
                // Alpha is reset because the previous use faded both renderers to transparent.
                DOTween.Kill(item);
                sprite.color = new Color(1, 1, 1, 1);
                flagSprite.color = new Color(1, 1, 1, 1);
                sprite.sprite = ImageLoad.Instance.NewSprite(DropItemManager.GetItemSprite(itemIdArray[i]));

                // A single item gets no spread tween and simply rides along with the container.
                if (itemIdArray.Length != 1)
                {
                    Sequence mySequence = DOTween.Sequence().SetId("DropItemSequence").SetTarget(item);
                    // Angles split a quarter circle evenly: with 4 items they are pi/16, 3pi/16,
                    // 5pi/16 and 7pi/16, about 11°, 34°, 56° and 79°. Each sequence runs out 0.4
                    // s, holds 0.2 s, returns 0.4 s and fades 0.2 s.
                    mySequence.Append(item.DOLocalMove(ExtensionTool.CalculateAngleToPoint(Vector3.zero, radius, (Mathf.PI / 2 / itemIdArray.Length) * (i + 0.5f)), 0.4f));
                    mySequence.AppendInterval(0.2f);
                    mySequence.Append(item.DOLocalMove(Vector3.zero, 0.4f));
                    mySequence.Append(sprite.DOColor(new Color(1f, 1f, 1f, 0), 0.2f));
                    mySequence.Join(flagSprite.DOColor(new Color(1f, 1f, 1f, 0), 0.2f));
                }
                yield return null;
            }
        }

        //掉落物飞向角色
        IEnumerator ItemFollowRoleIE()
        {
            yield return new WaitForSeconds(0.2f);

            float followTime = 0.4f;
            float curTime = 0;
            while (curTime < followTime)
            {
                // Time is counted in fixed steps and not during the pause wait, so the chase lasts
                // 0.4 s of unpaused time.
                curTime += Time.fixedDeltaTime;
                Vector3 targetPos = RoleController.Instance.transform.position + new Vector3(0.8f, 0.6f, -1f);
                // The target is re-read every step so the group follows a moving character; with a
                // 0.02 s step each move closes 16% of the gap.
                transform.position = Vector3.Lerp(transform.position, targetPos, 8f * Time.fixedDeltaTime);
                yield return new WaitForFixedUpdate();
                while (isPause)
                {
                    yield return new WaitForFixedUpdate();
                }
            }

            //回收容器并隐藏掉落物
            DropItemManager.ReadyToUseContainer.Add(this.transform);
            // All children are hidden so the next use shows only the ones it reactivates.
            for (int i = 0; i < transform.childCount; i++)
            {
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
