/*
 * Base of the trigger points laid on the road (colliders tagged "RoadTriggerPoint"). The role's
 * OnTriggerEnter and OnTriggerExit hand its CharacterController to TriggerPointEnter and
 * TriggerPointExit; they do nothing here, so each kind of point says what happens.
 */
using UnityEngine;

namespace SolbeTro
{
    public class RoadTriggerPointBase : MonoBehaviour
    {
        public virtual void TriggerPointEnter(CharacterController character)
        {
        }

        public virtual void TriggerPointExit(CharacterController character)
        {
        }
    }
}
