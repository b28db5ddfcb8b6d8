/*
 * Guide step for a new role. Show toggles the panel together with GuideControl's guiding flag and
 * points the guide hand at the panel's Button. Tapping that button sets level 5 and test role 5,
 * closes the guide and starts the selected level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Slash.Unity.DataBind.Core.Presentation;
using Slash.Unity.DataBind.Core.Data;
using LitJson;

namespace SolbeTro
{
    public class GuideNewRoleUI : MonoBehaviour
    {
        Button button;
        void Awake()
        {
            button = transform.Find("Button").GetComponent<Button>();
            EventTriggerListener.Get(button.gameObject).onClick += TouchButton;
        }

        void Start()
        {
            
        }
        public void Show(bool isShow)
        {
            transform.gameObject.SetActive(isShow);
            GuideControl.Instance.IsGuiding = isShow;
            if (isShow)
            {
                GuideControl.Instance.scHighlightMask.ShowGuideHand(button.gameObject, HighlightMask.ShowType.Nomal, true, 0f);
            }
        }

        void TouchButton(GameObject go)
        {
            if (go == button.gameObject)
            {
                Singleton<SelectLevelModel>.Instance.SetCurLevel(5);
                Singleton<RoleModel>.Instance.SetRoleForTest(5,true);
                // Hidden before ToGo so that IsGuiding is already false when the level starts.
                Show(false);
                MonoSingletonBase<ContextMgr>.Instance.SelectLevel.ToGo();
            }
        }
    }
}
