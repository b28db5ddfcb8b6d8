/*
 * Builds a floating name panel over each main-scene system object and records whether each system
 * is unlocked. Init reads four parallel tables by the same index, so STrans must list the objects
 * in matching order and hold at most seven entries. IsSystemOpen later reads the lock state back
 * from each panel's HintLock.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolbeTro
{
    public class MainSystemMgr : MonoSingletonBase<MainSystemMgr>
    {
        public GameObject ObjPanel;
        public GameObject ObjPanel1;

        public List<Transform> STrans = new List<Transform>();
        /// <summary>
        /// Panel heights, names and lock hints, indexed by system.
        /// </summary>
        private List<float> SHigh = new List<float>() { 0.68f, 1f, 1.24f, 1.43f, 0.74f, 0.74f, -0.2f };
        private List<string> SNames = new List<string>() { "幸运时刻", "时 装", "陀 螺", "滑 板", "成 就", "世界之窗", "极 限" };
        private List<string> SLockStrs = new List<string>() { string.Empty, "战胜第1关开启", "战胜第2关开启", "战胜第3关开启", string.Empty, "第5关金冠开启", "战胜第7关开启" };
        //系统开启条件,关卡：类型
        private int[,] OpenCondition = new int[7, 2] { { 0, 0 }, { 1, 1 }, { 2, 1 }, { 3, 1 }, { 0, 0 }, { 5, 3 }, { 7, 1 } };
        private void Awake()
        {
            Init();
        }

        public override void Init()
        {
            for (int i = 0; i < STrans.Count; i++)
            {
                // Index 6 uses the second panel prefab and a different offset, and keeps that
                // prefab's own icon and texts.
                GameObject panel = Instantiate(i==6?ObjPanel1:ObjPanel);
                panel.name = "3DNamePanel";
                Transform panelTran = panel.transform;
                panelTran.SetParent(STrans[i]);
                panelTran.localPosition = new Vector3(0, SHigh[i], -0.38f);
                if (i == 6)
                {
                    panelTran.localPosition = new Vector3(-0.56f, SHigh[i], -0.12f); 
                }
                // Level 0 means always open. Otherwise the system opens once that level's type
                // reaches the required value; for example, index 5 needs level 5 at type 3 or
                // above.
                if (OpenCondition[i,0] == 0 || Singleton<SelectLevelModel>.Instance.GetLevelType(OpenCondition[i,0]) >= OpenCondition[i,1])
                {
                    panelTran.Find("HintLock").gameObject.SetActive(false);
                }
                if (i == 6)
                {
                    continue;
                }
                // Icon names are numbered from 1; for example, index 2 loads imagesystem03.
                panelTran.Find("Icon").GetComponent<SpriteRenderer>().sprite = ImageLoad.Instance.NewSprite("imagesystem0" + (i + 1));
                panelTran.Find("Text").GetComponent<EasyFontTextMesh>().Text = SNames[i];
                panelTran.Find("HintLock/Text").GetComponent<EasyFontTextMesh>().Text = SLockStrs[i];
            }
        }

        public bool IsSystemOpen(string systemName)
        {
            for (int i = 0; i < STrans.Count; i++)
            {
                if (STrans[i].name == systemName)
                {
                    // A system is open when Init hid its lock hint; a name not found in STrans
                    // counts as closed.
                    return !STrans[i].Find("3DNamePanel/HintLock").gameObject.activeSelf;
                }
            }
            return false;
        }
    }
}
