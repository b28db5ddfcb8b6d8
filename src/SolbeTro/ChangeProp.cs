/*
 * Pickup that starts a change wave of its configured type through the role controller, playing a
 * coin-change voice line first only for the coin and silver types.
 */
using UnityEngine;

namespace SolbeTro
{
    public class ChangeProp : PropsBase
    {

        /// <summary>
        /// Set per prefab; decides whether the voice line plays and is passed unchanged to
        /// RoleController.ChangeWave.
        /// </summary>
        public ChangeToCheck.ChangeType changeType;

        // Use this for initialization
        public override void Init()
        {
            base.Init();
            if (GameInfo.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Occultbuff_silver2coin))
            {
                if (changeType == ChangeToCheck.ChangeType.ToSliver)
                {
                }
            }
        }
        public override void GetItem()
        {
            base.GetItem();

            if (changeType == ChangeToCheck.ChangeType.ToCoin || changeType == ChangeToCheck.ChangeType.ToSliver)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Changecoin);
            }

            RoleController.Instance.ChangeWave(changeType);
        }
    }
}
