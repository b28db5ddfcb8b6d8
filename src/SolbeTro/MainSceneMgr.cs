/*
 * Moves the menu scene's camera between scene objects. A tap on an unlocked system object sets a
 * zoom target; FixedUpdate eases the camera toward it and opens that system's UI page on arrival.
 * A later tap elsewhere, or CloseUI, pulls y and z back to where they started. While a target
 * position is set, the role is walked to one unit left of the camera target. The class also spawns
 * partner and skate preview models from the characters pool and subscribes to EasyTouch gestures
 * while enabled.
 */
using HedgehogTeam.EasyTouch;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
    public partial class MainSceneMgr : MonoSingletonBase<MainSceneMgr>
    {
        #region 组件

        public Transform CameraTran;

        #endregion

        #region 变量

        /// <summary>
        /// Vector3.zero marks CurPos and GotoPos as unset; FixedUpdate ignores them until a tap
        /// sets them.
        /// </summary>
        private Vector3 CurPos = Vector3.zero;
        private Vector3 BackPos = Vector3.zero;
        private Vector3 GotoPos = Vector3.zero;

        /// <summary>
        /// The z offset from the tapped object at which the camera stops.
        /// </summary>
        private float CameraZSpan = -2f; //相机离对象的距离

        private Transform TargetTran;
        private SpawnPool Pool;
        private Transform Partner;
        private Transform Skate;

        #endregion
        /// <summary>
        /// Horizontal limits for the camera's x position.
        /// </summary>
        float xMin = -2f;
        float xMax = 5.4f;
        #region 生命周期

        public override void Init()
        {
            if (!Pool)
            {
                Pool = PathologicalGames.PoolManager.Pools["CharactersPool"];
            }
        }

        private void Awake()
        {
        }

        private void Start()
        {
            // The camera's starting position, which CameraBack restores y and z from.
            BackPos = CameraTran.position;
        }

        public void SetInitCameraTran(string systemName)
        {
            Transform sysTran = transform.Find("MainSceneObj/" + systemName);
            Vector3 camereTran = CameraTran.position;
            // Only x follows the named object, clamped to the camera limits; for example, an
            // object at x 7 places the camera at 5.4.
            camereTran.x = Mathf.Clamp(sysTran.position.x, xMin, xMax);
            CameraTran.position = camereTran;       
        }

        public void UpdatePartner()
        {
            // Init fetches the pool if it is not set yet.
            Init();
            if (Partner)
            {
                Pool.Despawn(Partner);
                Partner = null;
            }
            Transform parent = transform.Find("MainSceneObj/PartnerUI");
            int curId = SolbeTro.MonoSingletonBase<ContextMgr>.Instance.UI.RoleId;
            // Partner items are indexed by role id minus one; an empty model name leaves no
            // partner shown.
            string model = SolbeTro.MonoSingletonBase<ContextMgr>.Instance.Partner.ParterItems[curId - 1].Model;
            if (string.IsNullOrEmpty(model))
            {
                return;
            }
            Partner = Pool.Spawn(model);
            Partner.SetParent(parent);
            Partner.localPosition = new Vector3(0,0.5f,0);
            Partner.localRotation = Quaternion.Euler(0,180,0);
        }

        public void UpdateSkate()
        {
            Init();
            if (Skate)
            {
                Pool.Despawn(Skate);
            }
            Transform parent = transform.Find("MainSceneObj/SkateUI");
            SkateItemContext curSkate = Singleton<SkateModel>.Instance.GetCurSkate();
            // Without a current skate, the fifth skate item's model is shown.
            string model = (curSkate != null) ? curSkate.Model : SolbeTro.MonoSingletonBase<ContextMgr>.Instance.Skate.SkateItems[4].Model;
            Skate = Pool.Spawn(model);
            Skate.SetParent(parent);
            Skate.localPosition = new Vector3(0, 0.25f, 0);
            Skate.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            Skate.localRotation = Quaternion.Euler(0, 90, 0);
        }

        private void CameraGoto()
        {
            GotoPos = TargetTran.position + new Vector3(0,0,CameraZSpan);
            // CurPos takes the same point, so FixedUpdate moves the camera there.
            CurPos = GotoPos;
        }

        public void CameraBack()
        {
            // x is kept, so after backing out the camera stays at the same horizontal spot.
            CurPos.y = BackPos.y;
            CurPos.z = BackPos.z;
        }

        private void OpenUI()
        {
            string sceneName = TargetTran.name;
            MonoSingletonBase<UIManager>.Instance.SetPage(sceneName);
        }

        public void CloseUI()
        {
            if (TargetTran)
            {
                CameraBack();
                TargetTran = null;
            }
        }

        private void FixedUpdate()
        {
            if (CurPos != Vector3.zero)
            {
                // Lerping by deltaTime times 5 closes about 10% of the gap per step with a 0.02 s
                // fixed step. Movement stops once the camera is within 0.1 units.
                CurPos.x = Mathf.Clamp(CurPos.x,xMin,xMax);
                if (Vector3.Distance(CameraTran.position, CurPos) > 0.1f)
                {
                    CameraTran.position = Vector3.Lerp(CameraTran.position, CurPos, Time.deltaTime * 5f);
                }
                // The role is sent toward a point one unit left of the camera's target x.
                MonoSingletonBase<MainRoleManager>.Instance.SetTarget(CurPos.x - 1);
            }
            if (GotoPos != Vector3.zero)
            {
                // The UI page opens once the camera is within 0.3 units of the target depth;
                // clearing GotoPos ensures it opens only once.
                if (GotoPos.z - CameraTran.position.z <= 0.3f)
                {
                    GotoPos = Vector3.zero;
                    OpenUI();
                    return;
                }
            }
        }

        #endregion

        #region 事件

        private void On_SwipeStart(Gesture gesture)
        {

        }

        private void On_SwipeEnd(Gesture gesture)
        {
                      
        }

        private void On_SimpleTap(Gesture gesture)
        {
            // Tapping any picked object other than the role: a locked system shows a tip, and an
            // open one becomes the camera target.
            if (gesture.pickedObject != null && gesture.pickedObject.name != "Role")
            {
                if (!MonoSingletonBase<MainSystemMgr>.Instance.IsSystemOpen(gesture.pickedObject.name))
                {
                    UIManager.Tip("请先解锁！", null);
                    return;
                }
                TargetTran = gesture.pickedObject.transform;
                CameraGoto();
                return;
            }
            // A tap on nothing, or on the role, backs the camera out if it had been moved.
            if(CurPos != Vector3.zero)
            {
                CameraBack();
                return;
            }
        }

        private void OnEnable()
        {
            EasyTouch.On_Swipe += On_Swipe;
            EasyTouch.On_SwipeStart += On_SwipeStart;
            EasyTouch.On_SwipeEnd += On_SwipeEnd;
            EasyTouch.On_Drag += On_Swipe;
            EasyTouch.On_SimpleTap += On_SimpleTap;
        }

        private void OnDisable()
        {
            // Unsubscribing twice is harmless, because removing a handler that is not attached
            // leaves a C# event unchanged.
            OnDestroy();
        }

        private void OnDestroy()
        {
            EasyTouch.On_Swipe -= On_Swipe;
            EasyTouch.On_SwipeStart -= On_SwipeStart;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
            EasyTouch.On_Drag -= On_Swipe;
            EasyTouch.On_SimpleTap -= On_SimpleTap;
        }

        #endregion

    }
}
