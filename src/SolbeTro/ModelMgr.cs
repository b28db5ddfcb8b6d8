/*
 * Initialises the data models in a fixed order when this component wakes. ItemUtil.Init runs
 * first, before any model init. RoleModel.InitGameInfo runs before InitRoleInfo, which is passed
 * CurRoleId. Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SolbeTro
{
    public class ModelMgr : MonoBehaviour
    {
        void Awake ()
        {
            ItemUtil.Init();
            MonoSingletonBase<RefreshController>.Instance.CheckRefresh();
            Singleton<DressModel>.Instance.InitContext();
            Singleton<RoleModel>.Instance.InitGameInfo();
            Singleton<PartnerModel>.Instance.InitContext();
            // The second argument, true, is passed as given to InitRoleInfo.
            Singleton<RoleModel>.Instance.InitRoleInfo(Singleton<RoleModel>.Instance.CurRoleId, true);
            Singleton<SkateModel>.Instance.InitContext();
            Singleton<DiceModel>.Instance.InitContext();
            Singleton<GiftPackModel>.Instance.Init();
            Singleton<ShopModel>.Instance.Init();
            Singleton<EveryDayTaskModel>.Instance.Init();
            Singleton<AchievementModel>.Instance.Init();
            Singleton<ActivityEggModel>.Instance.Init();
            Singleton<BuyPlayAccountSkillModel>.Instance.Init();
            Singleton<OpenPropModel>.Instance.Init();
        }
	
        void Start () {
		
        }

        private void Update()
        {
     
        }
    }
}
