/*
 * The shared enter and exit sequence for special spaces, generic over the subclass so each one
 * gets its own static Instance, set in Awake. EnterSpace checks the role, sets the common flags
 * and starts IEEnter, which stashes the shields and shows the space's background. ExitSpace starts
 * IEExitEffect, which returns the role to its saved spot on the main track, drops it from above
 * and restores the shields. All three subclasses override the four virtual members, call the base
 * versions, and set originalRolePos in their IEEnter.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Slash.Unity.DataBind.Core.Data;
using SolbeTro;

namespace SolbeTro
{
    public class SpecialSpaceBase<T> : MonoBehaviour where T : SpecialSpaceBase<T>
    {
        public static T Instance;

        public GameObject backgroundGO;
        public ParticleSystem beginEnd;
        public float SpaceTime = 80f;

        /// <summary>
        /// The role is held at this offset above originalRolePos for the first frames after exit,
        /// so (3, 0, 0) becomes (3, 5, 0).
        /// </summary>
        protected Vector3 playerAboveVec = new Vector3(0, 5, 0);
        protected Vector3 originalRolePos;
        /// <summary>
        /// 进入空间前玩家所处的状态
        /// </summary>
        protected bool isShield;
        protected bool isOneceShield;
        /// <summary>
        /// Assigned only in EnterSpace, so ExitSpace and both coroutines need EnterSpace to have
        /// run first.
        /// </summary>
        protected RoleController RoleCtrl;

        /// <summary>
        /// Cleared on each entry; BossSpace sets it so that only one exit path is taken per visit.
        /// </summary>
        protected bool exitLock;

        #region 待重载函数

        #region 公有方法
        void Awake()
        {
            Instance = (T)this;
        }

        public virtual bool EnterSpace()
        {
            RoleCtrl = RoleController.Instance;
            // Entry is refused, with no state changed, while the role is dead or flying.
            if (RoleCtrl.isDead || RoleCtrl.isFly)
                return false;

            MonoSingletonBase<GameInfo>.Instance.isSpecialSpace = true;
            exitLock = false;
            RoleCtrl.isTouchJump = false;
            RoleCtrl.isTouchAttack = false;
            RoleCtrl.SetActorSkin(false);
            beginEnd.gameObject.SetActive(true);
            beginEnd.Play();

            // Stopping by name first drops any IEEnter still running from an earlier entry.
            StopCoroutine("IEEnter");
            StartCoroutine("IEEnter");
            return true;
        }

        public virtual void ExitSpace()
        {
            beginEnd.gameObject.SetActive(true);
            beginEnd.Play();
            RoleCtrl.SetActorSkin(false);

            StopCoroutine("IEExitEffect");
            StartCoroutine("IEExitEffect");
        }
        #endregion

        #region 协程
        protected virtual IEnumerator IEEnter()
        {
            // Shield states are saved and switched off for the space, and restored at the end of
            // IEExitEffect.
            isShield = RoleCtrl.isShield;
            isOneceShield = RoleCtrl.isOneceShield;
            RoleCtrl.isShield = false;
            RoleCtrl.isOneceShield = false;
            RoleCtrl.rolePartical.ShieldParticle(false);


            // Two 0.3 s waits: the space appears after the first, and the role stops and reappears
            // after the second.
            yield return new WaitForSeconds(0.3f);
            gameObject.SetActive(true);
            backgroundGO.SetActive(true);
            BackgroundControllor.Instance.ShowSpecailSpaceBG(true);
            yield return new WaitForSeconds(0.3f);
            RoleCtrl.isStopRun = true;
            RoleCtrl.SetActorSkin(true);
            beginEnd.gameObject.SetActive(false);

        }

        protected virtual IEnumerator IEExitEffect()
        {
            yield return new WaitForSeconds(0.5f);

            RoleCtrl.transform.position = originalRolePos;
            backgroundGO.SetActive(false);
            // Recycles the special track; switching CurSectionList then reactivates the main one.
            SectionMgr.Instance.SpecialSpaceSectionList.RecycleSectionList();
            SectionMgr.Instance.CurSectionList = SectionMgr.Instance.MainSectionList;
            BackgroundControllor.Instance.ShowSpecailSpaceBG(false);
            CameraFollow.instace.FocusOnPlayer(originalRolePos);

            RoleCtrl.isStopRun = false;
            RoleCtrl.isTouchJump = false;
            RoleCtrl.isTouchAttack = false;
            MonoSingletonBase<GameInfo>.Instance.isSpecialSpace = false;
            RoleCtrl.animatorManager.SetSpeed(1f);
            RoleCtrl.SetActorSkin(true);
            beginEnd.gameObject.SetActive(false);
            CameraFollow.instace.isCanMove = false;

            // Pins the role above its saved spot for four frames before the Drop2 animation.
            for (int i = 0; i < 4; i++)
            {
                RoleCtrl.transform.position = originalRolePos + playerAboveVec;

                yield return 0;
            }

            RoleCtrl.animatorManager.Drop2();
            yield return new WaitForSeconds(0.2f);

            AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_Game);

            CameraFollow.instace.isCanMove = true;
            RoleCtrl.ChangeWave(ChangeToCheck.ChangeType.ToSliver);
            // Clears vertical movement and refills the jump count, so the drop starts from rest
            // with all jumps available.
            RoleCtrl.moveDelta.y = 0;
            RoleCtrl.curJumpCount = RoleCtrl.maxJumpTimes;

            // Both checks can fire; each turns only its own shield back on.
            if (isShield)
            {
                RoleCtrl.isShield = true;
                RoleCtrl.rolePartical.ShieldParticle(true);
            }
            if (isOneceShield)
            {
                RoleCtrl.isOneceShield = true;
                RoleCtrl.rolePartical.ShieldParticle(true);
            }

        }
        #endregion
        #endregion
    }
}
