/*
 * Stores the loading type in GlobalVarMgr and the back-UI name in SceneInMgr, then loads the scene
 * named Loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SolbeTro
{
    public class LoadSceneManager
    {
        public static void LoadScene(LoadingType type, string UIName = "")
        {
            GlobalVarMgr.loadingSceneType = type;
            MonoSingletonBase<SceneInMgr>.Instance.SetBackUI(UIName);
            SceneManager.LoadScene("Loading");
        }
    }
}
