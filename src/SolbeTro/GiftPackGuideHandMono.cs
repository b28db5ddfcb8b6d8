/*
 * Shows an animated pointing hand under this object whenever it is enabled. Each call wipes the
 * children and builds a new hand Image at this transform's position. It then offsets and rotates
 * the hand by type and loops a back-and-forth tween, which is killed before the next rebuild.
 */
using CustomET;
using DG.Tweening;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    /// <summary>
    /// 引导手势，礼包界面的引导手势
    /// </summary>
    public class GiftPackGuideHandMono : MonoBehaviour
    {
        /// <summary>
        /// 位移动画对象
        /// </summary>
        DG.Tweening.Tweener t;
        /// <summary>
        /// 动画类型
        /// </summary>
        public int type = 1;

        private void OnEnable()
        {
            ShowGuideHand(type);
        }
        /// <summary>
        /// 显示手势图标
        /// </summary>
        /// <param name="type"></param>
        public void ShowGuideHand(int type)
        {
            // The old tween is killed first so it stops driving the previous hand object, which is
            // removed next.
            if (t != null) t.Kill();
            GameObjectExtendUtil.RemoveAllChildren(gameObject);
            GameObject guideHandObj = new GameObject();
            guideHandObj.name = "hand";
            Image image = guideHandObj.AddComponent<Image>();
            image.sprite = ImageLoad.Instance.NewSprite("GameUI/shouzhi");
            GameObjectExtendUtil.AddChildToParent(gameObject, guideHandObj);
            guideHandObj.transform.position = transform.position;
            // Raycasts are turned off so the hand doesn't block taps on whatever lies beneath it.
            guideHandObj.GetComponent<Image>().raycastTarget = false;
            guideHandObj.GetComponent<Image>().SetNativeSize();
            Vector2 targetPos = new Vector2();
            Vector2 motionRange = new Vector2();
            Vector2 originPos = guideHandObj.transform.localPosition;
            // Each case starts the hand offset diagonally and swings it half way back. For
            // example, type 1 with origin (0,0) starts at (100,-100) and moves toward (50,-50).
            // Any type other than 1 to 4 leaves targetPos and motionRange at zero, so the hand
            // sits at local (0,0) without moving.
            switch (type)
            {
                //左上
                case 1:
                    targetPos = originPos + new Vector2(100, -100);
                    motionRange = new Vector2(-50, 50);
                    break;
                //右上
                case 2:
                    guideHandObj.transform.localEulerAngles = new Vector3(0, 0, 90);
                    targetPos = originPos + new Vector2(100, 100);
                    motionRange = new Vector2(-50, -50);
                    break;
                //右下
                case 3:
                    guideHandObj.transform.localEulerAngles = new Vector3(0, 0, 180);
                    targetPos = originPos + new Vector2(-100, 100);
                    motionRange = new Vector2(50, -50);
                    break;
                //左下
                case 4:
                    guideHandObj.transform.localEulerAngles = new Vector3(0, 0, 270);
                    targetPos = originPos + new Vector2(-100, -100);
                    motionRange = new Vector2(50, 50);
                    break;
            }
            guideHandObj.transform.localPosition = targetPos;
            // A loop count of -1 repeats forever, and Yoyo reverses direction on each 0.5 s leg.
            t = guideHandObj.transform.DOBlendableLocalMoveBy(motionRange, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
