/*
 * A sling over the road (a trigger tagged "RoadTriggerPoint"): the role that reaches it is taken
 * up to hang below slingObj (RoleController.GoSling) until a jump flings it off by jumpDelta.
 */
using UnityEngine;

namespace SolbeTro
{
    public class SlingTriggerPoint : RoadTriggerPointBase
    {
        public Transform slingObj;
        public Vector3 jumpDelta;

        public override void TriggerPointEnter(CharacterController character)
        {
            RoleController.Instance.GoSling(slingObj, jumpDelta);
        }
    }
}
