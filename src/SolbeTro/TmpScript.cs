/*
 * Survives scene loads and, on every GUI pass, draws a red size-20 label at the top-left showing
 * PayControlJsonData.useDefault.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 使用默认数据的时候开着，不然看不出来用的是什么数据
    /// </summary>
    public class TmpScript : MonoBehaviour
    {
        void Start()
        {
            DontDestroyOnLoad(gameObject);
        }


        void OnGUI()
        {
            // This changes the shared skin's label style, so other GUI.Label calls using the same
            // skin also draw red at size 20.
            GUI.skin.label.normal.textColor = new Color(1, 0, 0, 1);
            GUI.skin.label.fontSize = 20;
            GUI.Label(new Rect(10, 10, 2000, 200), "IsUseDefaultData:" + PayControlJsonData.useDefault);
        }
    }
}
