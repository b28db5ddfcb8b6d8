/*
 * Switches a child Animator between idle and move by setting its IdleTrigger or MoveTrigger. The
 * Animator is looked up once, in Awake.
 */
using UnityEngine;
using SolbeTro;

namespace SolbeTro
{
    public class HangPropAnim : MonoBehaviour 
    {
        Animator anim;

        void Awake()
        {
            anim = GetComponentInChildren<Animator>();
        }

        /// <summary>
        /// If no Animator was found, Idle and Move only log a message and do not throw.
        /// </summary>
        public void Idle()
        {
            if (anim != null)
            {
                anim.SetTrigger("IdleTrigger");
            }
            else
            {
                Debug.Log("hang prop animator is null");
            }
        }

        public void Move()
        {
            if (anim != null)
            {
                anim.SetTrigger("MoveTrigger");
            }
            else
            {
                Debug.Log("hang prop animator is null");
            }
        }
        
    }
}
