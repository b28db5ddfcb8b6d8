/*
 * Moves the main camera toward a target point derived from the player's position each time
 * UpdatePos is called. The x and y rule for that point depends on the role's movement state, and
 * the transform eases toward it with per-axis lerp factors. DOTween tweens keyed by string ids
 * retime the follow speed or glide the target height, and a coroutine adds random x and y jitter
 * for a short shake. Other code reaches it through the static instace field, and CameraMgr turns
 * isCanMove off during its intro path.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace SolbeTro
{
    public class CameraFollow : MonoBehaviour
    {
        private Transform m_Transform;
        public static CameraFollow instace;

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

        [HideInInspector]
        public Vector3 cameraFollowDeltaPos = Vector3.zero;

        private Vector3 cameraStayDeltaPos = Vector3.zero;
        public Vector3 cameraCenterPos = Vector3.zero;
        public Vector3 cameraPosOffset = Vector3.zero;
        public bool isCanMove = true;

        private Vector3 shakeDelta = Vector3.zero;

        private void Awake()
        {
            instace = this;
            m_Transform = transform;
            thiscamera = GetComponent<Camera>();

            // The starting position doubles as the follow offset from the player, and the stay
            // offset halves its x: a camera at (4, 3, -10) gives (4, 3, -10) and (2, 3, -10).
            cameraCurPos = transform.position;
            posTemp = cameraCurPos;

            cameraFollowDeltaPos = cameraCurPos;
            cameraStayDeltaPos = new Vector3(cameraCurPos.x * 0.5f, cameraCurPos.y, cameraCurPos.z);

            // Kept so RecoverFollowSpeed can tween back to the inspector value.
            oriFollowSpeed = posFollowSpeed;
        } 

        public void UpdatePos(Vector3 rolePos, bool roleIsGround)
        {
            if (!isCanMove)
            {
                return;
            }
            cameraCurPos.z = rolePos.z + cameraFollowDeltaPos.z + cameraPosOffset.z;

            if (isRoleStay)
            {
                cameraCurPos.x = rolePos.x + cameraStayDeltaPos.x + cameraPosOffset.x;
            }
            else
            {
                cameraCurPos.x = rolePos.x + cameraFollowDeltaPos.x + cameraPosOffset.x;
            }

            if (RoleController.Instance.isGoingPath || RoleController.Instance.isGotoTarget || RoleController.Instance.isGotoDistantPlace)
            {
                cameraCurPos.x = rolePos.x + cameraCenterPos.x + cameraPosOffset.x;
            }

            if (GameInfo.Instance.isSpecialSpace)
            {
                cameraCurPos.y = cameraFollowDeltaPos.y + cameraPosOffset.y;
            }
            else if (RoleController.Instance.isGoingPath || RoleController.Instance.isHanging || RoleController.Instance.isGotoTarget || RoleController.Instance.isStrop)
            {
                cameraCurPos.y = rolePos.y + cameraCenterPos.y + cameraPosOffset.y;
            }
            else if (RoleController.Instance.isGotoDistantPlace)
            {
                cameraCurPos.y = rolePos.y + cameraFollowDeltaPos.y + cameraPosOffset.y;
            }
            else if (!roleIsGround)
            {
                // Only while airborne is y clamped, to between 1.7 below and 1.5 above the role; a
                // grounded role in none of the states above leaves y unchanged here, so it moves
                // only through the adjust tween or FocusOnPlayer.
                cameraCurPos.y = Mathf.Clamp(cameraCurPos.y, rolePos.y + minYOffset, rolePos.y + maxYOffset);
            }

            // Parsed as isRealtimeFollowMode || (isOnRoadRealtimeFollowMode && grounded); the
            // counter climbs to 10 and the next call resets it, so an adjust is requested on every
            // eleventh qualifying call.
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
                // Killing the previous tween by id keeps one height glide running; the new one is
                // speed based, moving cameraCurPos.y at 1.4 units per second toward the height
                // computed at this call.
                DOTween.Kill("AdjustCamera");
                
                DOTween.To(() =>
                {
                    return cameraCurPos.y;
                }, x =>
                {
                    cameraCurPos.y = x;
                }, rolePos.y + cameraFollowDeltaPos.y + cameraPosOffset.y, 1.4f).SetSpeedBased().SetId("AdjustCamera");

                isAdjust = false;
            }

            // The lerp factor is speed times frame time, so posFollowSpeed.x = 2 at 50 fps closes
            // 4% of the gap per frame; the shake offset is added after the lerp, so it carries
            // into posTemp for the next frame.
            posTemp.x = Mathf.Lerp(posTemp.x, cameraCurPos.x, posFollowSpeed.x * Time.deltaTime) + shakeDelta.x;
            posTemp.y = Mathf.Lerp(posTemp.y, cameraCurPos.y, posFollowSpeed.y * Time.deltaTime) + shakeDelta.y;
            posTemp.z = Mathf.Lerp(posTemp.z, cameraCurPos.z, posFollowSpeed.z * Time.deltaTime);

            m_Transform.localPosition = posTemp;
        }

        public void FocusOnPlayer(Vector3 playerPos, Vector3 offset = default(Vector3))
        {
            // Setting both the target and the smoothed position snaps the camera with no glide.
            cameraCurPos = playerPos + cameraFollowDeltaPos + offset;
            posTemp = cameraCurPos;
            m_Transform.localPosition = cameraCurPos;
        }

        public void ChangeFollowSpeed(Vector3 cameraPosFollowSpeed, float duration = 0)
        {
            // Both ids are killed so a change and a recovery never tween posFollowSpeed at once;
            // with the default duration of 0 the new speed is reached at once.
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
            // Only x is snapped, using the stay offset; y and z keep their current values.
            cameraCurPos = new Vector3(playerPos.x + cameraStayDeltaPos.x, m_Transform.localPosition.y, m_Transform.localPosition.z);
            posTemp = cameraCurPos;
            m_Transform.localPosition = cameraCurPos;
        }

        public void Shake(float offset)
        {
            // Shake is skipped when QualitySetting.QualityLevel is below 12.
            if (QualitySetting.QualityLevel < 12)
            {
                return;
            }

            StartCoroutine(ShakeCamera(offset));
        }

        IEnumerator ShakeCamera(float offset)
        {
            // For about a quarter second each frame picks new x and y offsets within plus or minus
            // offset; overlapping shakes each run, and the first to finish zeroes the offset.
            float count = 0;
            while (count <= 0.25f)
            {
                count += Time.smoothDeltaTime;
                shakeDelta.x = Random.Range(-offset, offset);
                shakeDelta.y = Random.Range(-offset, offset);
                yield return 0;
            }

            shakeDelta = Vector3.zero;
        }
    }
}
