/*
 * Shows character models from the "CharactersPool" spawn pool under this object's ModelNode child,
 * and plays a role's voice line. It keeps two slots: RoleModelTran for the role screen, set by
 * SetRoleModel, and RoleModelTran1 for the level-clear screen, set by LoadRoleModel. Each slot
 * despawns its previous model first, looks the role up by 1-based index into RoleList, moves it to
 * layer 20 and applies the worn dress. Awake listens for "changeDress", OnDestroy removes that
 * listener, and Start hides the object until SetActive(true).
 */
using System;
using UnityEngine;

using CustomET;
using PathologicalGames;

namespace SolbeTro
{
    public class To2DManager1 : MonoBehaviour
    {
        public static To2DManager1 Instance;

        public Transform RoleModelTran;
        private SpawnPool Pool;
        private Transform silkTran;
        private Transform silkTran1;

        public bool IsInit;


        #region 角色界面播放声音
        /// <summary>
        /// Holds the name of the sound PlayRoleSound last started; it is static so the next call
        /// can stop it.
        /// </summary>
        private static string soundNameOld;

	    public Transform RoleModelTran1;

	    #endregion

	    public enum AnimationType
	    {
		    Null,
            Lose,
            Win,
        }
        // Use this for initialization
        void Awake()
        {
            Instance = this;
            // The pool is looked up by name, so CharactersPool must already be registered when
            // this object wakes.
            Pool = PoolManager.Pools["CharactersPool"];
            Singleton<EventDispatcher>.Instance.AddListener("changeDress", changeDress);
        }

        void Start()
        {
            SetActive(false);
        }

		public void SetRoleModel(int index)
		{
			if (silkTran != null) {
				Pool.Despawn(silkTran);
				silkTran = null;
			}
			if (RoleModelTran != null) {
				Pool.Despawn(RoleModelTran);
			}
			// Index 1 selects RoleList[0]; 0 or an index past the list's end throws.
			string prefabName = Singleton<RoleModel>.Instance.RoleList[index-1].PrefabName;
			RoleModelTran = Pool.Spawn(Singleton<RoleModel>.Instance.RoleList[index-1].PrefabName);
			// Prefabs whose name contains "zzx" get an extra zzx_enter_silk effect, parented at
			// the model's origin.
			if (prefabName.Contains("zzx"))
			{
				Transform st = Pool.Spawn("zzx_enter_silk");
			    st.SetParent(RoleModelTran);
			    silkTran = st;
                st.localPosition = Vector3.zero;
            }

			RoleModelTran.SetParent(transform.FindChild("ModelNode"));
			RoleModelTran.localPosition = new Vector3 (0f, 24, 0);
			RoleModelTran.localScale = new Vector3 (2.5f * 100.0f, 2.5f * 100.0f, 2.5f * 100.0f);
			RoleModelTran.localRotation = Quaternion.Euler (0,180,0);

			RoleModelTran.SetLayerRecursive (20);
			// changeDress needs RoleModelTran to be set, so it runs only after the spawn above.
			changeDress (index);

			AnimatorManager manager = RoleModelTran.GetComponent<AnimatorManager> ();
			if (manager)
			{
                
				manager.Init ();
				manager.Enter ();
            }

			PlayRoleSound(Singleton<RoleModel>.Instance.RoleList[index - 1].SoundShow);
		}

		void changeDress(object roleId)
		{
			// The event payload is converted through ToString and ToInt, so it may be a number or
			// a numeric string. RoleModelTran must be non-null when the event fires.
			RoleModelTran.GetComponent<RoleDressManager> ().InitRoleDress (Singleton<DressModel>.Instance.GetWearDress ((roleId.ToString ()).ToInt ()));
		}

		#region 播角色的语音
		//角色界面播声音
		public static void PlayRoleSound(string soundName)
		{
			if (!string.IsNullOrEmpty(soundNameOld))
			{
				AudioManger.Instance.StopSoundByName(soundNameOld);
			}

            // An empty name still stops the previous sound but leaves soundNameOld unchanged.
            if (string.IsNullOrEmpty(soundName))
            {
                return;
            }
            soundNameOld = soundName;

			AudioManger.Instance.PlaySoundByName(soundName);
		}
		#endregion


	    
	    #region 通关界面播放

	    private void Model(int index, AnimationType type = AnimationType.Null)
	    {
	        // Awake normally sets Pool; fetching it here covers a call made before Awake has run.
	        if (Pool == null)
                Pool = PoolManager.Pools["CharactersPool"];
	        if (silkTran1 != null)
	        {
                Pool.Despawn(silkTran1);
                silkTran1 = null;
            }
	        if (RoleModelTran1 != null)
	        {
                Pool.Despawn(RoleModelTran1);
            }
	        string prefabName = Singleton<RoleModel>.Instance.RoleList[index-1].PrefabName;

	        RoleModelTran1 = Pool.Spawn(Singleton<RoleModel>.Instance.RoleList[index-1].PrefabName);

	        if (prefabName.Contains("zzx"))
	        {
	            Transform st = Pool.Spawn("zzx_enter_silk");
	            st.SetParent(RoleModelTran1);
	            silkTran1 = st;
	            st.localPosition = Vector3.zero;
            }

            RoleModelTran1.SetParent(transform.FindChild("ModelNode"));

	        RoleModelTran1.SetLayerRecursive(20);
	       
	        RoleModelTran1.GetComponent<RoleDressManager>().InitRoleDress(Singleton<DressModel>.Instance.GetWearDress(index));

            AnimatorManager manager = RoleModelTran1.GetComponent<AnimatorManager>();
	        if (manager)
	        {
	            manager.Init();
	            switch (type)
	            {
	                    case AnimationType.Null:
	                    {
	                        
	                    }
                        break;
                    case AnimationType.Lose:
	                    {
	                        manager.Lose();
	                    }
	                    break;
	                    case AnimationType.Win:
	                    {
	                        manager.Win();
	                    }
	                    break;
	            }
	        }
	    }

		public void LoadRoleModel(int index, Vector3 pos, Vector3 scale, Vector3 rotation, AnimationType type = AnimationType.Null)
		{
		    Model(index, type);

		    // The caller's position, scale and rotation are applied after Model has spawned and
		    // parented the model.
		    RoleModelTran1.localPosition = pos;
            RoleModelTran1.localScale = scale;
			RoleModelTran1.localEulerAngles = rotation;

        }
		#endregion

		#region 接口

	    public void SetActive(bool isActive)
	    {
            gameObject.SetActive(isActive);
        }

	    void OnDestroy()
	    {
            Singleton<EventDispatcher>.Instance.RemoveListener("changeDress", changeDress);
		    print("Script was destroyed");
		}

        #endregion
    }
}
