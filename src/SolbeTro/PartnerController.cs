/*
 * Controls a companion that follows the player character, orbits it from time to time, and runs
 * two skills. Init reads the current partner from PartnerModel, spawns its prefab from the
 * "CharactersPool" pool under this transform, and caches its components and named child
 * transforms; with no model it only marks the role as partner-less. UpdatePartnerPos eases toward
 * the role unless an orbit is running, while StartFlyAni and RepeatFlyAni chain orbit cycles that
 * parent this object to the role. Two coroutines, started by name, time an automatic skill and the
 * cooldown of a manually triggered one, and both wait while the game is paused or the partner is
 * hidden. RoleController.WithPartner, toggled by HidePartner and ReshowPartner, gates following,
 * orbiting and both skills.
 */
using CustomET;
using PathologicalGames;
using System;
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    public class PartnerController : MonoBehaviour
    {
        /// <summary>
        /// Added to the role position to get the follow target, keeping the partner half a unit to
        /// the left.
        /// </summary>
        private Vector3 posDelta = new Vector3(-0.5f, 0.0f);
        public static PartnerController Instance;
        /// <summary>
        /// Per-second lerp factors scaled by fixedDeltaTime: at a 0.02 s step, x gives 1.2, which
        /// Mathf.Lerp clamps to 1 so x snaps, while y gives 0.08 for a smooth trail. The z factor
        /// is not read here.
        /// </summary>
        private Vector3 followSpeed = new Vector3(60f, 4f, 6f);
        /// <summary>
        /// Orbit speed in degrees per second; one full orbit at 100 lasts 360/100 = 3.6 s.
        /// </summary>
        public float PegtopRotSpeed = 100f;
        [HideInInspector]
        public PartnerSkillCheck skillCheck;
        [HideInInspector]
        public Transform SpearTran;
        [HideInInspector]
        public Transform FireBirdTran;
        [HideInInspector]
        public Transform ShieldTran;
        [HideInInspector]
        public Transform MagnetTran;
        [HideInInspector]
        public Transform XiepingTran;
        [HideInInspector]
        public Transform LeidianTran;
        [HideInInspector]
        public Transform PowerTran;
        [HideInInspector]
        public Transform TianshenTran;
        [HideInInspector]
        public Transform partner;
        [HideInInspector]
        public PartnerAnimManager animatorManager;
        [HideInInspector]
        public Vector3 OffsetToRole;
        [HideInInspector]
        public bool partnerIsHide;
        /// <summary>
        /// Makes the first cooldown last 1 s instead of skillCoolTime.
        /// </summary>
        private bool firstCheckSkill = true;
        private PartnerSkill partnerSkill;
        private RoleController roleCtrl;
        private bool isPartnerFlying;
        private Vector3 curPos;
        private float skillCoolTime;
        /// <summary>
        /// Seconds before the one-shot automatic skill fires; autoSkillLevel 0 means there is no
        /// automatic skill.
        /// </summary>
        private float autoSkillCD;
        private int autoSkillLevel;
        private Vector3 targetWorldPos;
        private Vector3 curWorldPos;
        private bool pegtopSkillEnabled;
        private IEnumeratorUtil pegtopRotIE;
        private bool _isMoveToRightTop;

        private void Awake()
        {
            // The last instance to wake becomes the shared one.
            PartnerController.Instance = this;
        }

        private void OnDisable()
        {
            this.StopCheckAutoSkill();
        }

        public void Init()
        {
            this.roleCtrl = RoleController.Instance;
            // The pool is looked up before the model check, so it must exist even when no partner
            // is chosen.
            SpawnPool spawnPool = PoolManager.Pools["CharactersPool"];
            string prefabName = null;
            if (Singleton<PartnerModel>.Instance.GetCurPartner() != null)
                prefabName = Singleton<PartnerModel>.Instance.GetCurPartner().Model;
            this.OffsetToRole = Vector3.zero;
            if (string.IsNullOrEmpty(prefabName))
            {
                this.roleCtrl.WithPartner = false;
            }
            else
            {
                this.roleCtrl.WithPartner = true;
                if (Singleton<PartnerModel>.Instance.GetCurPartner() != null)
                    this.skillCoolTime = Singleton<PartnerModel>.Instance.GetCurPartner().SkillCur.Time;
                this.autoSkillCD = 0.0f;
                this.autoSkillLevel = 0;
                this.InitAutoSkillInfo();
                this.partner = spawnPool.Spawn(prefabName);
                this.partner.SetParent(this.transform);
                this.partner.localPosition = new Vector3(0.0f, 0.9f, 0.0f);
                this.partner.localScale = new Vector3(1f, 1f, 1f);
                this.partner.localRotation = Quaternion.Euler(new Vector3(0.0f, 90f, 0.0f));
                this.curPos = this.transform.position;
                this.animatorManager = this.partner.GetComponent<PartnerAnimManager>();
                this.animatorManager.Init();
                this.animatorManager.Run();
                // Must come after roleCtrl and animatorManager are set, since orbit setup uses
                // both.
                this.StartFlyAni();
                this.partnerSkill = this.partner.GetComponent<PartnerSkill>();
                this.partnerSkill.partnerCtrl = this;
                this.skillCheck = this.transform.GetComponentInChildren<PartnerSkillCheck>();
                this.SpearTran = this.transform.FindChildByName("Spear");
                this.FireBirdTran = this.transform.FindChildByName("FireBird");
                this.ShieldTran = this.transform.FindChildByName("Shield");
                this.MagnetTran = this.transform.FindChildByName("Magnet");
                this.XiepingTran = this.transform.FindChildByName("Xieping");
                this.LeidianTran = this.transform.FindChildByName("Leidian");
                this.PowerTran = this.transform.FindChildByName("Power");
                this.TianshenTran = this.transform.FindChildByName("Tianshen");
                GameUIControl.Instance.ShowRoleSkill(true);
                // Fills the skill gauge at 1; SkillCoolingTimeIE later counts it down to 0.
                GameUIControl.Instance.UpdateRoleSkillCD(1f);
            }
        }

        private void InitAutoSkillInfo()
        {
            // Tiers are tried in order 1, 2, 3, and the first with a positive sum wins. For
            // example, tier 1 sums to 0 and tier 2 to 8, so the CD becomes 8 and the level 2. If
            // every tier is 0, the level keeps the 0 set in Init.
            this.autoSkillCD = MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(new PropertyAddType[] { PropertyAddType.Partner_spear1, PropertyAddType.Partner_firebird1, PropertyAddType.Partner_prop_sm1, PropertyAddType.Partner_prop_lx1, PropertyAddType.Partner_gold_wave1 });
            if (this.autoSkillCD > 0.0f)
            {
                this.autoSkillLevel = 1;
            }
            else
            {
                this.autoSkillCD = MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(new PropertyAddType[] { PropertyAddType.Partner_spear2, PropertyAddType.Partner_firebird2, PropertyAddType.Partner_prop_sm2, PropertyAddType.Partner_prop_lx2, PropertyAddType.Partner_gold_wave2 });
                if (this.autoSkillCD > 0.0f)
                {
                    this.autoSkillLevel = 2;
                }
                else
                {
                    this.autoSkillCD = MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(new PropertyAddType[] { PropertyAddType.Partner_spear3, PropertyAddType.Partner_firebird3, PropertyAddType.Partner_prop_sm3, PropertyAddType.Partner_prop_lx3, PropertyAddType.Partner_gold_wave3 });
                    if (this.autoSkillCD > 0.0f)
                        this.autoSkillLevel = 3;
                }
            }
        }

        public void StartFlyAni()
        {
            if (!this.roleCtrl.WithPartner)
                return;
            // The duration is exactly one revolution; the int overload of Random.Range(3, 5) gives
            // a delay of 3 or 4.
            this.RepeatFlyAni(360f / this.PegtopRotSpeed, UnityEngine.Random.Range(3, 5));
        }

        public void StopFlyAni()
        {
            // If no orbit was ever scheduled, there is nothing to undo.
            if (!(this.pegtopRotIE != null))
                return;
            this.pegtopRotIE.StopUtilCoroutine();
            // Repeats the orbit teardown without scheduling another orbit.
            this.transform.SetParent(null);
            this.partner.localPosition = new Vector3(0.0f, 0.9f, 0.0f);
            this.partner.localRotation = Quaternion.Euler(new Vector3(0.0f, 90f, 0.0f));
            this.isPartnerFlying = false;
            this.animatorManager.Run();
        }

        public void RepeatFlyAni(float dur, float delay)
        {
            // The utility component is added once and reused for every later orbit.
            if (this.pegtopRotIE == null)
                this.pegtopRotIE = this.gameObject.AddComponent<IEnumeratorUtil>();
            Vector3 axis = new Vector3(1f, 1f, 0.0f);
            Vector3 normalized = (this.partner.position - this.roleCtrl.transform.position).normalized;
            // Nudges x off zero so the division below cannot divide by zero.
            if (normalized.x == 0.0f)
                normalized += new Vector3(1f / 10000f, 0.0f, 0.0f);
            float z = UnityEngine.Random.Range(-0.5f, 0.5f);
            float y = UnityEngine.Random.Range(-1f, 1f);
            // Solves for x so that the dot product of axis and direction is zero, making the axis
            // perpendicular to the role-to-partner line and keeping the orbit radius unchanged.
            // Example: direction (-1,0,0), z 0.2, y 0.5 gives axis (0, 0.2, 0.5).
            axis = new Vector3((normalized.y * z + normalized.z * y) / -normalized.x, z, y);
            // In order, the lambdas parent this object to the role and switch to Fly, turn the
            // partner by fixedDeltaTime*PegtopRotSpeed degrees about the axis, then undo the
            // parenting and call StartFlyAni, so each teardown schedules the next orbit.
            this.pegtopRotIE.StartUtilCoroutine(dur, delay, () =>
            {
                this.partner.localRotation = Quaternion.Euler(new Vector3(0.0f, 90f, 0.0f));
                this.transform.SetParent(this.roleCtrl.transform);
                this.isPartnerFlying = true;
                this.animatorManager.Fly();
            }, () =>
            {
                this.partner.RotateAround(this.roleCtrl.transform.position, axis, Time.fixedDeltaTime * this.PegtopRotSpeed);
                // RotateAround also turns the model, so its facing is reset after every step.
                this.partner.localRotation = Quaternion.Euler(new Vector3(0.0f, 90f, 0.0f));
            }, () =>
            {
                this.transform.SetParent(null);
                this.partner.localPosition = new Vector3(0.0f, 0.9f, 0.0f);
                this.partner.localRotation = Quaternion.Euler(new Vector3(0.0f, 90f, 0.0f));
                this.isPartnerFlying = false;
                this.animatorManager.Run();
                this.StartFlyAni();
            }, false, false);
        }

        public void HidePartner()
        {
            if (!RoleController.Instance.WithPartner)
                return;
            RoleController.Instance.WithPartner = false;
            // Parks the partner off to the side at x -100; clearing WithPartner also stops
            // following.
            this.transform.position = new Vector3(-100f, 0.0f);
            this.partnerIsHide = true;
            this.StopCheckAutoSkill();
        }

        public void ReshowPartner()
        {
            if (!this.partnerIsHide)
                return;
            RoleController.Instance.WithPartner = true;
            // Places the partner back at its follow target, then restarts the orbit schedule from
            // a clean state.
            this.transform.position = RoleController.Instance.transform.position + this.posDelta + this.OffsetToRole;
            this.StopFlyAni();
            this.StartFlyAni();
            this.partnerIsHide = false;
            this.CheckAutoSkill();
        }

        public void StopCheckAutoSkill()
        {
            // The string overload only stops coroutines started by name, which is why both
            // coroutines here are started with strings.
            this.StopCoroutine("PlayAutoSkillIE");
        }

        public void CheckAutoSkill()
        {
            if (!RoleController.Instance.WithPartner || this.autoSkillLevel < 1)
                return;
            this.StartCoroutine("PlayAutoSkillIE");
        }

        public void RecheckAutoSkill()
        {
            this.StopCheckAutoSkill();
            // Stopping first prevents two timers, and the auto-skill countdown restarts from zero.
            this.CheckAutoSkill();
        }

        public bool CheckPegtopSkill()
        {
            // Returns false while cooling down or without a partner; otherwise fires and starts a
            // new cooldown.
            if (!RoleController.Instance.WithPartner || !this.pegtopSkillEnabled)
                return false;
            this.partnerSkill.PlayPegtopSkill();
            this.ResetSkillCoolingTime();
            return true;
        }

        public void ResetSkillCoolingTime()
        {
            this.pegtopSkillEnabled = false;
            // Stopping first ensures only one cooldown runs and it starts from zero.
            this.StopCoroutine("SkillCoolingTimeIE");
            this.StartCoroutine("SkillCoolingTimeIE");
        }

        private IEnumerator PlayAutoSkillIE()
        {
            float curCoolTime = 0.0f;
            // Fires once, after autoSkillCD seconds of unpaused, unhidden time; it does not repeat
            // unless started again.
            while (curCoolTime < this.autoSkillCD)
            {
                curCoolTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                while (MonoSingletonBase<GameInfo>.Instance.IsPause || this.partnerIsHide)
                    yield return new WaitForEndOfFrame();
            }
            // Ends any orbit so the skill plays from the resting pose.
            this.StopFlyAni();
            this.partnerSkill.PlaySkill(this.autoSkillLevel);
        }

        private IEnumerator SkillCoolingTimeIE()
        {
            float curCoolTime = 0.0f;
            // Example: for a later call with skillCoolTime 5, the gauge at t = 2.5 shows 1 - 2.5/5
            // = 0.5.
            float temCooling = this.firstCheckSkill ? 1f : this.skillCoolTime;
            this.firstCheckSkill = false;
            while (curCoolTime < temCooling)
            {
                GameUIControl.Instance.UpdateRoleSkillCD(1f - curCoolTime / temCooling);
                curCoolTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                while (MonoSingletonBase<GameInfo>.Instance.IsPause || this.partnerIsHide)
                    yield return new WaitForEndOfFrame();
            }
            // From here CheckPegtopSkill can fire again.
            this.pegtopSkillEnabled = true;
            GameUIControl.Instance.UpdateRoleSkillCD(0.0f);
        }

        public bool IsMoveToRightTop
        {
            get
            {
                return this._isMoveToRightTop;
            }
            set
            {
                this._isMoveToRightTop = value;
            }
        }

        public void UpdatePartnerPos(Vector3 rolePos)
        {
            if (!RoleController.Instance.WithPartner || this.isPartnerFlying)
                return;
            Vector3 vector3 = rolePos + this.posDelta;
            this.curPos.x = Mathf.Lerp(this.curPos.x, vector3.x, this.followSpeed.x * Time.fixedDeltaTime);
            this.curPos.y = Mathf.Lerp(this.curPos.y, vector3.y, this.followSpeed.y * Time.fixedDeltaTime);
            // Depth is copied from the role, not eased.
            this.curPos.z = this.roleCtrl.transform.position.z;
            // Pulls the partner's world y toward 1.1 below the camera. The gap is stored in
            // OffsetToRole.y, so the raise persists as the role moves. Example: curPos.y 0,
            // current y 0 and camera y 5.1 give target 4; at a 0.02 s step the lerp moves to 0.16,
            // so the offset becomes 0.16.
            if (this._isMoveToRightTop)
            {
                this.curWorldPos = this.transform.position;
                this.targetWorldPos = CameraFollow.instace.transform.position - new Vector3(0.0f, 1.1f);
                this.curWorldPos.y = Mathf.Lerp(this.curWorldPos.y, this.targetWorldPos.y, 2f * Time.fixedDeltaTime);
                this.OffsetToRole.y = this.curWorldPos.y - this.curPos.y;
            }
            this.transform.position = this.curPos + this.OffsetToRole;
            // Clears any rotation inherited from a former parent.
            this.transform.localEulerAngles = Vector3.zero;
        }
    }
}
