/*
 * Pickup that plays a transform voice line and changes the role into roleName for a duration
 * scaled by the prop-time bonus.
 */
using UnityEngine;

namespace SolbeTro
{
    public class ChangeRoleProp : PropsBase
    {
        public RoleSkill.ChangeRoleName roleName;

        // Use this for initialization
        public override void Init()
        {
            base.Init();
        }

        public override void GetItem()
        {
            base.GetItem();
            AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Bianshen);
            // The duration is 120 times one plus the percent bonus: if GetPercentAdd returns 0.25,
            // this gives 150.
            RoleController.Instance.roleSkill.ChangeToOtherRole(roleName, 120 * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Addition_prop_time)));
        }
    }
}
