/*
 * Opens and closes windows from the Winss list by index and runs one shared finishCallBack when a
 * window closes. OpenWin passes its obj and act arguments to the window's data-bound context, if
 * the window has one. CloseWin runs the callback at once or after the given delay. The page
 * argument must be a valid index into Winss.
 */
using Devdog.InventorySystem.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class WinManager : MonoSingletonBase<WinManager>
    {
        public Action finishCallBack;
        public List<UIWindow> Winss = new List<UIWindow>();
        void Awake()
        {
            Init();
        }

        public override void Init()
        {


        }

        // Use this for initialization
        void Start()
        {

        }

        public void OpenWin(int page, object obj = null, Action act = null)
        {
            // A window that is already visible is hidden first, so opening it again restarts it
            // rather than being ignored.
            if (Winss[page].isVisible)
            {
                Winss[page].Hide();
            }
            Winss[page].Show();
            var contextHolder = Winss[page].GetComponent<Slash.Unity.DataBind.Core.Presentation.ContextHolder>();
            if (contextHolder != null)
            {
                var context = contextHolder.Context as Slash.Unity.DataBind.Core.Data.Context;
                if (context != null) 
                {
                    context.Update(obj,act);
                }
                    
            }
        }

        public void CloseWin(int page, float delayTime = 0)
        {
            if (delayTime > 0)
            {
                Winss[page].Hide(delayTime);
            
                // Stops a delayed callback still pending from an earlier close, so only the latest
                // delay fires. Both calls use the string form, which StopCoroutine needs in order
                // to match.
                StopCoroutine("DoFinishCallBack");
                StartCoroutine("DoFinishCallBack",delayTime);
            }
            else 
            {
                Winss[page].Hide();
                DoFinishCallBack();
            }
        }

        IEnumerator DoFinishCallBack(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            DoFinishCallBack();
        }

        void DoFinishCallBack()
        {
            if (finishCallBack != null)
            {
                finishCallBack();
                // Cleared after the call, so each assigned callback runs at most once.
                finishCallBack = null;
            }
        }

        void Update()
        {

        }
    }
}
