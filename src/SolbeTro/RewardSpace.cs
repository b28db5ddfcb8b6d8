/*
 * A reward special space where the role dashes on a skateboard along a separate track at 2.5 times
 * the original run speed. It uses the shared enter and exit sequence, setting the awake hold and
 * isRewardSpace on entry and clearing them at the end of IEExitEffect. The callback handed to the
 * boss UI leaves through GameController.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SolbeTro;

namespace SolbeTro
{
    public class RewardSpace : SpecialSpaceBase<RewardSpace>
    {
        float speedRatio = 2.5f;
        #region 公有方法

        public override bool EnterSpace()
        {
            if (base.EnterSpace())
            {
                HpController.Instance.SetAwakeHold(true);
                MonoSingletonBase<GameInfo>.Instance.isRewardSpace = true;
                CameraFollow.instace.cameraPosOffset = new Vector3(-0.8f, 0, 0);
                // The x follow speed is 3 × 2.5 = 7.5.
                CameraFollow.instace.ChangeFollowSpeed(new Vector3(3f * speedRatio, 12f, 4f));
                PartnerController.Instance.HidePartner();

                return true;
            }
            return false;
        }

        public override void ExitSpace()
        {
            // Hides the skateboard used for the dash.
            RoleCtrl.skateboardMgr.HideSkateboard();
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = 0f;
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = true;
            CameraFollow.instace.RecoverFollowSpeed(0);
            CameraFollow.instace.cameraPosOffset = new Vector3(0, 0, 0);
            CameraFollow.instace.isCanMove = false;

            base.ExitSpace();
        }

        #endregion

        #region 协程部分

        protected override IEnumerator IEEnter()
        {
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = true;
            AudioManger.Instance.StopMusic();

            originalRolePos = RoleCtrl.transform.position;
            // The camera is focused with the role at x 0, then the role is moved to x 4, so it
            // starts 4 units ahead of the focus point.
            RoleCtrl.transform.localPosition = new Vector3(0f, 2f, 0f);
            CameraFollow.instace.FocusOnPlayer(RoleCtrl.transform.position);
            RoleCtrl.transform.localPosition = new Vector3(4f, 2f, 0f);
            SectionMgr sm = SectionMgr.Instance;
            sm.InitSpecialSpaceSectionList(sm.RewardID, sm.RewardStartPos, sm.RewardColDis);

            MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed = MonoSingletonBase<GameInfo>.Instance.curRunSpeed;
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = 0f;

            yield return base.IEEnter();
            AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_Battle_BIG);
            // The Dash animation and the skateboard dash take the place of the Run animation the
            // enlarged space uses.
            RoleCtrl.animatorManager.Dash();
            RoleCtrl.skateboardMgr.Dash();
            RoleCtrl.RewardSpaceBorn();

            // When the boss UI calls back, the exit is routed through GameController.
            GameUIControl.Instance.ShowBossUI(true, SpaceTime, 0.8f, new System.Action(() =>
            {
                GameController.Instance.ExitReardSpace();
             }));

            yield return new WaitForSeconds(0.8f);
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = false;
            RoleCtrl.isStopRun = false;
            // The speed is origRunSpeed × 2.5, so 6 gives 15; the tmpRunSpeed saved above is
            // restored in IEExitEffect.
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = MonoSingletonBase<GameInfo>.Instance.origRunSpeed * speedRatio;
        }

        protected override IEnumerator IEExitEffect()
        {
            yield return base.IEExitEffect();

            RoleCtrl.ExitSpecialSpace();
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = false;
            PartnerController.Instance.ReshowPartner();
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed;
            MonoSingletonBase<GameInfo>.Instance.isRewardSpace = false;
            // Released last, after the speed and flags are restored.
            HpController.Instance.SetAwakeHold(false);
        }
        #endregion
    }
}
