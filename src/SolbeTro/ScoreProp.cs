/*
 * Collectible score items. On pickup, the score value is read from CollectionPropModel by
 * propertyId and added to both the current score and the pickup score. Then, depending on
 * scorePropType, the role plays its score particle, one of two score sounds plays and a mission
 * counter for that kind of item goes up.
 */
using UnityEngine;
using CustomET;
using SolbeTro;

namespace SolbeTro
{
    /// <summary>
    /// 各关卡里神秘的公共道具，有冰星星，六彩立方，企鹅汪汪朵朵，
    /// </summary>
    public class ScoreProp : PropsBase
    {
        public enum ScorePropType
        {
            Small_StarIce,

            Middle_ColorfulCube,
            Large_Gonggong,
            Large_ColorfulStar,
            Large_Duoduo
        }
        public ScorePropType scorePropType;


        public override void Init()
        {
            base.Init();
        }

        public override void GetItem()
        {
            base.GetItem();
            //收集加分
            GameInfo.Instance.AccountCheck.CurScore += Singleton<CollectionPropModel>.Instance.GetCount(propertyId);
            GameInfo.Instance.AccountCheck.PickupScore += Singleton<CollectionPropModel>.Instance.GetCount(propertyId);
            switch (scorePropType)
            {
                // The small and middle types use the G_GetScore sound; the three large types use
                // G_GetHightScore.
                case ScorePropType.Small_StarIce:
                    RoleController.Instance.rolePartical.PlayGetScoreParticle();
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.G_GetScore);
                    MonoSingletonBase<GameInfo>.Instance.MissionCheck.Collect_S_StarCounts++;
                    break;
                case ScorePropType.Middle_ColorfulCube:
                    RoleController.Instance.rolePartical.PlayGetScoreParticle();
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.G_GetScore);
                    MonoSingletonBase<GameInfo>.Instance.MissionCheck.Collect_M_CubeCounts++;
                    break;
                case ScorePropType.Large_ColorfulStar:
                    RoleController.Instance.rolePartical.PlayGetScoreParticle();
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.G_GetHightScore);
                    MonoSingletonBase<GameInfo>.Instance.MissionCheck.Collect_L_ColorfulStarCounts++;
                    break;
                // Large_Gonggong and Large_Duoduo both add to Collect_L_PenguinCounts, so the two
                // types share one mission counter.
                case ScorePropType.Large_Gonggong:
                    RoleController.Instance.rolePartical.PlayGetScoreParticle();
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.G_GetHightScore);
                    MonoSingletonBase<GameInfo>.Instance.MissionCheck.Collect_L_PenguinCounts += 1;
                    break;
                case ScorePropType.Large_Duoduo:
                    RoleController.Instance.rolePartical.PlayGetScoreParticle();
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.G_GetHightScore);
                    MonoSingletonBase<GameInfo>.Instance.MissionCheck.Collect_L_PenguinCounts += 1;
                    break;
            }
        }

    }
}
