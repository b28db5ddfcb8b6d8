/*
 * On every enable, shows a portrait on this object's Image. On the RoleUI page or in RunScene it
 * uses the current role's PalyerFullIcon config entry, otherwise the current partner's second
 * icon, resolved through ImageLoad, which yields null for an unknown name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class SetRoleSprite : MonoBehaviour
    {
        private Sprite iconSprite;
        private string iconPath;

        private void OnEnable()
        {
            if (ContextMgr.Instance.UI.Page == "RoleUI" || Application.loadedLevelName == "RunScene")
            {
                iconPath = DBMgr.Instance.GetConfigDic("RoleData")[RoleModel.Instance.CurRoleId]["PalyerFullIcon"];
            }
            else {
                iconPath = PartnerModel.Instance.GetCurPartner().Icons[1];
            }
            iconSprite = ImageLoad.Instance.NewSprite(iconPath);
            GetComponent<Image>().sprite = iconSprite;
        }
    }
}
