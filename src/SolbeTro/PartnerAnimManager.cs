/*
 * Fires named triggers on the partner's child Animator. Init must run first because anim is
 * assigned only there. Enter does nothing.
 */
using UnityEngine;

namespace SolbeTro
{
    public class PartnerAnimManager : MonoBehaviour
    {
        private Animator anim;

        public void Init()
        {
            anim = GetComponentInChildren<Animator>();
        }

        public void Enter()
        {

        }

        public void Fly()
        {
            anim.SetTrigger("FlyTrigger");
        }

        public void Attack()
        {
            anim.SetTrigger("AttackTrigger");
        }

        public void Run()
        {
            anim.SetTrigger("RunTrigger");
        }
    }
}
