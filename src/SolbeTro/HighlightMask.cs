/*
 * Darkens everything but one target UI element with four reusable panels and points a looping
 * animated hand at it. Start must run before any ShowGuideHand call, because it builds the hidden
 * placeholder target, the four panels in listMask and the hand. ShowGuideHand places the panels
 * around the target through SetM, which also stores pos, startPos and endPos for SetHand and
 * Shouz, and it hooks TouchButton to the target's click. That tap hides mask and hand, saves
 * lastPos and raises TouchButtonEvent. SetMaskOld and the int-typed ShowGuideHand instead build
 * new panels and a new hand under a chosen parent, replacing the ones the fields refer to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SolbeTro;
using DG.Tweening;

namespace SolbeTro
{
    public class HighlightMask : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it refers to the most recently awakened instance.
        /// </summary>
        public static HighlightMask Instance;
        /// <summary>
        /// Where the hand starts: Nomal appears at its loop start at once, MiddlePosToPos glides in
        /// from this object's local origin, and LastPosMoveToPos glides in from where the previous
        /// guide's hand began.
        /// </summary>
        public enum ShowType {
            Nomal,
            MiddlePosToPos,
            LastPosMoveToPos
        }

        /// <summary>
        /// Hand start of the last dismissed guide, saved on a tap or a page change and read by
        /// LastPosMoveToPos.
        /// </summary>
        Vector2 lastPos = Vector2.zero;
        /// <summary>
        /// Target centre in this object's local space, written by SetM.
        /// </summary>
        Vector2 pos;//图片位置
        /// <summary>
        /// Hand loop start, 100 right and 100 down from pos.
        /// </summary>
        Vector2 startPos;//图片位置
        /// <summary>
        /// Relative offset for the hand's yoyo, not an absolute position.
        /// </summary>
        Vector2 endPos;//图片位置
        bool haveLastHand;
        public GameObject mask;
        public GameObject xinShouZhiYing;
        public GameObject SelectGo;

        List<GameObject> listMask = new List<GameObject>();
        /// <summary>
        /// Hides the inherited gameObject property, so inside this class the name means the current
        /// guide target, which TouchButton compares clicks against.
        /// </summary>
        private GameObject gameObject;
        GameObject maskWait;

        GameObject handEffect;
        GameObject handeShouzhi;
        GameObject gameObjectSelect;
        string nowPage;
        /// <summary>
        /// True while a mask-less guide is up; it makes Update dismiss the guide once the UI page
        /// differs from nowPage.
        /// </summary>
        bool justHand = false;
        /// <summary>
        /// Side lengths of each mask panel, used both to size the panels in CreateMask and to
        /// offset them in SetM.
        /// </summary>
        private int w = 1000;
        private int h = 1000;
        private void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // Placeholder target for ShowGuideHand(Vector2); its RectTransform size sets the size
            // of the highlighted area, and it is parked at (2000, 2000) whenever it is not in use.
            gameObjectSelect = GameObjectExtendUtil.AddChildToParent(transform.gameObject, Instantiate(SelectGo));
            gameObjectSelect.transform.localPosition = new Vector2(2000, 2000);
            CreateMask();
            CreateHand();
        }

        void CreateMask()
        {
            // A sized template that is cloned four times and then destroyed, so every panel shares
            // the w by h size.
            GameObject go = Instantiate(mask);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
            GameObject top = GameObjectExtendUtil.AddChildToParent(transform.gameObject, Instantiate(go));//上
            GameObject bottom = GameObjectExtendUtil.AddChildToParent(transform.gameObject, Instantiate(go));//下
            GameObject right = GameObjectExtendUtil.AddChildToParent(transform.gameObject, Instantiate(go));//右
            GameObject left = GameObjectExtendUtil.AddChildToParent(transform.gameObject, Instantiate(go));//左
            listMask.Clear();
            listMask.Add(top);
            listMask.Add(bottom);
            listMask.Add(right);
            listMask.Add(left);
            Destroy(go);
            ShowMask(false);
        }


        void CreateHand()
        {
            GameObject go = new GameObject();
            Image img = go.AddComponent<Image>();
            // ImageLoad keeps only the text after the last slash, so this looks up the atlas
            // sprite named shouzhi.
            img.sprite = ImageLoad.Instance.NewSprite("GameUI/shouzhi");

            handEffect = GameObjectExtendUtil.AddChildToParent(transform.gameObject, Instantiate(xinShouZhiYing));
            handeShouzhi = GameObjectExtendUtil.AddChildToParent(transform.gameObject, go);
            // The hand must not catch raycasts, or it could swallow the tap meant for the target
            // underneath.
            img.raycastTarget = false;

            ShowHand(false);
        }
        public void ShowGuideHand(GameObject go, ShowType type = ShowType.Nomal,bool haveMask = true,float waitTime = 0)
        {
            // A positive delay reruns this method from a coroutine with the delay dropped.
            if (waitTime > 0)
            {
                StartCoroutine(WaitToShow(go,type,haveMask,waitTime));
                return;
            }
            gameObject = go;
            // Without a mask the current page is remembered, so Update can remove the hand when
            // the player leaves that page.
            justHand = !haveMask;
            if (!haveMask)
            {
                nowPage = MonoSingletonBase<ContextMgr>.Instance.UI.Page;
            }
            SetM(go, haveMask);
            SetHand(pos,type);
            // Added on every call; TouchButton removes it again only when the matching target is
            // tapped.
            EventTriggerListener.Get(go).onClick += TouchButton;            
        }
       
        public void ShowGuideHand(Vector2 vec, ShowType type = ShowType.Nomal, bool haveMask = true)
        {
            // Moves the placeholder to vec so that a spot with no button can still be highlighted,
            // using the placeholder's size.
            gameObjectSelect.transform.localPosition = vec;
            ShowGuideHand(gameObjectSelect, type, haveMask);
        }

        IEnumerator WaitToShow(GameObject go, ShowType type = ShowType.Nomal, bool haveMask = true, float waitTime = 0) {

            yield return new WaitForSeconds(waitTime);
            ShowGuideHand(go, type, haveMask);
        }

        void SetM(GameObject go, bool isShow)
        {
            // The panels are first moved to the target's world position, so their localPosition
            // then gives the target centre in this object's space, which is stored as pos.
            float x = go.transform.position.x;
            float y = go.transform.position.y;
            float width = go.GetComponent<RectTransform>().rect.width;
            float height = go.GetComponent<RectTransform>().rect.height;
            listMask[0].transform.position = new Vector3(x, y, 0);
            listMask[1].transform.position = new Vector3(x, y, 0);
            listMask[2].transform.position = new Vector3(x, y, 0);
            listMask[3].transform.position = new Vector3(x, y, 0);
            pos = listMask[0].transform.localPosition;
            startPos= pos + new Vector2(100, -100);
            endPos = new Vector2(-50,50);
            // Each w by h panel is offset from the centre by half the target size and, for three
            // of them, by a whole panel size. For a target at local (0, 0) that is 200 by 100: top
            // goes to (-100, 50), bottom to (100, -950), right to (-900, -1050) and left to
            // (-1100, -50).
            listMask[0].transform.localPosition = new Vector2(listMask[0].transform.localPosition.x - width / 2, listMask[0].transform.localPosition.y + height / 2f);
            listMask[1].transform.localPosition = new Vector2(listMask[1].transform.localPosition.x + width / 2, listMask[1].transform.localPosition.y + height / 2 - h);
            listMask[2].transform.localPosition = new Vector2(listMask[2].transform.localPosition.x + width / 2 - w, listMask[2].transform.localPosition.y - height / 2 - h);
            listMask[3].transform.localPosition = new Vector2(listMask[3].transform.localPosition.x - width / 2 - w, listMask[3].transform.localPosition.y - height / 2);
            ShowMask(isShow);
        }

        void SetHand(Vector2 pos, ShowType type)
        {
            // The animations read the startPos and pos fields that SetM has just written, so SetM
            // must run first.
            switch (type) {
                case ShowType.Nomal:
                    Shouz();
                    break;
                case ShowType.MiddlePosToPos:
                    handeShouzhi.SetActive(true);
                    handeShouzhi.transform.localPosition = new Vector2(0, 0);
                    // Glides to the loop start over one second after a half-second delay, then
                    // begins the loop.
                    handeShouzhi.transform.DOLocalMove(startPos, 1f).SetEase(Ease.OutQuad).SetDelay(0.5f).OnComplete(() =>
                    {
                        Shouz();
                    });
                    break;
                case ShowType.LastPosMoveToPos:
                    handeShouzhi.SetActive(true);
                    handeShouzhi.transform.localPosition = new Vector2(lastPos.x, lastPos.y);
                    handeShouzhi.transform.DOLocalMove(startPos, 1f).SetEase(Ease.OutQuad).SetDelay(0.5f).OnComplete(() =>
                    {
                        Shouz();
                    });
                    break;
            }

        }



        /// <summary>
        /// The effect sits on the target centre, while the hand starts at startPos and yoyos by
        /// endPos forever. With pos at (0, 0), the hand swings between (100, -100) and (50, -50).
        /// </summary>
        void Shouz()
        {
            handEffect.transform.localPosition = new Vector2(pos.x, pos.y);
            handeShouzhi.transform.localPosition = new Vector2(pos.x, pos.y);
            handeShouzhi.transform.localPosition = startPos;
            // ShowHand(false) kills this endless loop; blendable relative moves add up, so a
            // second loop started without that would stack its offset on top.
            handeShouzhi.transform.DOBlendableLocalMoveBy(endPos, 0.5f).SetLoops(-1, LoopType.Yoyo);
            ShowHand(true);
        }


        public void SetMaskOld(GameObject go, GameObject mask = null,GameObject parentNode =null,bool haveHand = false,int handType = 1,bool haveMask = true,string page ="")
        {
            // Builds a new set of four panels under parentNode, or under this object when it is
            // null, instead of reusing the ones from CreateMask. listMask is repointed to them, so
            // ShowMask and DestoryMask act on the new set.
            gameObject = go;
            nowPage = page;
            justHand = !haveMask;
            GameObject BaseNode = parentNode;
            if (BaseNode == null)
            {
                BaseNode = this.transform.gameObject;
            }
            //遮罩大小
            int width = 1000;
            int height = 1000;
            //按钮位置
            float x = go.transform.position.x;
            float y = go.transform.position.y;
            //按钮大小
            float bw = go.GetComponent<RectTransform>().rect.width;
            float bh = go.GetComponent<RectTransform>().rect.height;

            if (mask == null)
            {
                mask = this.mask;
            }
            GameObject go1 = Instantiate(mask);
            go1.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);

            //创建遮罩
            GameObject top = GameObjectExtendUtil.AddChildToParent(BaseNode, Instantiate(go1));//上
            GameObject bottom = GameObjectExtendUtil.AddChildToParent(BaseNode, Instantiate(go1));//下
            GameObject right = GameObjectExtendUtil.AddChildToParent(BaseNode, Instantiate(go1));//右
            GameObject left = GameObjectExtendUtil.AddChildToParent(BaseNode, Instantiate(go1));//左
            top.transform.position = new Vector3(x, y, 0);
            bottom.transform.position = new Vector3(x, y, 0);
            right.transform.position = new Vector3(x, y, 0);
            left.transform.position = new Vector3(x, y, 0);
            // Local centre of the target, read before the offsets are applied and passed to the
            // hand below.
            Vector2 pos = top.transform.localPosition;
            top.transform.localPosition = new Vector2(top.transform.localPosition.x - bw / 2, top.transform.localPosition.y + bh / 2f);
            bottom.transform.localPosition = new Vector2(bottom.transform.localPosition.x + bw / 2, bottom.transform.localPosition.y + bh / 2 - height);
            right.transform.localPosition = new Vector2(right.transform.localPosition.x + bw / 2 - width, right.transform.localPosition.y - bh / 2 - height);
            left.transform.localPosition = new Vector2(left.transform.localPosition.x - bw / 2 - width, left.transform.localPosition.y - bh / 2);
            listMask.Clear();
            listMask.Add(top);
            listMask.Add(bottom);
            listMask.Add(right);
            listMask.Add(left);
            //手指指引
            if(haveHand) {
                // Creates a new hand and effect under BaseNode, replacing the references held in
                // handEffect and handeShouzhi.
                ShowGuideHand(BaseNode, handType, pos);
            }
            EventTriggerListener.Get(go).onClick += TouchButton;

            //不需要黑遮罩则销毁
            if (!haveMask)
            {
                DestoryMask();
            }
            //销毁中间生成的
            Destroy(go1);

        }

        //外部调用前等待time在调用
        public void SetMaskWaitChoose(float waitTime, GameObject go, GameObject mask = null, GameObject parentNode = null, bool haveHand = false, int handType = 1)
        {
            StartCoroutine(WaitToSetChooseMask(waitTime, go, mask, parentNode, haveHand, handType));
        }

        IEnumerator WaitToSetChooseMask(float waitTime, GameObject go, GameObject mask = null, GameObject parentNode = null, bool haveHand = false, int handType = 1) {

            GameObject parentGo = parentNode;
            if (parentGo == null)
            {
                parentGo = transform.gameObject;
            }
            if (mask == null)
            {
                mask = this.mask;
            }
            // Covers the wait with a single 1000 by 1000 panel placed at (-500, -500).
            maskWait = GameObjectExtendUtil.AddChildToParent(parentGo, Instantiate(mask));//遮罩
            maskWait.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 1000);
            maskWait.transform.localPosition = new Vector3(-500, -500, 0);
            yield return new WaitForSeconds(waitTime);
            // Targets the first child of go rather than go itself; the waiting panel is destroyed
            // only after SetMaskOld has built the new panels.
            SetMaskOld(go.transform.GetChild(0).gameObject, mask, parentNode, haveHand, handType);
            Destroy(maskWait);
        }

        /// <summary>
        /// Types 1 to 4 turn the hand by 0, 90, 180 or 270 degrees, place it 100 units diagonally
        /// from pos and yoyo it 50 units back toward pos. For example, type 2 with pos (10, 20)
        /// starts at (110, 120) and swings to (60, 70). Any other type leaves v1 and v2 at zero, so
        /// the hand sits at node's local origin and moves by nothing.
        /// </summary>
        public void ShowGuideHand(GameObject node, int type, Vector2 pos)//0指向1：左下2右下3右上4左上
        {
            GameObject go = new GameObject();
            Image img = go.AddComponent<Image>();
            img.sprite = ImageLoad.Instance.NewSprite("GameUI/shouzhi");
            
            handEffect = GameObjectExtendUtil.AddChildToParent(node, Instantiate(xinShouZhiYing));
            handeShouzhi = GameObjectExtendUtil.AddChildToParent(node, go);
            handEffect.transform.localPosition = new Vector2(pos.x,pos.y);
            handeShouzhi.transform.localPosition = new Vector2(pos.x, pos.y);
            img.raycastTarget = false;
            //手指动作
            Vector2 v1 = new Vector2();
            Vector2 v2 = new Vector2();
            switch(type) {
                case 1:
                    v1 = pos + new Vector2(100, -100f);
                    v2 = new Vector2(-50, 50);
                    break;
                case 2:
                    go.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                    v1 = pos + new Vector2(100, 100f);
                    v2 = new Vector2(-50, -50);
                    break;
                case 3:
                    go.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                    v1 = pos + new Vector2(-100, 100f);
                    v2 = new Vector2(50, -50);
                    break;
                case 4:
                    go.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
                    v1 = pos + new Vector2(-100, -100f);
                    v2 = new Vector2(50, 50);
                    break;
            }

            go.transform.localPosition = v1;
            go.transform.DOBlendableLocalMoveBy(v2, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        private void Update()
        {
            // Runs only for mask-less guides. Once the page changes, it does the same cleanup as a
            // tap without raising TouchButtonEvent, and it also clears GuideControl's IsGuiding.
            if (justHand && MonoSingletonBase<ContextMgr>.Instance.UI.Page != nowPage)
            {
                gameObjectSelect.transform.localPosition = new Vector2(2000,2000);
                EventTriggerListener.Get(gameObjectSelect).onClick -= TouchButton;
                if (gameObject != null)
                {
                    EventTriggerListener.Get(gameObject).onClick -= TouchButton;
                }
                lastPos = startPos;
                ShowMask(false);
                ShowHand(false);
                justHand = false;
                nowPage = string.Empty;
                GuideControl.Instance.IsGuiding = false;
            }
        }
        private void TouchButton(GameObject go)
        {
            // Only the current target counts; other buttons that still carry this handler are
            // ignored.
            if (go == gameObject)
            {
                if (go == gameObjectSelect)
                {
                    // Parks the placeholder back at (2000, 2000) after it has been tapped.
                    go.transform.localPosition = new Vector2(2000, 2000);
                }
                EventTriggerListener.Get(go).onClick -= TouchButton;
                // Saved so that a following LastPosMoveToPos guide starts its hand where this one
                // began.
                lastPos = startPos;
                ShowMask(false);
                ShowHand(false);
                if (TouchButtonEvent != null)
                {
                    TouchButtonEvent(go);
                }
            }
        }
        public delegate void DataChangeHandle<T>(T gameObject);
        public event DataChangeHandle<GameObject> TouchButtonEvent;
        /// <summary>
        /// Hides the mask and hand but leaves the click handler on the target.
        /// </summary>
        public void RemoveMask()
        {
            ShowMask(false);
            ShowHand(false);
        }

        void ShowMask(bool isShow)
        {
            for (int i = listMask.Count - 1; i >= 0; i--)
            {
                listMask[i].SetActive(isShow);
            }
        }

        void ShowHand(bool isShow)
        {
            if (isShow == false)
            {
                // Kills the hand's tweens, completing them first, so the looping move does not
                // keep running while the hand is hidden.
                handeShouzhi.transform.DOKill(true);
            }
            handEffect.SetActive(isShow);
            handeShouzhi.SetActive(isShow);
        }

        public void DestoryMask()
        {
            for (int i = listMask.Count - 1; i >= 0; i--)
            {
                Destroy(listMask[i]);
            }
            listMask.Clear();
        }
        /// <summary>
        /// Destroys only the hand and effect that the fields currently point to.
        /// </summary>
        public void DestoryHand()
        {
            Destroy(handEffect);
            Destroy(handeShouzhi);
        }
    }
}
