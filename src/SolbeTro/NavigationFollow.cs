/*
 * Runs the same follow rules as CameraFollow for a separate transform, without shake or a camera
 * lookup. UpdatePos derives a target from the role's position and movement state and lerps toward
 * it per axis, while string-keyed DOTween tweens retime follow speed and glide the target height.
 * CameraMgr moves the main camera to this transform when its intro path ends and then sets
 * isCanMove false. After that, UpdatePos and AdjustCameraPosInstantly do nothing until the flag is
 * set again.
 */
using DG.Tweening;
using UnityEngine;

namespace SolbeTro
{
    public class NavigationFollow : MonoBehaviour
    {

        private Transform m_Transform;
        public static NavigationFollow instace;
        [HideInInspector]
        public bool isRoleStay;

        private float minYOffset = -1.7f;
        private float maxYOffset = 1.5f;
        private Camera thiscamera;

        private float playerToScreenPosXPercent;
        private float playerToScreenPosYPercent;

        public bool isOnRoadRealtimeFollowMode;
        public bool isRealtimeFollowMode;
        private int realtimeCheckIndex;

        private Vector3 oriFollowSpeed;
        private bool isAdjust;
        private Vector3 posTemp = Vector3.zero;
        public Vector3 posFollowSpeed = Vector3.one;

        private Vector3 cameraCurPos = Vector3.zero;
        private Vector3 NavigationFollowDeltaPos = Vector3.zero;
        private Vector3 cameraStayDeltaPos = Vector3.zero;
        public Vector3 cameraCenterPos = Vector3.zero;
        public Vector3 cameraPosOffset = Vector3.zero;
        public bool isCanMove = true;

     
        void Awake()
        {
            instace = this;
            m_Transform = transform;
           
            cameraCurPos = transform.position;
            posTemp = cameraCurPos;

            // The starting position is the offset from the player; the stay offset keeps its y and
            // z but halves x, so a start of (6, 2, -8) gives (3, 2, -8).
            NavigationFollowDeltaPos = cameraCurPos;
            cameraStayDeltaPos = new Vector3(cameraCurPos.x * 0.5f, cameraCurPos.y, cameraCurPos.z);

            oriFollowSpeed = posFollowSpeed;
        }

        public void UpdatePos(Vector3 rolePos, bool roleIsGround)
        {
            if (!isCanMove)
            {
                return;
            }
            cameraCurPos.z = rolePos.z + NavigationFollowDeltaPos.z + cameraPosOffset.z;

            if (isRoleStay)
            {
                cameraCurPos.x = rolePos.x + cameraStayDeltaPos.x + cameraPosOffset.x;

            }
            else
            {
                cameraCurPos.x = rolePos.x + NavigationFollowDeltaPos.x + cameraPosOffset.x;
            }

            // Path, target and distant-place travel replace the x above with the centred offset.
            if (RoleController.Instance.isGoingPath || RoleController.Instance.isGotoTarget || RoleController.Instance.isGotoDistantPlace)
            {
                cameraCurPos.x = rolePos.x + cameraCenterPos.x + cameraPosOffset.x;
            }

            // In a special space y ignores the role entirely and stays at a fixed height.
            if (GameInfo.Instance.isSpecialSpace)
            {
                cameraCurPos.y = NavigationFollowDeltaPos.y + cameraPosOffset.y;
            }
            else if (RoleController.Instance.isGoingPath || RoleController.Instance.isHanging || RoleController.Instance.isGotoTarget || RoleController.Instance.isStrop)
            {
                cameraCurPos.y = rolePos.y + cameraCenterPos.y + cameraPosOffset.y;
            }
            else if (RoleController.Instance.isGotoDistantPlace)
            {
                cameraCurPos.y = rolePos.y + NavigationFollowDeltaPos.y + cameraPosOffset.y;
            }
            else if (!roleIsGround)
            {
                // Only an airborne role clamps y, to between 1.7 below and 1.5 above it; when
                // grounded and in no special state, y is left to the adjust tween.
                cameraCurPos.y = Mathf.Clamp(cameraCurPos.y, rolePos.y + minYOffset, rolePos.y + maxYOffset);
            }

            // The counter climbs to 10 and resets on the following call, requesting an adjust once
            // every eleven qualifying calls; && binds tighter than ||, so isRealtimeFollowMode
            // alone qualifies.
            if (isRealtimeFollowMode || isOnRoadRealtimeFollowMode && RoleController.Instance.character.isGrounded)
            {
                if (realtimeCheckIndex < 10)
                {
                    realtimeCheckIndex++;
                }
                else
                {
                    realtimeCheckIndex = 0;
                    isAdjust = true;
                }
            }

            if (isAdjust)
            {
                DOTween.Kill("AdjustCamera");

                // Speed based, so the target height is approached at 1.4 units per second whatever
                // the distance.
                DOTween.To(() =>
                {
                    return cameraCurPos.y;
                }, x =>
                {
                    cameraCurPos.y = x;
                }, rolePos.y + NavigationFollowDeltaPos.y + cameraPosOffset.y, 1.4f).SetSpeedBased().SetId("AdjustCamera");

                isAdjust = false;
            }

            // Each axis closes posFollowSpeed times frame time of its gap: speed 3 at 60 fps moves
            // 5% per frame.
            posTemp.x = Mathf.Lerp(posTemp.x, cameraCurPos.x, posFollowSpeed.x * Time.deltaTime);
            posTemp.y = Mathf.Lerp(posTemp.y, cameraCurPos.y, posFollowSpeed.y * Time.deltaTime);
            posTemp.z = Mathf.Lerp(posTemp.z, cameraCurPos.z, posFollowSpeed.z * Time.deltaTime);

            m_Transform.localPosition = posTemp;
        }

        public void FocusOnPlayer(Vector3 playerPos, Vector3 offset = default(Vector3))
        {
            // Snapping the smoothed position too means the next UpdatePos starts from the player,
            // with no glide.
            cameraCurPos = playerPos + NavigationFollowDeltaPos + offset;
            posTemp = cameraCurPos;
            m_Transform.localPosition = cameraCurPos;
        }

        public void ChangeFollowSpeed(Vector3 cameraPosFollowSpeed, float duration = 0)
        {
            // Killing both ids before starting keeps a single speed tween in charge of
            // posFollowSpeed.
            DOTween.Kill("ChangeFollowSpeed");
            DOTween.Kill("RecoverFollowSpeed");

            DOTween.To(() =>
            {
                return posFollowSpeed;
            }, x =>
            {
                posFollowSpeed = x;
            }, cameraPosFollowSpeed, duration).SetId("ChangeFollowSpeed");
        }

        public void RecoverFollowSpeed(float duration = 0)
        {
            DOTween.Kill("ChangeFollowSpeed");
            DOTween.Kill("RecoverFollowSpeed");

            DOTween.To(() =>
            {
                return posFollowSpeed;
            }, x =>
            {
                posFollowSpeed = x;
            }, oriFollowSpeed, duration).SetId("RecoverFollowSpeed");
        }

        public void AdjustCameraPos()
        {
            isAdjust = true;
        }

        public void AdjustCameraPosInstantly(Vector3 playerPos)
        {
            // Unlike CameraFollow's version, this snap is ignored while following is off.
            if (!isCanMove)
            {
                return;
            }

            cameraCurPos = new Vector3(playerPos.x + cameraStayDeltaPos.x, m_Transform.localPosition.y, m_Transform.localPosition.z);
            posTemp = cameraCurPos;
            m_Transform.localPosition = cameraCurPos;
        }
    }
}
