/*
 * Remembers the page to reopen on returning, and is kept across scene loads.
 */
using UnityEngine;

namespace SolbeTro
{
	public class SceneInMgr : MonoSingletonBase<SceneInMgr> {

		public bool IsReturnFromSelectLevel;

		private string UiName = "MainUI";

	    private void Awake()
	    {
            Init();
		    DontDestroyOnLoad(this);
	    }
        public override void Init()
        {
            
        }

	    // Use this for initialization
		void Start ()
	    {
		    
		}

		public void SetBackUI(string uiName)
		{
		    // Null or empty names become MainUI only during a UI-scene load; otherwise they are
		    // stored as given.
		    if (GlobalVarMgr.loadingSceneType == LoadingType.type_UIScene && string.IsNullOrEmpty(uiName))
		    {
		        UiName = "MainUI";
                return;
            }
			UiName = uiName;
		}

		public void OpenBackUI()
		{
            MonoSingletonBase<UIManager>.Instance.SetPage (UiName);
			// Resetting after use means each stored page opens once.
			UiName = "MainUI";
        }
	}
}
