/*
 * Plays an intro fly-through that moves the child MainCamera along a waypoint path with a DOTween
 * path tween, then hands the camera back to normal following. PlayStartGameCameraAni resolves the
 * path, orders its points and pads the per-waypoint events. CreateGameCameraAni builds the tween,
 * and OnWaypointChange fires the matching UnityEvent. ReachedEnd moves the camera to
 * NavigationFollow before MoveEnd re-enables CameraFollow, and while the path runs Update keeps
 * the camera looking at lookAtTransform.
 */
using CustomET;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
namespace SolbeTro
{
    public class CameraMgr : MonoBehaviour
    {
        public static CameraMgr Instance;

        [HideInInspector]
        public Transform MainCamera;
        public CameraPaths pathContainer;
        private Vector3 MainCameraOriPos;
        private Vector3 MainCameraOriRot;

        [HideInInspector]
        public Vector3[] waypoints;
        private Vector3[] wpPos;

        [SerializeField]
        private float originSpeed;

        public int startPoint;

        [HideInInspector]
        public int currentPoint;
        public bool local;
        public bool onStart;

        public bool reverse;

        private bool onLookTarget;

        public bool closeLoop;
        public bool moveToPath;
        public TimeValue timeValue = TimeValue.speed;

        public AnimationCurve animEaseType;

        public AxisConstraint lockPosition;
        public AxisConstraint lockRotation;

        [HideInInspector]
        public Tweener tween;
        private int[] rndArray;

        public Transform lookAtTransform;
        public float sizeToAdd;

        public float speed = 5;
        public float followSpeed = 10;
        public Ease easeType = Ease.Linear;

        [HideInInspector]
        public PathMode pathMode = PathMode.Full3D;

        public PathType pathType = PathType.CatmullRom;

        [HideInInspector]
        public List<UnityEvent> events = new List<UnityEvent>();

        public enum TimeValue
        {
            time,
            speed
        }

        void Awake()
        {
            Instance = this;
            MainCamera = CustomET.ExtensionTool.FindChildByName(transform, "MainCamera");
        }

        void Start()
        {
            MainCameraOriRot = MainCamera.transform.localEulerAngles;

            if(lookAtTransform == null)
            {
                // Defaults the look target to the role's child named Bip001, found by name.
                lookAtTransform = CustomET.ExtensionTool.FindChildByName(RoleController.Instance.transform, "Bip001");
            }
        }

        void Update()
        {
            // Setting onStart starts the intro once; the flag is cleared first so it does not
            // restart every frame.
            if (onStart)
            {
                onStart = false;
                PlayStartGameCameraAni();
            }

            // The look-at override runs only while CameraFollow is held, so it never competes with
            // normal following.
            if (onLookTarget && lookAtTransform != null && !CameraFollow.instace.isCanMove)
            {
                MainCamera.LookAt(lookAtTransform.position);
            }
        }

        public void PlayStartGameCameraAni()
        {            
            if (pathContainer == null)
            {
                // The path child is chosen by the current role's Id; a path already assigned, for
                // example through SetPath, is kept.
                pathContainer = CustomET.ExtensionTool.FindChildByName(transform, "Path" + RoleModel.Instance.GetCurRoleInfo().Id).GetComponent<CameraPaths>();
            }

            if (pathContainer.events.Count > 0)
            {
                // Taking the path's list by reference means the padding in Initialize also adds
                // entries to the path's own events.
                events = pathContainer.events;
            }

            waypoints = pathContainer.GetPathPoints(local);
            // Records the speed the tween is built with, which ChangeSpeed uses as the base for
            // timeScale.
            originSpeed = speed;
            startPoint = Mathf.Clamp(startPoint, 0, waypoints.Length - 1);

            int start = startPoint;
            if (reverse)
            {
                Array.Reverse(waypoints);
                // Mirrors the start index onto the reversed array: with 6 points and startPoint 1,
                // start becomes 4.
                start = waypoints.Length - 1 - start;
            }

            Initialize(start);

            // Held so CameraFollow's UpdatePos does not move the camera while the path tween
            // drives it.
            CameraFollow.instace.isCanMove = false;
            StopStartGameCameraAni();
            CreateGameCameraAni();
        }


