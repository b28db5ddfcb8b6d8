/*
 * Trigger volume that reacts when a Player-tagged collider enters. It fires the animator's
 * "SpreadTrigger" if enter is set, or its "Reset" trigger otherwise.
 */
using UnityEngine;

namespace SolbeTro
{
    public class TengPathProp : MonoBehaviour
    {
        public Animator anim;
        public bool enter = true;
        void OnTriggerEnter(Collider col)
        {
            // Other colliders are ignored, and so is every entry when no Animator is assigned.
            if (col.CompareTag("Player") && anim != null)
            {
                if (enter)
                {
                    anim.SetTrigger("SpreadTrigger");
                }
                else
                {
                    anim.SetTrigger("Reset");
                }
            }
            
        }
    }
}
