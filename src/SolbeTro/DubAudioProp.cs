/*
 * Plays the sound named by audioId, turned into a SoundName with ToEnum, when the role picks up
 * this item. Nothing plays when audioId is empty.
 */
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    public class DubAudioProp : ItemBase
    {
        public string audioId;
        public bool limitId;
        public int limitedRoleId;
        public override void GetItem()
        {
            if (audioId != string.Empty)
            {
                // With limitId set, the sound plays only when the current role's Id differs from
                // limitedRoleId and the role skill is not in the Zhuanjia change form.
                if (limitId)
                {
                    if (RoleModel.Instance.GetCurRoleInfo().Id != limitedRoleId && RoleController.Instance.roleSkill.curChangeName != RoleSkill.ChangeRoleName.Zhuanjia)
                    {
                        AudioManger.Instance.PlaySound(audioId.ToEnum<AudioManger.SoundName>());
                    }
                }
                else
                {
                    AudioManger.Instance.PlaySound(audioId.ToEnum<AudioManger.SoundName>());
                }
            }
        }
    }
}
