/*
 * Passes the settings screen's and the Escape key's requests to the Android activity: exit the
 * game, or show the publisher's other games. The activity does the work (its own exit dialog or
 * page); where there is no activity the call is dropped.
 */
using UnityEngine;

namespace SolbeTro
{
    public class AndroidIFConnecter : Singleton<AndroidIFConnecter>
    {
        private AndroidJavaClass ajc;
        private AndroidJavaObject ajo;

        public void ExitGame()
        {
            Debug.Log("ExitGame");
            CallActivity("exitGame");
        }

        public void MoreGame()
        {
            Debug.Log("MoreGame");
            CallActivity("moreGame");
        }

        private void CallActivity(string methodName)
        {
            try
            {
                if (ajc == null)
                {
                    ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }
                if (ajo == null)
                {
                    ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                }
                ajo.Call(methodName);
            }
            catch { }
        }
    }
}
