/*
 * Keeps the in-memory dress catalogue and handles wearing, upgrading and collecting dress pieces.
 * DressModel rebuilds DressList from the dress and item configs, merged with the saved Level and
 * PieceCount rows, and each save method calls InitAllDress afterwards so the list matches storage.
 * DressItemContext is the bindable view of one DressInfo. Its tap and upgrade handlers go through
 * RoleModel, DressModel and the shared DressUIContext at ContextMgr.Instance.Dress, which then
 * rebuilds its item contexts. Code here indexes DressList[Id - 1], which assumes the config rows
 * are in Id order starting at 1.
 */
using System.Collections.Generic;
using System;
using CustomET;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    /// <summary>
    /// Bindable data for one dress slot. Property-backed members notify bound UI when they change,
    /// while Id, itemId, model and partType are plain fields set once by DressUIContext. A slot
    /// with Have false is an empty placeholder, and its tap handlers do nothing.
    /// </summary>
    public class DressItemContext : Context
    {

        #region context
        public int Id;
        public int itemId;
        public string model;
        public int partType;
        private readonly Property<bool> haveProperty = new Property<bool>();
        public bool Have
        {
            get { return this.haveProperty.Value; }
            set { this.haveProperty.Value = value; }
        }
        private readonly Property<string> nameProperty = new Property<string>();
        public string Name
        {
            get { return nameProperty.Value; }
            set { nameProperty.Value = value; }
        }
        private readonly Property<string> decProperty = new Property<string>();
        public string dec {
            get { return decProperty.Value; }
            set { decProperty.Value = value; }
        }
        private readonly Property<string> decAddProperty = new Property<string>();
        public string decAdd
        {
            get { return decAddProperty.Value; }
            set { decAddProperty.Value = value; }
        }
        private readonly Property<int> levelProperty = new Property<int>();
        public int Level
        {
            get { return levelProperty.Value; }
            set { levelProperty.Value = value; }
        }
        private readonly Property<Sprite> skillImgProperty = new Property<Sprite>();
        public Sprite SkillImg
        {
            get { return skillImgProperty.Value; }
            set { skillImgProperty.Value = value; }
        }
        private readonly Property<Sprite> traitImgProperty = new Property<Sprite>();
        public Sprite TraitImg
        {
            get { return traitImgProperty.Value; }
            set { traitImgProperty.Value = value; }
        }
        private readonly Property<bool> isDressProperty = new Property<bool>();
        public bool isDress
        {
            get { return isDressProperty.Value; }
            set { isDressProperty.Value = value; }
        }
        private readonly Property<bool> isOpenProperty = new Property<bool>();
        public bool isOpen
        {
            get { return isOpenProperty.Value; }
            set { isOpenProperty.Value = value; }
        }
        private readonly Property<int> pieceCountProperty = new Property<int>();
        public int pieceCount
        {
            get { return pieceCountProperty.Value; }
            set { pieceCountProperty.Value = value; }
        }
        private readonly Property<int> payPieceProperty = new Property<int>();
        public int payPiece
        {
            get { return payPieceProperty.Value; }
            set { payPieceProperty.Value = value; }
        }
        private readonly Property<int> payGoldProperty = new Property<int>();
        public int payGold
        {
            get { return payGoldProperty.Value; }
            set { payGoldProperty.Value = value; }
        }
        private readonly Property<int> traitProperty = new Property<int>();
        public int trait
        {
            get { return traitProperty.Value; }
            set { traitProperty.Value = value; }
        }
        private readonly Property<int> typeProperty = new Property<int>();
        public int type
        {
            get { return typeProperty.Value; }
            set { typeProperty.Value = value; }
        }
        private readonly Property<Vector3> PositionProperty = new Property<Vector3>();
        public Vector3 Position
        {
            get { return PositionProperty.Value; }
            set { PositionProperty.Value = value; }
        }
        #endregion

        /// <summary>
        /// Wears this dress for the current role. An open partType 4 dress while LockLastDress is
        /// set calls ShowGiftPackResource_Type4(30001) instead of being worn.
        /// </summary>
        public void TapDressItem(){
            DressItemContext context = this;
            if (!Have){
                return;
            }
            if(partType == 4 && ContextMgr.Instance.Dress.LockLastDress && isOpen){
                PayControl.Instance.ShowGiftPackResource_Type4(30001);
                return ;
            }
            // UpdateDressList replaces DressItems with fresh contexts for the part, so the isDress
            // assignment below updates only this instance, which may no longer be in the list.
            RoleModel.Instance.SaveRoleDress(context, true);
            ContextMgr.Instance.Dress.UpdateDressList(context.partType);
            isDress = true;
        }
        /// <summary>
        /// Mirrors TapDressItem without the lock check: SaveRoleDress(context, false) removes the
        /// wear and the part's list is rebuilt.
        /// </summary>
        public void TapUnDressItem()
        {
            DressItemContext context = this;
            if (!Have){
                return;
            }
            RoleModel.Instance.SaveRoleDress(context, false);
            ContextMgr.Instance.Dress.UpdateDressList(context.partType);
            isDress = false;
        }

        /// <summary>
        /// Checks gold first, then pieces. Short on gold, it opens the gift pack and passes UpLevel
        /// itself as the callback. Short on pieces, NeedXPiece converts the shortfall into generic
        /// pieces: payPiece 10, pieceCount 6 and table value 3 give 4 * 6 = 24. If DressPieceCount
        /// covers that, a confirm window opens with [110000, count] and PayXPieceUp as callback;
        /// otherwise a tip is shown. With enough of both, SaveUp spends payPiece.
        /// </summary>
        public void UpLevel(){
            if(ContextMgr.Instance.UI.Gold < payGold){
                PayControl.Instance.ShowGiftPackResource_Type4(1, UpLevel);
            }else if(pieceCount < payPiece){
                int count = DressModel.Instance.NeedXPiece(trait, payPiece - pieceCount);
                if(count <= ContextMgr.Instance.UI.DressPieceCount){
                    List<int> data = new List<int>();
                    data.Add(110000);
                    data.Add(count);
                    WinManager.Instance.OpenWin(SystemEnum.type_ItemUse_Pay, data, PayXPieceUp);
                }else{
                    UIManager.Tip("碎片不足！");
                }
            }else{
                SaveUp(payPiece);
            }
        }

        /// <summary>
        /// Confirm callback. It recomputes the same NeedXPiece cost from trait, payPiece and
        /// pieceCount and takes it from DressPieceCount. It then passes pieceCount to SaveUp, so
        /// all held pieces of this dress are consumed and its count drops to zero.
        /// </summary>
        public void PayXPieceUp(){
            ContextMgr.Instance.UI.DressPieceCount -= DressModel.Instance.NeedXPiece(trait, payPiece - pieceCount);
            SaveUp(pieceCount);
        }

        /// <summary>
        /// Applies an upgrade that costs piece pieces through SaveDressLevel, which raises Level on
        /// this context, then fires the "ShowEffect" event.
        /// </summary>
        public void SaveUp(int piece){
            DressItemContext context = this;
            DressModel.Instance.SaveDressLevel(context, piece);
            Singleton<EventDispatcher>.Instance.Dispatch("ShowEffect");
            // A level of 1 after the increment means the dress was just unlocked. It is worn
            // automatically, marked open and selected through a fresh context from the reloaded
            // DressList, unless it is partType 4 while LockLastDress is set.
            if(context.Level == 1){
                if(partType == 4 && ContextMgr.Instance.Dress.LockLastDress){
                    return ;
                }
                context.TapDressItem();
                context.isOpen = true;
                ContextMgr.Instance.Dress.UpdateCurDress(DressModel.Instance.DressList[context.Id - 1]);
            }
        }
    }

    /// <summary>
    /// Singleton that owns DressList; other classes index it by dress Id - 1.
    /// </summary>
    public class DressModel : Singleton<DressModel>
    {
        public List<DressInfo> DressList = new List<DressInfo>();
        public DressModel()
        {
        }

        public void Init(){
            InitAllDress();
        }

        /// <summary>
        /// Shows part 1 and selects its first slot. This needs ContextMgr.Instance.Dress, set by
        /// the DressUIContext constructor, and it sets the itemContext that TapDress later reads.
        /// </summary>
        public void InitContext(){
            ContextMgr.Instance.Dress.UpdateDressList(1);
            ContextMgr.Instance.Dress.itemContext = ContextMgr.Instance.Dress.DressItems[0];
        }

        /// <summary>
        /// Rebuilds DressList in DressConfig row order. Name, icon, model and trait come from the
        /// ItemConfig row named by ItemId. Part, type and property fields come from the dress row,
        /// and level and pieceCount come from the saved row keyed by dress Id. A missing item or
        /// save row makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public void InitAllDress()
        {

            Dictionary<int, Dictionary<string, string>> SaveDic = DBMgr.Instance.GetUserDic("DressList");
            Dictionary<int, Dictionary<string, string>> ItemDic = ConfigData.Instance.ItemConfig;
            List<Dictionary<string, string>> DressConfig = ConfigData.Instance.DressConfig;
            // Clearing first makes each call a full reload, which every save method relies on.
            DressList.Clear();
            for (int i = 0; i < DressConfig.Count; i++){
                DressInfo info = new DressInfo();
                int id = DressConfig[i]["Id"].ToInt();
                info.Id = id;
                info.name = ItemDic[DressConfig[i]["ItemId"].ToInt()]["Name"];
                info.icon = ItemDic[DressConfig[i]["ItemId"].ToInt()]["Icon"];
                info.model = ItemDic[DressConfig[i]["ItemId"].ToInt()]["Model"];
                info.trait = ItemDic[DressConfig[i]["ItemId"].ToInt()]["Trait"].ToInt();
                info.partType = DressConfig[i]["PartType"].ToInt();
                info.type = DressConfig[i]["Type"].ToInt();
                info.itemId = DressConfig[i]["ItemId"].ToInt();
                info.propType = DressConfig[i]["PropType"].ToInt();
                info.propInit = DressConfig[i]["PropInit"].ToFloat();
                info.propUpgrade = DressConfig[i]["PropUpgrade"].ToFloat();
                info.level = SaveDic[id]["Level"].ToInt();
                info.pieceCount = SaveDic[id]["PieceCount"].ToInt();
                DressList.Add(info);
            }
        }

        public List<DressInfo> GetDressByPart(int part){
            List<DressInfo> list = new List<DressInfo>();
            for (int i = 0; i < DressList.Count; i++){
                if(DressList[i].partType == part){
                    list.Add(DressList[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// Reads the role's RoleDress strings. Each non-zero entry is a 1-based dress Id, and an
        /// entry that converts to 0 marks an empty slot, so ["3","0","7"] yields DressList[2] and
        /// DressList[6]. The role id is also 1-based into RoleList.
        /// </summary>
        public List<DressInfo> GetWearDress(int id){
            List<DressInfo> list = new List<DressInfo>();
            List<string> saveDress = RoleModel.Instance.RoleList[id - 1].RoleDress;
            for (int i = 0; i < saveDress.Count; i++){
                if(saveDress[i].ToInt() == 0) continue;
                list.Add(DressList[saveDress[i].ToInt() - 1]);
            }
            return list;
        }

        /// <summary>
        /// Sums the current role's worn-dress bonuses by property type, each worth propInit +
        /// (level - 1) * propUpgrade. For example, propInit 5, propUpgrade 2 and level 3 give 9,
        /// and dresses sharing a type add up. An active suit adds its SuitType as a key with value
        /// 1.
        /// </summary>
        public Dictionary<int, float> GetPropertyAdd(){
            Dictionary<int, float> prop = new Dictionary<int, float>();
            List<DressInfo> list = GetWearDress(RoleModel.Instance.CurRoleId);
            for (int i = 0; i < list.Count; i++){
                DressInfo info = list[i];
                if(prop.ContainsKey(info.propType)){
                    prop[info.propType] += info.propInit + (info.level - 1) * info.propUpgrade;
                }else{
                    prop.Add(info.propType, info.propInit + (info.level - 1) * info.propUpgrade);
                }
            }
            int suitType = ContextMgr.Instance.Dress.SuitType;
            if(suitType > 0) prop.Add(suitType, 1);
            return prop;
        }

        /// <summary>
        /// True when any dress worn by the current role has this part.
        /// </summary>
        public bool HaveTypeDress(int partType){
            List<DressInfo> list = GetWearDress(RoleModel.Instance.CurRoleId);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].partType == partType) {
                    return true;
                }
            }
            return false;
        }

        //取消过时装配
        public void BackDressWears(){
            // Without the main role manager or its model transform, the method returns before
            // touching RoleDress, so the in-memory wears stay as they are.
            if (MainRoleManager.Instance == null || MainRoleManager.Instance.RoleModelTran == null)
                return;
            List<string> rolewears = DBMgr.Instance.GetPublicInfo("RoleDress");
            int curRole = RoleModel.Instance.CurRoleId;
            // Replaces the current role's in-memory wears with that role's persisted '|'-separated
            // entry, at index curRole - 1, which discards unsaved changes. The model is then
            // redressed and "changeDress" is dispatched with the role id.
            RoleModel.Instance.RoleList[curRole - 1].RoleDress = new List<string>(rolewears[curRole - 1].Split('|'));
            MainRoleManager.Instance.RoleModelTran.GetComponent<RoleDressManager>().InitRoleDress(GetWearDress(curRole));
            Singleton<EventDispatcher>.Instance.Dispatch("changeDress", curRole);
        }

        //计算需要碎片
        public int NeedXPiece(int trait, int count){
            Dictionary<int, string> traitToDebris = ConfigData.Instance.TraitToPiece;
            int tempCount = traitToDebris[trait].ToInt() * 2;
            return count * tempCount;
        }

        //获得道具能得到的碎片
        public int ItemToXPiece(int trait){
            Dictionary<int, string> traitToDebris = ConfigData.Instance.TraitToPiece;
            int tempCount = traitToDebris[trait].ToInt();
            return tempCount;
        }

        /// <summary>
        /// Looks only at the first dress with this itemId and treats payPiece 0 as maxed. An
        /// unknown itemId returns false.
        /// </summary>
        public bool IsTopLevel(int itemId){
            for (int i = 0; i < DressList.Count; i++){
                if (DressList[i].itemId == itemId){
                    return DressList[i].payPiece == 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Level of the first dress with this itemId, or 0 when none matches, the same value a
        /// dress at level 0 returns.
        /// </summary>
        public int GetDressLevel(int itemId){
            for (int i = 0; i < DressList.Count; i++){
                if (DressList[i].itemId == itemId){
                    return DressList[i].level;
                }
            }
            return 0;

        }

        /// <summary>
        /// Spends payGold gold and payPiece pieces, then writes PieceCount and the incremented
        /// Level. The pre-increment saves the new level, so 0 becomes 1. InitAllDress then reloads,
        /// so DressList[Id - 1] reflects the save. A new level of 1 reports the ownership
        /// achievement, and any higher level reports the daily upgrade task.
        /// </summary>
        public void SaveDressLevel(DressItemContext context, int payPiece){
            ItemUtil.Add(Item.Gold, -context.payGold);
            context.pieceCount -= payPiece;
            DBMgr.Instance.SaveValue("DressList", "PieceCount", context.Id, context.pieceCount.ToString());
            DBMgr.Instance.SaveValue("DressList", "Level", context.Id, (++context.Level).ToString());
            InitAllDress();
            ContextMgr.Instance.Dress.UpdateCurDress(DressList[context.Id - 1]);
            if(context.Level == 1){
                AchievementCheckManager.Instance.Check(AchievementType.YongYouZhuangBan, 1);
            }else{
                AchievementCheckManager.Instance.Check(EveryDayTaskType.ShengJiZhuangBan, 1);
            }
        }

        /// <summary>
        /// Handles receiving a whole dress. A level 0 dress is saved at level 1, and the new-dress
        /// window opens only in the UI scene once the guide is over. An owned dress opens the
        /// repeat window instead. Only the first match is handled, and DressList is reloaded even
        /// when nothing matched.
        /// </summary>
        public void SaveDress(int itemId){
            for (int i = 0; i < DressList.Count; i++){
                DressInfo info = DressList[i];
                if(info.itemId == itemId){
                    if (info.level == 0){
                        DBMgr.Instance.SaveValue("DressList", "Level", info.Id, "1");
                        if(GlobalVarMgr.loadingSceneType == LoadingType.type_UIScene && GuideControl.Instance.GetIsGuideOver()){
                            WinManager.Instance.OpenWin(SystemEnum.type_NewDress, itemId);
                        }
                    }else{
                        WinManager.Instance.OpenWin(SystemEnum.type_DressRepeat, itemId);
                    }
                    break;
                }
            }
            InitAllDress();
        }

        /// <summary>
        /// Adds count pieces to the dress whose itemId equals itemId % 100000, so 123456 maps to
        /// 23456, then saves the new count and reloads.
        /// </summary>
        public void SaveDressPiece(int itemId, int count){
            DressInfo info = null;
            int debrisId = itemId % 100000;
            for (int i = 0; i < DressList.Count; i++){

                if(DressList[i].itemId == debrisId){
                    info = DressList[i];
                    break;
                }
            }
            info.pieceCount += count;
            DBMgr.Instance.SaveValue("DressList", "PieceCount", info.Id, info.pieceCount.ToString());
            InitAllDress();
        }
    }

}
