/*
 * Finds an Animator on itself or a child at Awake and fires its victory trigger on request.
 */
using UnityEngine;



namespace SolbeTro
{
    public class FairyAnimator : MonoBehaviour
    {
        Animator anim;

        private void Awake()
        {
            anim = GetComponentInChildren<Animator>();
        }


        public void Victory() {

            anim.SetTrigger("VictoryTrriger");
        }
    }
}
