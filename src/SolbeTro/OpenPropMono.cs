/*
 * UI box that hides its ps object whenever it is enabled. ShowPs turns it off and back on, so
 * anything that starts on enable runs again even if it was active.
 */
using SolbeTro;
using UnityEngine;

namespace SolbeTro
{
    public class OpenPropMono : UIBoxMono
    {
        public GameObject ps;

        public OpenPropMono()
        {
        }

        public override void Show(object o = null)
        {
            base.Show(o);
        }

        private void OnEnable()
        {
            this.ps.gameObject.SetActive(false);
        }

        public void ShowPs()
        {
            ps.gameObject.SetActive(false);
            ps.gameObject.SetActive(true);
        }
    }
}
