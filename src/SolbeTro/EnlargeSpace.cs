/*
 * An enlarged-role special space where the role runs a separate track at four times the original
 * run speed with a pulled-back camera. EnterSpace and IEEnter set the flag, camera and awake hold,
 * and park the current speed. The callback handed to the boss UI leaves through GameController;
 * ExitSpace and IEExitEffect then restore the camera, partner, saved speed and awake hold.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SolbeTro;

namespace SolbeTro
{
    public class EnlargeSpace : SpecialSpaceBase<EnlargeSpace>
    {

        /// <summary>
        /// Scales the run speed, the camera's x follow speed and the animation speed together.
        /// </summary>
        float speedRatio = 4f;

        #region 公有方法

        public override bool EnterSpace()
        {
            if (base.EnterSpace())
            {
                HpController.Instance.SetAwakeHold(true);
                MonoSingletonBase<GameInfo>.Instance.isEnlargeSpace = true;
                CameraFollow.instace.cameraPosOffset = new Vector3(1f, 2.5f, -7f);
                // With speedRatio 4 the x follow speed is 8.
                CameraFollow.instace.ChangeFollowSpeed(new Vector3(2 * speedRatio, 12, 4));
                PartnerController.Instance.HidePartner();

                return true;
            }
            return false;
        }

        public override void ExitSpace()
        {
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = 0f;
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = true;
            CameraFollow.instace.RecoverFollowSpeed(0f);
            CameraFollow.instace.cameraPosOffset = new Vector3(0, 0, 0);
            // The camera stays still through the exit; base IEExitEffect lets it move again after
            // the drop.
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
            RoleCtrl.transform.localPosition = new Vector3(0f, 0.84f, 0f);
            CameraFollow.instace.FocusOnPlayer(RoleCtrl.transform.position, CameraFollow.instace.cameraPosOffset);
            SectionMgr sm = SectionMgr.Instance;
            sm.InitSpecialSpaceSectionList(sm.EnlargeID, sm.EnlargeStartPos, sm.EnlargeColDis);
            MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed = MonoSingletonBase<GameInfo>.Instance.curRunSpeed;
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = 0f;
            RoleCtrl.animatorManager.Idle();

            yield return base.IEEnter();
            AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_Battle_BIG);
            RoleCtrl.SetActorSkin(true);
            RoleCtrl.EnlargeSpaceBorn();
            GameUIControl.Instance.ShowBossUI(true, SpaceTime, 0.8f, new System.Action(() =>
            {
                // The exit is routed through GameController rather than by calling ExitSpace here.
                GameController.Instance.ExitEnlargeSpace();
            }));

            yield return new WaitForSeconds(0.8f);
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = false;
            RoleCtrl.isStopRun = false;
            RoleCtrl.animatorManager.Run();
            // Uses origRunSpeed, not the saved speed: with origRunSpeed 5 the role runs at 20,
            // animated at 0.35 × 4 = 1.4.
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = MonoSingletonBase<GameInfo>.Instance.origRunSpeed * speedRatio;
            RoleCtrl.StartRun();
            RoleCtrl.animatorManager.SetSpeed(0.35f * speedRatio);
        }

        protected override IEnumerator IEExitEffect()
        {
            yield return base.IEExitEffect();

            RoleCtrl.ExitSpecialSpace();
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear = false;
            PartnerController.Instance.ReshowPartner();
            // Restores the speed parked in IEEnter.
            MonoSingletonBase<GameInfo>.Instance.curRunSpeed = MonoSingletonBase<GameInfo>.Instance.tmpRunSpeed;
            MonoSingletonBase<GameInfo>.Instance.isEnlargeSpace = false;
            // Released only at the very end of the exit effect, matching the hold taken in
            // EnterSpace.
            HpController.Instance.SetAwakeHold(false);
        }
        #endregion
    }
}