        void Initialize(int startAt = 0)
        {
            wpPos = new Vector3[waypoints.Length - startAt];
            for (int i = 0; i < wpPos.Length; i++)
            {
                wpPos[i] = waypoints[i + startAt];
            }

            // Pads events with empty UnityEvents until there is one per waypoint, so a path with 5
            // points and 2 events gains 3.
            for (int i = events.Count; i <= waypoints.Length - 1; i++)
            {
                events.Add(new UnityEvent());
            }
        }

        public void GoToWaypoint(int index)
        {
            if (tween == null)
                return;

            // Callers give indices in the path's own order; with reverse on they are mirrored onto
            // the reversed array.
            if (reverse)
                index = waypoints.Length - 1 - index;

            // ForceInit makes DOTween build the path now so GotoWaypoint works even before the
            // tween has started playing.
            tween.ForceInit();
            tween.GotoWaypoint(index);
        }

        public void CreateGameCameraAni()
        {
            TweenParams parms = new TweenParams();
            // In speed mode the value passed as duration to DOLocalPath is read as units per
            // second.
            if (timeValue == TimeValue.speed)
                parms.SetSpeedBased(true);

            if (easeType == Ease.INTERNAL_Custom)
                parms.SetEase(animEaseType);
            else parms.SetEase(easeType);

            Vector3 firstPos = wpPos[0];
            // Waypoints of a local path are converted because position is in world space.
            if (local)
                firstPos = pathContainer.transform.TransformPoint(firstPos);
            MainCamera.position = firstPos;

            onLookTarget = true;
            if (lookAtTransform == null)
                MainCamera.localRotation = Quaternion.Euler(MainCameraOriRot);

            parms.OnWaypointChange(OnWaypointChange);
            parms.OnComplete(ReachedEnd);

            tween = MainCamera.DOLocalPath(wpPos, originSpeed, pathType, pathMode).SetAs(parms).SetOptions(closeLoop, lockPosition, lockRotation);
            if(originSpeed != speed)
            {
                ChangeSpeed(speed);
            }
        }

        public void StopStartGameCameraAni()
        {
            // StopAllCoroutines also cancels a pending MoveEnd, and Kill(false) leaves the camera
            // where the tween had it without firing ReachedEnd.
            StopAllCoroutines();

            if (tween != null)
                tween.Kill(false);
            tween = null;
        }

        public void SetPath(CameraPaths newPath)
        {
            StopStartGameCameraAni();
            pathContainer = newPath;
            PlayStartGameCameraAni();
        }

        void OnWaypointChange(int index)
        {
            if (events == null || events.Count - 1 < index || events[index] == null) return;
            events[index].Invoke();
        }

        void ReachedEnd()
        {
            // Both one-second tweens return the camera's rotation and place it at
            // NavigationFollow's position.
            MainCamera.transform.DORotate(MainCameraOriRot, 1);
            MainCamera.transform.DOMove(NavigationFollow.instace.transform.position, 1, false);

            onLookTarget = false;
            MoveToPath();
        }

        void MoveToPath()
        {
            StartCoroutine(MoveEnd());
        }

        IEnumerator MoveEnd()
        {
            // In common fights mission tips appear after 0.5 s; otherwise the role starts moving
            // forward after 1.2 s. Only then does CameraFollow regain control and NavigationFollow
            // stop.
            if(GlobalVarMgr.CurFightType == FightType.common)
            {
                yield return new WaitForSeconds(0.5f);
                GameUIControl.Instance.ShowMissionTips();
            }
            else
            {
                yield return new WaitForSeconds(1.2f);
                RoleController.Instance.animatorManager.IsMoveForward = true;
            }            
            CameraFollow.instace.isCanMove = true;
            NavigationFollow.instace.isCanMove = false;
        }

        void ChangeSpeed(float value)
        {
            float value2;
            // The tween keeps its build speed and is rescaled: originSpeed 5 and value 10 give
            // timeScale 2 in speed mode and 0.5 in time mode.
            if (timeValue == TimeValue.speed)
                value2 = value / originSpeed;
            else value2 = originSpeed / value;
            speed = value;
            if (tween != null)
                tween.timeScale = value2;
        }

        public void AccelerateSpeed(float value)
        {
            // Negative totals become zero: originSpeed 5 plus -8 gives 0, which in speed mode sets
            // timeScale 0 and pauses the path.
            float speedValue = originSpeed + value;
            if (speedValue < 0)
            {
                speedValue = 0;
            }
            ChangeSpeed(speedValue);
        }
    }
}
