using CustomET;

namespace SolbeTro
{
    public class DressInfo
    {
        public int Id;

        //装备的等级
        public int level;

        //升级的碎片数量
        public int pieceCount;

        //装备物品的id （用来label显示）
        public int itemId;

        //装备名字
        public string name;

        //装备的icon path
        public string icon;

        //装备的大图 path
        public string model;
        public int partType;

        //装备的Orange purple blue
        public int trait;

        //装备的普通装备 还是光环装备
        public int type;

        //装备增加属性的类型（暴击伤害等）
        public int propType;

        //装备增加属性的初始值
        public float propInit;

        //升级一次增加的值
        public float propUpgrade;

        //可以升级
        public bool canUp;

        //是否新获得
        public bool isNew = false;

        /// <summary>
        /// 下一个等级需要的碎片数量
        /// </summary>
        /// <value>The pay piece.</value>
        public int payPiece
        {
            get
            {	                               
                int key = trait*100 + level +1 ;
                return Singleton<ConfigData>.Instance.DressLevelUp.ContainsKey (key) ? Singleton<ConfigData>.Instance.DressLevelUp [key] ["PayPiece"].ToInt () : 0;
            }
        }

        /// <summary>
        /// 下一个等级需要消耗的金币
        /// </summary>
        /// <value>The pay gold.</value>
        public int payGold
        {
            get
            {
                         
                int key = trait*100 + level +1;
                return Singleton<ConfigData>.Instance.DressLevelUp.ContainsKey (key) ? Singleton<ConfigData>.Instance.DressLevelUp [key] ["PayGold"].ToInt () : 0;
            }
        }

        /// <summary>
        /// 是否穿戴上这件装备
        /// </summary>
        /// <value><c>true</c> if this instance is dress; otherwise, <c>false</c>.</value>
        public bool isDress {
            get {
                return Singleton<RoleModel>.Instance.GetCurRoleInfo ().RoleDress.Contains(Id.ToString());
            }
        }
    }
}
