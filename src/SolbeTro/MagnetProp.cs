/*
 * On pickup, plays the magnet voice and turns on a large magnet. The duration is 10 scaled by the
 * prop-time and magnet-time bonuses added together, so bonuses of 0.2 and 0.3 give 10 * 1.5 = 15.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 获得磁铁
    /// </summary>
    public class MagnetProp : PropsBase
    {
        public override void GetItem()
        {
            base.GetItem();
            float duration = 10 * (1 + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Addition_prop_time) + GameInfo.Instance.PropertyAdd.GetPercentAdd(PropertyAddType.Occultbuff_magnet_time));
            AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_Citie);
            RoleController.Instance.Magnet(duration, MagnetCheck.MagnetColliderType.Large, true);
        }
    }
}
