/*
 * Loads one material config asset from Resources on first access and indexes its materials by
 * name, so callers such as the dress manager can fetch a material by string through
 * Instance.GetDressMat.
 */
using System.Collections.Generic;
using UnityEngine;


namespace SolbeTro
{
    public class DressMatConfig : ScriptableObject
    {
        public List<Material> DressMatList;

        static DressMatConfig instance;

        static Dictionary<string, Material> DressMatDic;

        public static DressMatConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<DressMatConfig>("Config/DressMatConfig");

                    // The name index is static and is built only here, on the first Instance call;
                    // Dictionary.Add throws if two listed materials share a name.
                    DressMatDic = new Dictionary<string, Material>();
                    foreach (var item in instance.DressMatList)
                    {
                        DressMatDic.Add(item.name, item);
                    }
                }
                return instance;
            }
        }

        public Material GetDressMat(string matName)
        {
            if (DressMatDic.ContainsKey(matName))
            {
                return DressMatDic[matName];
            }
            else
            {
                Debug.LogError("there is no dress material named : " + matName);
                return null;
            }
        }


    }
}
