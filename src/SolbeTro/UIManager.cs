/*
 * Scene-level UI singleton. It loads config on Awake, grabs the page context on Start and may open
 * the back UI and start menu music. It saves state when the app is paused or quits. Its static Tip
 * shows a message in window 0 of WinManager.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class UIManager : MonoSingletonBase<UIManager>
    {
        public Slash.Unity.DataBind.Core.Presentation.ContextHolder ContextHolder;
        public bool OpenMusic;

        UIContext Context;

        private static bool fristStartMusic = true;
        void Awake()
        {
            Init();
        }

        // Use this for initialization
        void Start()
        {
            // SetPage relies on this cast. Before Start runs, or if the holder's context is not a
            // UIContext, Context is null.
            Context = ContextHolder.Context as UIContext;
            if (OpenMusic)
            {
                SceneInMgr.Instance.OpenBackUI();
            }
            if (OpenMusic)
            {
                AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_UI);
            }
            
        }

        void startBgMusic()
        {
            AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_UI);
        }

        public override void Init()
        {
            ConfigData.Instance.Init();
        }
        public void SetPage(string page)
        {
            Context.SetPage(page);
        }

        public static void Tip(string text, Action finishCallBack = null)
        {
            // Replaces any callback still pending on WinManager, so only the latest tip's callback
            // runs when a window closes.
            MonoSingletonBase<WinManager>.Instance.finishCallBack = finishCallBack;
            MonoSingletonBase<WinManager>.Instance.OpenWin(0, text);
        }

        void Update()
        {
            // On Android the back button arrives as Escape, so pressing it leads to the platform
            // exit call.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                AndroidIFConnecter.Instance.ExitGame();
            }
        }

        public void Quit()
        {
            Debug.LogError("Quit");
            Application.Quit();
        }

        void OnApplicationPause(bool Status)
        {
            // Only pausing, not resuming, closes the database and saves role info, the same steps
            // taken on quit.
            if (Status == true)
            {
                DBMgr.Instance.Close();
                RoleModel.Instance.SaveInfoWhenOut();
                //暂停
            }
        }

        /// <summary>
        /// 程序结束时
        /// </summary>
        void OnApplicationQuit()
        {
            DBMgr.Instance.Close();
            RoleModel.Instance.SaveInfoWhenOut();
        }
    }
}
