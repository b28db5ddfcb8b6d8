/*
 * A thin wrapper that drives the boss's child Animator through named triggers, a move-direction
 * bool and playback speed. Init must be called before any other method, because it is what finds
 * the Animator, and it returns this so calls can be chained.
 */
using UnityEngine;

namespace SolbeTro {
    public class MonsBossAnim : MonoBehaviour
    {
        [HideInInspector]
        public Animator Anim;
        
        public MonsBossAnim Init()
        {
            Anim = GetComponentInChildren<Animator>();
            return this;
        }

        public void StartMove()
        {
            Anim.SetTrigger("RunTrriger");
        }
        
        public void MoveForward()
        {
            // True means moving forward, and MoveBack sets the same bool to false.
            Anim.SetBool("IsMoveForward", true);
        }
        
        public void MoveBack()
        {
            Anim.SetBool("IsMoveForward", false);
        }
        
        public void Behit()
        {
            Anim.SetTrigger("BehitTrriger");
        }
        
        public void Show(int index)
        {
            // Index 0 plays the first show animation and any other value plays the second.
            if(index == 0)
            {
                Anim.SetTrigger("Show1Trriger");
            }
            else
            {
                Anim.SetTrigger("Show2Trriger");
            }
        }

        public void Faint()
        {
            Anim.SetTrigger("FaintTrriger");
        }
        
        public void SetSpeed(float speed)
        {
            // Sets the Animator's playback speed: 0 freezes it and 1 is normal.
            Anim.speed = speed;
        }
    }
    
}
