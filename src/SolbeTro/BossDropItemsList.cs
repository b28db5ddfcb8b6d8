/*
 * Shows a boss's drop: item, coin and silver icons burst out around the boss, and when the player
 * leaves the boss space the whole group flies to the player and hides. Init is a coroutine that
 * creates one icon per frame. It reuses child icons or clones TempItem, and gives each icon a
 * DOTween sequence tagged "BossDropItemSequence". Init subscribes to the exit event of BossSpace,
 * and the handler kills the tagged sequences and starts ItemFollowRoleIE. The game's pause event
 * freezes both the tagged tweens and the follow loop through isPause. DropItemManager must be set
 * before Init runs.
 */
using System.Collections;
using CustomET;
using DG.Tweening;
using UnityEngine;

namespace SolbeTro
{
    public class BossDropItemsList : MonoBehaviour
    {
        [HideInInspector]
        public DropItemMgr DropItemManager;

        private bool isPause;
        /// <summary>
        /// These bounds, in local units, set the random pop height and sideways spread of coin and
        /// silver icons.
        /// </summary>
        private float minPopupHight = 0.2f;
        private float maxPopupHight = 1f;
        private float left = -1.4f;
        private float right = 1.4f;

        private void OnEnable()
        {
            // Subscribing on enable and unsubscribing on disable means only a visible drop list
            // reacts to pause.
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        private void PauseEvent(bool pause)
        {
            isPause = pause;
            if (pause)
            {
                // DOPause on the transform covers only tweens that target the group itself, so the
                // tag is also needed to pause the children's sequences.
                transform.DOPause();
                DOTween.Pause("BossDropItemSequence");
            }
            else
            {
                transform.DOPlay();
                DOTween.Play("BossDropItemSequence");
            }
        }
        public IEnumerator Init(Transform TempItem, Vector3 pos, float radius, int coinCount, int silverCount, params int[] itemIdArray)
        {
            gameObject.SetActive(true);
            transform.position = pos + new Vector3(0, 1.2f, 0);
            // The handler removes itself, so each Init responds to one exit from the boss space.
            SpecialSpaceBase<BossSpace>.Instance.ExitSpaceGetDropItemsAction += ExitSpaceGetDropItemsAction;
            yield return null;
            for (int i = 0; i < itemIdArray.Length; i++)
            {
                Transform item;
                // Children are reused by index, and a new icon is created only when a drop needs
                // more icons than exist.
                if (i >= transform.childCount)
                {
                    item = Object.Instantiate<Transform>(TempItem);
                    item.SetParent(transform);
                }
                else
                    item = transform.GetChild(i);

                Transform ChipFlag = item.FindChildByName("ChipFlag");
                item.gameObject.SetActive(true);
                // The ChipFlag marker shows only when the item's "Type" entry in allItemsList
                // equals "16".
                ChipFlag.gameObject.SetActive(DropItemManager.allItemsList[itemIdArray[i]]["Type"] == "16");
                item.localPosition = Vector3.zero;
                if (itemIdArray[i] == 5)
                    item.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                else
                    item.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                SpriteRenderer sprite = item.GetComponent<SpriteRenderer>();
                SpriteRenderer flagSprite = ChipFlag.GetComponent<SpriteRenderer>();
                sprite.color = new Color(1, 1, 1, 1f);
                flagSprite.color = new Color(1, 1, 1, 1f);
                sprite.sprite = ImageLoad.Instance.NewSprite(DropItemManager.GetItemSprite(itemIdArray[i]));
                // A single item gets no sequence and stays at the centre. With n items, item i
                // heads to angle 2π·i/n, so four items go to 0, 90, 180 and 270 degrees, at a
                // random 0.8 to 1.6 times radius, and then drops.
                if (itemIdArray.Length != 1)
                {
                    Sequence mySequence = DOTween.Sequence().SetId("BossDropItemSequence");
                    mySequence.Append(item.DOLocalMove(CalculateAngleToPoint(Vector3.zero, Random.Range(radius * 0.8f, radius * 1.6f), 2 * Mathf.PI / itemIdArray.Length * i), Random.Range(0.6f, 1.4f)));
                    mySequence.Append(item.DOLocalMoveY(item.localPosition.y - 5f, 1f).SetEase(Ease.InCubic));
                }
                yield return null;
            }


            for (int i = 0; i < coinCount + silverCount; ++i)
            {
                Transform item;
                // Coin and silver icons take the child slots after the items, at index i plus the
                // item count.
                if (i + itemIdArray.Length >= transform.childCount)
                {
                    item = Object.Instantiate<Transform>(TempItem);
                    item.SetParent(transform);
                }
                else
                    item = transform.GetChild(i + itemIdArray.Length);
                item.FindChildByName("ChipFlag").gameObject.SetActive(false);
                item.gameObject.SetActive(true);
                item.localPosition = Vector3.zero;
                item.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                SpriteRenderer sprite = item.GetComponent<SpriteRenderer>();
                sprite.color = new Color(1, 1, 1, 1f);
                // The first coinCount icons use image 4040 and the rest use 4000.
                int imageId = i < coinCount ? 4040 : 4000;
                sprite.sprite = ImageLoad.Instance.NewSprite(DropItemManager.GetItemSprite(imageId));
                Sequence mySequence = DOTween.Sequence().SetId("BossDropItemSequence");
                float h = Random.Range(minPopupHight, maxPopupHight);
                float w = Random.Range(left, right);
                float delay = Random.Range(0.3f, 1.2f);
                // After a random 0.3 to 1.2 s delay the icon rises to h in 0.2 s, and when that
                // rise completes a fall to y of -5 follows.
                mySequence.Append(
                        item.DOLocalMoveY(h, 0.2f).SetDelay(delay).SetEase(Ease.OutCubic)
                ); // 移动到位置
                // Join runs the sideways move to w alongside the rise instead of after it.
                mySequence.Join(item.DOLocalMoveX(w, 0.8f));
                mySequence.Insert(delay + 0.2f, item.DOLocalMoveY(-5f, 1f).SetEase(Ease.InCubic));
                yield return null;
            }
        }
        void ExitSpaceGetDropItemsAction()
        {
            // The tagged sequences are killed without completing, so the icons stop where they
            // are. The group is then placed 5 units above the player.
            DOTween.Kill("BossDropItemSequence", false);
            transform.position = RoleController.Instance.transform.position + new Vector3(0f, 5f, 0f);
            SpecialSpaceBase<BossSpace>.Instance.ExitSpaceGetDropItemsAction -= ExitSpaceGetDropItemsAction;
            // Stopping by name before restarting keeps only one follow loop running.
            StopCoroutine("ItemFollowRoleIE");
            StartCoroutine("ItemFollowRoleIE");
        }
        private IEnumerator ItemFollowRoleIE()
        {
            yield return new WaitForSeconds(0.8f);
            float followTime = 2f;
            float curTime = 0;
            bool isMoveParent = true;
            // These are lerp factors for each axis, and z closes in fastest.
            Vector3 followSpeed = new Vector3(8, 3f, 16f);
            while (curTime < followTime)
            {
                // Time counts only fixed steps that are not paused, because the pause wait below
                // adds nothing to curTime.
                curTime += Time.fixedDeltaTime;
                Vector3 targetPos = RoleController.Instance.transform.position + new Vector3(0.8f, 0.6f, -1f);
                if (isMoveParent)
                {
                    // In the first phase the whole group eases toward a point next to the player.
                    // Once it is within 3 units, the second phase pulls each child in on its own.
                    if (Vector3.Distance(transform.position, targetPos) < 3f)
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
                    for (int i = 0; i < transform.childCount; ++i)
                    {
                        // A child within 0.4 units is hidden before the move check, so it stops
                        // moving on that step.
                        if (Vector3.Distance(transform.GetChild(i).position, targetPos) < 0.4f)
                            transform.GetChild(i).gameObject.SetActive(false);
                        if (transform.GetChild(i).gameObject.activeInHierarchy)
                            transform.GetChild(i).position = Vector3.Lerp(transform.GetChild(i).position, targetPos, 12 * Time.fixedDeltaTime);
                    }
                }
                yield return new WaitForFixedUpdate();
                while (isPause)
                    yield return new WaitForFixedUpdate();
            }

            // After about 2 s, any child still showing is hidden. Deactivating the group also
            // unsubscribes from pause through OnDisable.
            for (int i = 0; i < transform.childCount; ++i)
                transform.GetChild(i).gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns a point on a circle in the XY plane with theta in radians: radius 2 and theta
        /// π/2 give center plus (0, 2, 0).
        /// </summary>
        private Vector3 CalculateAngleToPoint(Vector3 center, float radius, float theta)
        {
            Vector3 pos = new Vector3(center.x + radius * Mathf.Cos(theta), center.y + radius * Mathf.Sin(theta), 0);
            return pos;
        }
    }
}
