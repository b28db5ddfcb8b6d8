/*
 * On enable, shows one copy of BindObj under BindTran and shows BindTran too; the copy is made on
 * first enable and reused after that. Disabling hides only the copy.
 */
using UnityEngine;

namespace SolbeTro
{
    public class ShowBind : MonoBehaviour
    {
        public Transform BindTran;

        public GameObject BindObj;

        GameObject obj;

        void Awake()
        {

        }

        void OnEnable()
        {
            if (obj == null)
            {
                obj = Instantiate(BindObj);
                obj.name = BindObj.name;
                obj.transform.SetParent(BindTran, false);
                obj.transform.SetLayerRecursive(20);
            }
            obj.SetActive(true);
            BindTran.gameObject.SetActive(true);
        }

        void OnDisable()
        {
            if (obj) obj.SetActive(false);
        }

    }
}
