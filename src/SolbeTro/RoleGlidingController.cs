/*
 * Drives the character's glide. Gliding sets a touch flag, and TouchGlidingLogic starts a glide
 * only when the cooldown has run out, UpdateCanGliding allows it, and the character is in the
 * reward space or is falling after a second jump. While gliding, LogicGliding pushes the shared
 * RoleController vertical move delta up toward a ceiling that follows the camera. Releasing the
 * touch ends the glide and restarts the cooldown. The IsGliding setter switches the animation,
 * skateboard, particle and magnet effects on and off, and setting CanGliding to false forces
 * IsGliding to false.
 */
using UnityEngine;

namespace SolbeTro
{
	public class RoleGlidingController : MonoBehaviour
	{
		//是否触发过滑行 松手滑行一次
		public bool isTouchGliding = false;

		//滑行状态
		private bool isGliding = false;
		private bool canGliding = true;

		//滑行最大高度
		private float maxGlidingY;

		//悬浮度
		public float curFloatage = 0.05f;
		public float maxFloatage = 1.0f;

		//最大滑行高度
		public float maxGlidingHeigh = 1f;

		//相对于摄像机的滑行高度
		public float relativeGlidingHeigh = 0.4f;

		//滑行时 踩板面cd
		private float cdTime = 0.3f;

		public RoleGlidingController Init()
		{

			return this;
		}
		public void UpdateCDTime()
		{
			if(cdTime > 0)
			{
				// It stops decreasing once it is no longer positive, so it can end slightly below
				// zero: 0.01 minus a 0.016 frame gives -0.006, which still passes the <= 0 check.
				cdTime -= Time.deltaTime;
				return;
			}
		}
		public void UpdateCanGliding()
		{
			if(Singleton<SkateModel>.Instance.GetCurSkate() == null
                || MonoSingletonBase<GameInfo>.Instance.isBossSpace
                || MonoSingletonBase<GameInfo>.Instance.isEnlargeSpace
                || MonoSingletonBase<GameInfo>.Instance.isSpecialSpaceDisappear
                || RoleController.Instance.isSling
                || !RoleController.Instance.isEndSling
                || RoleController.Instance.isGotoTarget
                || RoleController.Instance.isHanging
                || RoleController.Instance.isDying
                || MonoSingletonBase<GameInfo>.Instance.IsWin)
			{
				// Going through the property here also ends any glide in progress.
				CanGliding = false;
			}
			else
			{
				CanGliding = true;
			}
		}

		public void LogicGliding()
		{
			SetGlidingY();

			// Below the ceiling, lift grows by curFloatage per call until it reaches maxFloatage,
			// so with 0.05 and 1.0, twenty calls from zero reach the cap; at or above the ceiling
			// the vertical motion is zeroed, which holds the height.
			if (transform.position.y < maxGlidingY)
			{
				if (RoleController.Instance.moveDelta.y >= maxFloatage)
				{
					RoleController.Instance.moveDelta.y = maxFloatage;
				}
				else
				{
					RoleController.Instance.moveDelta.y += curFloatage;
				}
			}
			else
			{
				RoleController.Instance.moveDelta.y = 0.0f;
			}
		}

		public void SetGlidingY()
		{
			maxGlidingY = CameraFollow.instace.transform.position.y + maxGlidingHeigh;
		}
		/* 触屏滑行 */
		public void TouchGlidingLogic()
		{
			if (isTouchGliding)
			{
				if (!IsGliding  && cdTime <= 0 && CanGliding)
				{
					// 二段跳后
					if (MonoSingletonBase<GameInfo>.Instance.isRewardSpace
						|| (RoleController.Instance.curJumpCount >= 2 && RoleController.Instance.moveDelta.y <= 0))
					{
						RoleController.Instance.animatorManager.IsGlide = true;
						RoleController.Instance.skateboardMgr.Glide();
						if (MonoSingletonBase<GameInfo>.Instance.isRewardSpace)
						{
							RoleController.Instance.animatorManager.SetSpeed(1.3f);
							RoleController.Instance.Magnet(true, false, MagnetCheck.MagnetColliderType.Large);
							RoleController.Instance.rolePartical.FlyParticle(true);
						}
						else
						{
							RoleController.Instance.Magnet(true, false, MagnetCheck.MagnetColliderType.Middle);
							RoleController.Instance.rolePartical.PlayGlidingParticle(true);
						}
						IsGliding = true;
						// Zeroing the vertical delta lets LogicGliding build lift from rest.
						RoleController.Instance.moveDelta.y = 0;
					}
				}
			}
			else
			{
				if (IsGliding)
				{
					// The cooldown restarts only when a release actually ends an active glide.
					cdTime = 0.3f;
					IsGliding = false;
				}
			}
		}

		//处理状态
		public bool IsGliding
		{
			get
			{
				return isGliding;
			}
			set
			{
				//触发变回
				if (isGliding == true && value == false)
				{
					if (MonoSingletonBase<GameInfo>.Instance.isRewardSpace)
					{
						RoleController.Instance.animatorManager.SetSpeed(1f);
						RoleController.Instance.rolePartical.FlyParticle(false);
						if (RoleController.Instance.timeMagnet <= 0)
						{
							RoleController.Instance.Magnet(false, true, MagnetCheck.MagnetColliderType.Large);
						}
					}
					else
					{
						RoleController.Instance.animatorManager.IsGlide = false;
						RoleController.Instance.skateboardMgr.HideSkateboard();
						RoleController.Instance.rolePartical.PlayGlidingParticle(false);
						if (RoleController.Instance.timeMagnet <= 0)
						{
							RoleController.Instance.Magnet(false, true, MagnetCheck.MagnetColliderType.Large);
						}
					}


				}
				//触发
				else if (value == true)
				{
					RoleController.Instance.animatorManager.IsGlide = true;

					RoleController.Instance.skateboardMgr.ShowSkatebaord();

				}

				isGliding = value;
			}
		}

		public bool CanGliding
		{
			get
			{
				return canGliding;
			}
			set
			{
				canGliding = value;
				if (!value)
				{
					IsGliding = false;
				}
			}
		}
		//滑行开关事件绑定
		public void Gliding(bool isTrue)
		{
			//游戏暂停就不能滑行了
			if (MonoSingletonBase<GameInfo>.Instance.IsPause)
			{
				// Pausing clears the flag, so the next TouchGlidingLogic call ends any active
				// glide.
				isTouchGliding = false;
				return;
			}
			isTouchGliding = isTrue;
		}
	}

}
