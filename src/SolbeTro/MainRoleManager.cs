/*
 * Shows the player's role model in the menu scene. SetRoleModel spawns the role prefab from the
 * characters pool under this object, applies its dress and starts its animator. SetTarget and
 * SetMove walk the model through the CharacterController toward an x position, switching between
 * show and run animations. PlayRoleSound loops the role's voice lines every 8 seconds while the
 * main or role page is open. A changeDress listener is added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using PathologicalGames;

namespace SolbeTro
{
    public class MainRoleManager : MonoSingletonBase<MainRoleManager>
    {
        public Transform RoleModelTran;
        /// <summary>
        /// When true, Start spawns the current role automatically.
        /// </summary>
        public bool IsInit;

        private SpawnPool Pool;
        private AnimatorManager AnimatorMgr;
        public CharacterController RoleCtr;
        /// <summary>
        /// True while walking. It lets SetTarget switch animations only when the role changes
        /// between walking and standing.
        /// </summary>
        private bool isRun;
        /// <summary>
        /// Voice names. RepeatSound moves the playing name into soundNameOld before switching, so
        /// PlayRoleSound can stop both.
        /// </summary>
        private string soundNameOld;
        private string soundNameCur;
        void Awake()
        {
            RoleCtr = GetComponent<CharacterController>();
            Singleton<EventDispatcher>.Instance.AddListener("changeDress", changeDress);
        }

        public override void Init()
        {
            
        }

        void Start()
        {
            if (IsInit)
            {
                SetRoleModel(Singleton<RoleModel>.Instance.CurRoleId);
            }
        }

        public void SetRoleModel(int index)
        {
            // The pool is looked up lazily, on first use.
            if (!Pool)
            {
                Pool = PathologicalGames.PoolManager.Pools["CharactersPool"];
            }
            if (RoleModelTran != null)
            {
                Pool.Despawn(RoleModelTran);
            }
            string name = Singleton<RoleModel>.Instance.RoleList[index-1].PrefabName;
			// Role ids are 1-based: id 1 uses RoleList[0].
			RoleModelTran = Pool.Spawn(Singleton<RoleModel>.Instance.RoleList[index-1].PrefabName);
			RoleModelTran.SetParent(transform);
			RoleModelTran.localPosition = new Vector3(0f, 0f, 0f);
            RoleModelTran.localRotation = Quaternion.Euler(0, 180, 0);
            RoleModelTran.SetLayerRecursive(20);
            changeDress(index);
            AnimatorMgr = RoleModelTran.GetComponent<AnimatorManager>();
            if (AnimatorMgr)
            {
                AnimatorMgr.Init();
                AnimatorMgr.Enter();
            }
            // The voice plays only when the UI scene was the one loaded.
            if (GlobalVarMgr.loadingSceneType==LoadingType.type_UIScene)
            {
                PlayRoleSound(Singleton<RoleModel>.Instance.RoleList[index-1].SoundShow) ;
            }
           
        }

        public void SetTarget(float targetX)
        {
            var distance = RoleCtr.transform.position.x - targetX;
            // Within 0.006 units the role counts as arrived. It returns to the show animation once
            // and turns back to the 180-degree facing set at spawn.
            if (Mathf.Abs(distance) < 0.006)
            {
                if(isRun)
                {
                    isRun = false;
                    AnimatorMgr.ToShow();
                    RoleModelTran.localRotation = Quaternion.Euler(0, 180, 0);
                }
                
                return;
            }
            if(!isRun)
            {
                isRun = true;
                AnimatorMgr.StopShow();
            }
            SetMove(distance);
        }

        public void SetMove(float disX)
        {
            Vector3 dir =disX<0? Vector3.right:Vector3.left;  //移动方向  
            // Speed grows with the square root of the distance, and movement with the square of
            // speed. For example, disX -4 gives speed 1.5, animator speed 1.05 and a move of 4.5
            // units per second to the right.
            var speed = 0.5f+ Mathf.Sqrt(Mathf.Abs(disX)) /2;
            AnimatorMgr.SetSpeed(speed*0.7f);
            RoleCtr.Move(dir * Time.deltaTime * Mathf.Pow(speed, 2)*2);  //移动
            if(disX<0)
            {
                RoleModelTran.localRotation = Quaternion.Euler(0, 90, 0);
            }
            else
            {
                RoleModelTran.localRotation = Quaternion.Euler(0, 270, 0);
            }
        }


        void changeDress(object roleId)
        {
            // The dispatcher passes the id as an object, so it is converted back to an int through
            // its string form.
            RoleModelTran.GetComponent<RoleDressManager>().InitRoleDress(Singleton<DressModel>.Instance.GetWearDress(roleId.ToString().ToInt()));
        }

        //播放角色语音
        public void PlayRoleSound(string soundName)
        {
            // Stops the previous repeat schedule and any voice still playing before a new one
            // starts; an empty name just silences the role.
            CancelInvoke("RepeatSound");
            if (!string.IsNullOrEmpty(soundNameOld))
            {
                AudioManger.Instance.StopSoundByName(soundNameOld);
            }
            if (!string.IsNullOrEmpty(soundNameCur))
            {
                AudioManger.Instance.StopSoundByName(soundNameCur);
            }
            if (string.IsNullOrEmpty(soundName))
            {
                return;
            }
            soundNameCur = soundName;
            AudioManger.Instance.PlaySoundByName(soundNameCur);
            // The first repeat comes after 8 seconds, then every 8 seconds after that.
            InvokeRepeating("RepeatSound", 8, 8);
        }

        void RepeatSound()
        {
            // On other pages the repeat is skipped, not cancelled, so it resumes when the main or
            // role page returns.
            if(MonoSingletonBase<ContextMgr>.Instance.UI.Page != "MainUI"&& MonoSingletonBase<ContextMgr>.Instance.UI.Page != "RoleUI")
            {
                return;
            }
            soundNameOld = soundNameCur;
            // Alternates between the 01 and 02 variants. For example, Voice01 splits into Voice
            // and 1 and becomes Voice02, which becomes Voice01 again on the next repeat.
            string[] strs = soundNameCur.Split('0');
            if (strs[1]=="1")
            {
                soundNameCur = strs[0] + "02";
            }
            else
            {
                soundNameCur = strs[0] + "01";
            }
            AudioManger.Instance.PlaySoundByName(soundNameCur);
        }

        void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener("changeDress", changeDress);
        }
    }
}
