/*
 * Holds the bindable state of the dress screen: the selected part, ten slot contexts for that
 * part, the current role's worn dresses, the selected item and the suit bonus. The constructor
 * registers the instance as ContextMgr.Instance.Dress, through which DressModel and
 * DressItemContext call back into it. UpdateDressList is the central refresh: it rebuilds the
 * slots, then the worn list, then the suit type. Hiding, role switching and UpdateLockDressItem
 * call DressModel.BackDressWears, which reloads the stored wears.
 */
using System;
using System.Collections.Generic;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class DressUIContext : Context
    {
        /// <summary>
        /// 当前部位
        /// </summary>
        private readonly Property<int> CurPartProperty = new Property<int>();

        public int CurPart
        {
            get { return this.CurPartProperty.Value; }
            set { this.CurPartProperty.Value = value; }
        }

        #region context

        private readonly Property<string> nameProperty = new Property<string>();

        private readonly Property<int> levelProperty = new Property<int>();

        private readonly Property<Sprite> skillImgProperty = new Property<Sprite>();

        public Sprite SkillImg
        {
            get { return this.skillImgProperty.Value; }
            set { this.skillImgProperty.Value = value; }
        }

        private readonly Property<DressItemContext> itemContextProperty = new Property<DressItemContext>();

        public DressItemContext itemContext
        {
            get { return this.itemContextProperty.Value; }
            set { this.itemContextProperty.Value = value; }
        }

        /// <summary>
        /// Rebuilt by UpdateDressList with exactly ten entries.
        /// </summary>
        private readonly Collection<DressItemContext> dressItems = new Collection<DressItemContext>();

        public Collection<DressItemContext> DressItems
        {
            get { return this.dressItems; }
        }

        /// <summary>
        /// One entry per dress worn by the current role, rebuilt by UpdateWearList and read by
        /// updateSuitType.
        /// </summary>
        private readonly Collection<DressItemContext> dressWears = new Collection<DressItemContext>();

        public Collection<DressItemContext> DressWears
        {
            get { return this.dressWears; }
        }

        private readonly Property<string> SuitTextProperty = new Property<string>();

        private readonly Property<int> SuitTypeProperty = new Property<int>();

        /// <summary>
        /// DressItemContext checks this before wearing or auto-wearing a partType 4 dress.
        /// </summary>
        private readonly Property<bool> LockLastDressProperty = new Property<bool>();

        public bool LockLastDress
        {
            get { return LockLastDressProperty.Value; }
            set { LockLastDressProperty.Value = value; }
        }

        public int SuitType
        {
            get { return SuitTypeProperty.Value; }
            set { SuitTypeProperty.Value = value; }
        }

        public string SuitText
        {
            get { return SuitTextProperty.Value; }
            set { this.SuitTextProperty.Value = value; }
        }
        #endregion

        /// <summary>
        /// Registers itself globally before any refresh, with part 1 selected at start.
        /// </summary>
        public DressUIContext()
        {
            ContextMgr.Instance.Dress = this;
            CurPart = 1;
        }

        public override void OnShow()
        {
            base.OnShow();
            UpdateDressList(CurPart);
            UpdateLockDressItem();
        }
        public override void OnHide()
        {
            base.OnHide();
            DressModel.Instance.BackDressWears();
        }

        /// <summary>
        /// The lock applies unless the default privilege check passes or shop item "4" has been
        /// bought.
        /// </summary>
        public void UpdateLockDressItem()
        {
            LockLastDress = !PayControl.Instance.IsTeQuanShiZhuangKaiQiByDefalut() && !ShopModel.IsBought(4.ToString());
            DressModel.Instance.BackDressWears();
        }

        /// <summary>
        /// Always fills ten slots with the part's first ten dresses, then placeholders with Have
        /// false. A part with 4 dresses gets 6 placeholders, and any dresses beyond ten are not
        /// shown.
        /// </summary>
        public void UpdateDressList(int part){
            List<DressInfo> list = DressModel.Instance.GetDressByPart(part);
            DressItems.Clear();
            for (int i = 0; i < 10; i++){
                if(i < list.Count){
                    DressInfo info = list[i];
                    DressItems.Add(getcontext(info));
                }else{
                    DressItems.Add(new DressItemContext() { Have = false });
                }
            }
            UpdateWearList();
        }

        public void UpdateWearList(){
            List<DressInfo> list = DressModel.Instance.GetWearDress(RoleModel.Instance.CurRoleId);
            dressWears.Clear();
            for (int i = 0; i < list.Count; i++){
                DressInfo info = list[i];
                dressWears.Add(getcontext(info));
            }
            updateSuitType();
        }

        /// <summary>
        /// Selects a fresh context for info, then rebuilds the slots of CurPart, not of info's
        /// part.
        /// </summary>
        public void UpdateCurDress(DressInfo info){
            itemContext = getcontext(info);
            UpdateDressList(CurPart);
        }

        /// <summary>
        /// Builds a new context on each call, so contexts do not persist across refreshes. The
        /// shown value clamps level to at least 1: with propInit 5 and propUpgrade 2, level 0 shows
        /// 5 and level 3 shows 9. decAdd gets a + prefix only for a positive upgrade. Position x is
        /// (partType - 1) * 98, so part 3 sits at 196.
        /// </summary>
        private DressItemContext getcontext(DressInfo info){
            return new DressItemContext()
                   {
                       Id = info.Id,
                       itemId = info.itemId,
                       Have = true,
                       Name = info.name,
                       Level = info.level,
                       SkillImg = ImageLoad.Instance.NewSprite(info.icon),
                       TraitImg = ImageLoad.Instance.NewSprite("Dress/box0" + info.trait),
                       isDress = info.isDress,
                       isOpen = info.level > 0,
                       pieceCount = info.pieceCount,
                       payPiece = info.payPiece,
                       payGold = info.payGold,
                       model = info.model,
                       partType = info.partType,
                       trait = info.trait,
                       type = info.type,
                       Position = new Vector3((info.partType - 1) * 98, 0, 0),  
                       dec = string.Format(ConfigData.Instance.PropConfig[info.propType], string.Format("<size=19><color=#27A10F>{0}</color></size>", info.propInit + Mathf.Max(info.level - 1, 0) * info.propUpgrade)),
                       decAdd = info.propUpgrade > 0 ? string.Format("+{0}", info.propUpgrade) : info.propUpgrade.ToString()
                   };
        }

        /// <summary>
        /// A suit needs at least three worn dresses, all with the same positive type as the first.
        /// Types 2, 2, 2 give SuitType 2 and its PropConfig text. Otherwise SuitType is 0 and
        /// SuitText keeps its previous value.
        /// </summary>
        private void updateSuitType(){
            if (dressWears.Count < 3){
                SuitType = 0; return;
            }
            int suitType = dressWears[0].type;
            for (int i = 0; i < dressWears.Count; i++){
                if (dressWears[i].type <= 0 || dressWears[i].type != suitType)
                {
                    SuitType = 0;
                    return;
                }
            }
            SuitType = suitType;
            SuitText = ConfigData.Instance.PropConfig[SuitType];
        }

        /// <summary>
        /// Reverts unsaved wears before Main switches role, then rebuilds the slots for the new
        /// role.
        /// </summary>
        public void SelectLift(){
            DressModel.Instance.BackDressWears();
            ContextMgr.Instance.Main.liftBtn();
            UpdateDressList(CurPart);
        }

        public void SelectRight(){
            DressModel.Instance.BackDressWears();
            ContextMgr.Instance.Main.rightBtn();
            UpdateDressList(CurPart);
        }

        public void Pay3Btn(){
            PayControl.Instance.ShowGiftPackThreeYuan();
        }

        /// <summary>
        /// Relies on itemContext already being set, as InitContext does. If the selected item
        /// belongs to another part, the first slot becomes selected, which may be a placeholder.
        /// </summary>
        public void TapDress(int index)
        {
            CurPart = index;
            UpdateDressList(index);
            if(itemContext.partType != CurPart){
                itemContext = DressItems[0];
            }
        }

        public void TapItem(DressItemContext itemC){
            itemContext = itemC;
        }
    }

}
