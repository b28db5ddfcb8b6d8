/*
 * Shows and hides equipment meshes under the first child of this object according to a list of
 * dress entries, and swaps in named materials from DressMatConfig.
 */
using CustomET;
using System.Collections.Generic;
using UnityEngine;


namespace SolbeTro
{
    public class RoleDressManager : MonoBehaviour
    {
        private void Awake()
        {
        }

        public void InitRoleDress(List<DressInfo> list)
        {
            Dictionary<string, string> tempDic = new Dictionary<string, string>();

            foreach (var item in list)
            {
                // Each model string is a mesh name, optionally followed by '|' and a material
                // name: 'ZB_Hat|Red' maps ZB_Hat to Red, 'ZB_Hat' maps it to null; text after a
                // second '|' is ignored, and a repeated mesh name makes Add throw.
                string[] temp = item.model.Split('|');
                if (temp.Length > 1)
                {
                    tempDic.Add(temp[0], temp[1]);
                }
                else if (temp.Length > 0)
                {
                    tempDic.Add(temp[0], null);
                }
            }

            int cout = transform.GetChild(0).childCount;
            Transform rolemodels = transform.GetChild(0);
            for (int i = 0; i < cout; i++)
            {
                Transform temp = rolemodels.GetChild(i);

                // Only children whose names contain ZB_ are touched; those absent from the list
                // are hidden.
                if (temp.name.Contains("ZB_"))
                {
                    if (tempDic.ContainsKey(temp.name))
                    {
                        temp.gameObject.SetActive(true);
                        if (!string.IsNullOrEmpty(tempDic[temp.name]))
                        {
                            var _bm = temp.GetComponent<SkinnedMeshRenderer>();
                            _bm.material = DressMatConfig.Instance.GetDressMat(tempDic[temp.name]);
                        }
                    }
                    else
                    {
                        temp.gameObject.SetActive(false);

                    }
                }


            }
        }



    }
}
