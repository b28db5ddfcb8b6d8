/*
 * A breakable obstacle that, when touched, killed or struck by a final hit, gives mission, coin,
 * score, HP and MP bonuses from the property table. It then fires a kill-helper sweep, plays a
 * break effect, sound and animation, and recycles itself 0.56 s later. BeKill and FinalHit both
 * call GetItem, so every path gives the same rewards.
 */
using DG.Tweening;
using UnityEngine;

namespace SolbeTro {
    public class KillHelperObs : ObstacleBase {

        public float KillDuration = 0.2f;
        public float killDistanse = 3;

        public override void Init() {
            base.Init();
            Animator ani = GetComponentInChildren<Animator>();
            if (ani != null) {
                ani.SetTrigger("IdleTrigger");
            }
        }

        public override KillType BeKill() {
            GetItem();
            return KillType.None;
        }

        public override void FinalHit() {
            GetItem();
        }

        public override void GetItem() {
            base.GetItem();
            // Each bonus is a float from the property table cut down to an int, e.g. a coin bonus
            // of 2.9 adds 2.
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.BreakSnowmanCounts++;
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_coin_snowman);
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_score_snowman);
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp += (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_hp_snowman);
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurMp += (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_mp_snowman);
            // A zero distance falls back to a duration of 0.2 s and a distance of 4 instead of the
            // fields.
            if (killDistanse == 0)
            {
                KillHelperCheck.Instance.KillHelperTrriger(0.2f, 4, Vector3.zero, false, false, true);
            }
            else
            {
                KillHelperCheck.Instance.KillHelperTrriger(KillDuration, killDistanse, Vector3.zero, false, false, true);
            }
            RunscenePSMgr.Instance.PlayItemEffect(transform.position, "SW_shixiang", 4f, false);
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_ShiXiang);
            Animator ani = GetComponentInChildren<Animator>();
            if (ani != null) {
                ani.SetTrigger("BreakTrigger");
            }
            // Recycle runs 0.56 s after the break trigger has been set.
            Invoke("Recycle", 0.56f);
        }
    }
}
