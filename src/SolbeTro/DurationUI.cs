/*
 * Shows timed item effects. Add flies the item's icon from the player's screen position into the
 * UI, and when that flight ends it starts IEDuration for the time left. IEDuration puts a copy of
 * the template item under the content node, named by the item id, and drains its mask fill as the
 * time runs down, blinking near the end, then destroys it. The coroutines run on this component,
 * so Unity stops them when its object is deactivated.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace SolbeTro
{
    public class DurationUI : MonoBehaviour
    {
        GameObject node;
        GameObject item;
        Image icon;  

        void Awake()
        {
            node = transform.FindChild("Viewport/Content").gameObject;
            item = transform.FindChild("Viewport/Temp/Item").gameObject;
            icon = item.transform.FindChild("Icon").GetComponent<Image>();
        }

        public void Show(bool isShow)
        {
            transform.gameObject.SetActive(isShow);
        }


        /// <summary>
        /// 显示道具的持续时间
        /// </summary>
        /// <param name="id">道具ID</param>
        /// <param name="time">持续时间</param>
        public void Add(int id, float time)
        {
            //飞入动画
            float moveTime = 0.5f;
            Vector3 pos = RoleController.Instance.transform.position;
            Vector2 movePos = GameObjectExtendUtil.WorldToScenePoint(pos);
            //创建一个道具图片
            GameObject moveGo = GameObjectExtendUtil.AddChildToParent(GameUIControl.Instance.gameObject, new GameObject());
            Image img = moveGo.AddComponent<Image>();
            img.sprite = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[id]["Icon"]);
            moveGo.transform.localPosition = movePos;
            // The flight and the shrink to 0.2 both take moveTime, and the remaining duration is
            // time minus that: time 10 leaves 9.5 s on the bar, and time 0.5 or less adds no
            // entry.
            moveGo.transform.DOLocalMove(new Vector2(0, -200), moveTime);
            moveGo.transform.DOScale(new Vector3(.2f, .2f, .2f), moveTime).OnComplete(()=> { 
                //动画播放完成后，修改道具
                moveGo.SetActive(false);
                GameObject.Destroy(moveGo);
                float remainingTime = time - moveTime;
                if (remainingTime > 0)
                {
                    StartCoroutine(IEDuration(id, remainingTime));
                }
            });
        }

        IEnumerator IEDuration(int id,float time)
        {
            // An older entry for the same id is only hidden, so the new entry takes its place in
            // view.
            for (int i = 0, c = node.transform.childCount; i < c; i++)
            {
                if (node.transform.GetChild(i).name == id.ToString())
                {
                    node.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            GameObject go = node.AddChildToParent(GameObject.Instantiate(item));
            go.name = id.ToString();
            Image img = go.transform.FindChild("Icon").GetComponent<Image>();
            Image imgMask = img.transform.FindChild("Mask").GetComponent<Image>();
            img.sprite = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[id]["Icon"]);
            imgMask.fillAmount = 1;
            float fullTime = time;
            go.SetActive(true);
            // Stops once the remaining time is no more than one frame; while the game is paused
            // the loop waits without counting down.
            while (time > Time.deltaTime)
            {
                while (GameInfo.Instance.IsPause)
                {
                    yield return null;
                }
                time -= Time.deltaTime;
                imgMask.fillAmount = time / fullTime;
                // Below 30% the mask is toggled every frame, which makes it blink; with fullTime
                // 9.5 this starts once less than 2.85 s remain.
                if (imgMask.fillAmount < .3f)
                {
                    if (imgMask.IsActive())
                    {
                        imgMask.gameObject.SetActive(false);
                    }
                    else
                    {
                        imgMask.gameObject.SetActive(true);
                    }
                }
                yield return null;
            }
            go.SetActive(false);
            GameObject.Destroy(go);
        }
    }
}
