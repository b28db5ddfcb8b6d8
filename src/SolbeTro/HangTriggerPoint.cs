/*
 * A rope over the road (a trigger tagged "RoadTriggerPoint"): the role that reaches it hangs from
 * it (RoleController.Hang), pulled by acceleration meanwhile, and a jump takes it off by jumpDelta;
 * leaving the rope lets the role go (HangExit).
 */
using UnityEngine;

namespace SolbeTro
{
    public class HangTriggerPoint : RoadTriggerPointBase
    {
        public Vector3 jumpDelta;
        public Vector3 acceleration;

        public override void TriggerPointEnter(CharacterController character)
        {
            RoleController.Instance.Hang(jumpDelta, acceleration);
        }

        public override void TriggerPointExit(CharacterController character)
        {
            RoleController.Instance.HangExit();
        }
    }
}
