/*
 * Wraps a child Animator for monsters: it sets move, attack, parry and death triggers, and it
 * freezes playback by saving the speed and setting it to zero.
 */
using UnityEngine;

namespace SolbeTro {
    public class MonsterAnimator : MonoBehaviour {

        private Animator anim;
        private float tempSpeed;

// Use this for initialization
        private void Awake() {
            anim = GetComponentInChildren<Animator>();
        }

        public void SetAnimPuaseState(bool pause)
        {
            if (pause)
            {
                // Stores the current speed so that unpausing restores it instead of assuming 1.
                tempSpeed = anim.speed;
                anim.speed = 0.0f;
            }
            else
            {
                anim.speed = tempSpeed;
            }
        }

        /// <summary>
        /// This property can only be written, and it sets the Animator's IsMoving bool.
        /// </summary>
        public bool IsMoving
        {
            set
            {
                anim.SetBool("IsMoving",value);
            }
        }

        public void ParryAction() {
            anim.SetTrigger("ParryTrriger");
        }

        public void Attack() {
            anim.SetTrigger("AttackTrriger");
        }

        public void Dead() {
            anim.SetTrigger("DieTrriger");
        }

        public void Move()
        {
            // IsMoving is set before the move trigger fires.
            IsMoving = true;
            anim.SetTrigger("MoveTrriger");
        }

    }
}
