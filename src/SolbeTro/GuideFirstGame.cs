/*
 * A first-game guide step that highlights the level-select ToGo button. Awake finds that button
 * and the main-menu go button by fixed paths under "Canvas". Start subscribes TouchEvent to
 * GuideControl's highlight mask, and OnDisable unsubscribes. Show(true) applies the mask only
 * while ContextMgr reports the "SelectLevelUI" page.
 */
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SolbeTro
{
    public class GuideFirstGame : GuideBase
    {
        GameObject mainUIButton, selectUIButon;


        void Awake()
        {
            GameObject canvas = GameObject.Find("Canvas");
            // The lookups assume the Canvas hierarchy holds these exact paths, otherwise Find
            // returns null and .gameObject throws.
            mainUIButton = canvas.transform.Find("MainUI/Main/RightPanel/btngo").gameObject;
            selectUIButon = canvas.transform.Find("SelectLevelUI/SelectLevel/RightPanel/Bottom/ToGo").gameObject;
        }

        void Start()
        {
            GuideControl.Instance.scHighlightMask.TouchButtonEvent += TouchEvent;
        }

        public override void Show(bool isShow)
        {
            // A repeated show request is ignored, while a false request always clears the flag.
            if (this.isShow && isShow)
            {
                return;
            }
            this.isShow = isShow;
            if (isShow && MonoSingletonBase<ContextMgr>.Instance.UI.Page == "SelectLevelUI")
            {
                // Masks the screen so that the level-select button is highlighted, passing this
                // object as the third argument.
                GuideControl.Instance.scHighlightMask.SetMaskOld(selectUIButon, null, this.transform.gameObject);
            }

        }

        private void TouchEvent(GameObject go)
        {
            if (go == selectUIButon)
            {

            }
        }

        void OnDisable()
        {

            GuideControl.Instance.scHighlightMask.TouchButtonEvent -= TouchEvent;
        }
    }

}
