/*
 * Bindable view model for one partner card. PartnerModel.InitContext sets its identity fields.
 * UpdateLevel looks up the PartnerLevelData row keyed Index*100+Level and derives the name, icon,
 * star level, cost and three gift descriptions from it, then rebuilds the skill contexts. UpLevel
 * checks the right currency: gems to unlock at level 0, gold to level up after that. If funds are
 * short it opens a resource gift pack with UpLevel as the callback; otherwise SaveUp lets
 * PartnerModel charge and persist, then reloads Level from ItemUtil and refreshes.
 */
using CustomET;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using System.Collections.Generic;

namespace SolbeTro
{
    public class PartnerItemContext : Context
    {
        /// <summary>
        /// 1-based position assigned in InitContext; it is the hundreds part of every
        /// PartnerLevelData key.
        /// </summary>
        public int Index;//当前数据坐标
        public int Id;//当前数据id
        public int PieceId;
        /// <summary>
        /// Selects the card background "Partner/bgPet0" + Trait in InitContext.
        /// </summary>
        public int Trait;
        /// <summary>
        /// Split from the config "Icon" field on '|'. Index 0 is used below level 20 and index 1
        /// from level 20, so a second entry is needed once the partner reaches 20.
        /// </summary>
        public string[] Icons;

        //角色名称
        private readonly Property<string> nameProperty = new Property<string>();
        public string Name
        {
            get { return this.nameProperty.Value; }
            set { this.nameProperty.Value = value; }
        }

        //model
        private readonly Property<string> modelProperty = new Property<string>();
        public string Model
        {
            get { return this.modelProperty.Value; }
            set { this.modelProperty.Value = value; }
        }

        private readonly Property<int> levelProperty = new Property<int>();
        /// <summary>
        /// The setter only ever turns IsOpen on for a positive level; setting 0 leaves IsOpen
        /// unchanged.
        /// </summary>
        public int Level
        {
            get { return this.levelProperty.Value; }
            set {
                this.levelProperty.Value = value;
                if(value > 0)
                {
                    this.IsOpen = true;
                }
            }
        }

        private readonly Property<int> StarLevelProperty = new Property<int>();
        /// <summary>
        /// Derived in UpdateLevel as Level/10 with integer division, so level 25 gives 2 stars.
        /// </summary>
        public int StarLevel
        {
            get { return this.StarLevelProperty.Value; }
            set { this.StarLevelProperty.Value = value; }
        }

        private readonly Property<Sprite> iconImgProperty = new Property<Sprite>();
        public Sprite IconImg
        {
            get { return this.iconImgProperty.Value; }
            set { this.iconImgProperty.Value = value; }
        }

        private readonly Property<Sprite> bgImgProperty = new Property<Sprite>();
        public Sprite BgImg
        {
            get { return this.bgImgProperty.Value; }
            set { this.bgImgProperty.Value = value; }
        }

        private readonly Property<Sprite> pieceImgProperty = new Property<Sprite>();

        private readonly Property<bool> isOpenProperty = new Property<bool>();
        public bool IsOpen
        {
            get { return this.isOpenProperty.Value; }
            set { this.isOpenProperty.Value = value; }
        }


        //该伙伴已选中
        private readonly Property<bool> isCheckProperty = new Property<bool>();
        private readonly Property<string> btnTextProperty = new Property<string>();
        private readonly Property<int> pieceCountProperty = new Property<int>();
        private readonly Property<int> pieceTotalProperty = new Property<int>();
        private readonly Property<int> goldCountProperty = new Property<int>();
        public int GoldCount
        {
            get { return this.goldCountProperty.Value; }
            set { this.goldCountProperty.Value = value; }
        }

        private readonly Property<string> gift1Property = new Property<string>();
        public string Gift1
        {
            get { return this.gift1Property.Value; }
            set { this.gift1Property.Value = value; }
        }

        private readonly Property<string> gift2Property = new Property<string>();
        public string Gift2
        {
            get { return this.gift2Property.Value; }
            set { this.gift2Property.Value = value; }
        }

        private readonly Property<string> gift3Property = new Property<string>();
        public string Gift3
        {
            get { return this.gift3Property.Value; }
            set { this.gift3Property.Value = value; }
        }

        //礼包1属性加成
        private readonly Property<int> Gift1AddProperty = new Property<int>();
        public int Gift3Add
        {
            get { return this.Gift3AddProperty.Value; }
            set { this.Gift3AddProperty.Value = value; }
        }

        //礼包2属性加成
        private readonly Property<int> Gift2AddProperty = new Property<int>();
        public int Gift2Add
        {
            get { return this.Gift2AddProperty.Value; }
            set { this.Gift2AddProperty.Value = value; }
        }

        //礼包3属性加成
        private readonly Property<int> Gift3AddProperty = new Property<int>();
        public int Gift1Add
        {
            get { return this.Gift1AddProperty.Value; }
            set { this.Gift1AddProperty.Value = value; }
        }


        private readonly Property<SkillItemContext> SkillNextProperty = new Property<SkillItemContext>();
        public SkillItemContext SkillNext
        {
            get { return this.SkillNextProperty.Value; }
            set { this.SkillNextProperty.Value = value; }
        }

        private readonly Property<SkillItemContext> SkillCurProperty = new Property<SkillItemContext>();
        public SkillItemContext SkillCur
        {
            get { return this.SkillCurProperty.Value; }
            set { this.SkillCurProperty.Value = value; }
        }

        /// <summary>
        /// Star level needed to activate gift slot v, read at index v-1: slot 1 needs 0, slot 2
        /// needs 1, slot 3 needs 3.
        /// </summary>
        private int[] giftStars = { 0, 1, 3 };

        public PartnerItemContext() { }      

        /// <summary>
        /// 更新伙伴等级
        /// </summary>
        public void UpdateLevel()
        {
            // Example: Index 2, Level 15 gives row key 215. A missing row throws from the indexer.
            Dictionary<string, string> dic = Singleton<ConfigData>.Instance.PartnerLevelData[Index * 100 + Level];
            this.Name = dic["Name"];
            // Example: level 19 uses Icons[0]; level 20 switches to Icons[1].
            this.IconImg = ImageLoad.Instance.NewSprite(Level < 20 ? Icons[0] : Icons[1]);
            this.StarLevel = Level/10;
            this.GoldCount = CustomET.ExtensionTool.ToInt(dic["Cost"]);
            // The gift texts are computed after StarLevel, because GetGiftDec compares the slot's
            // requirement against StarLevel.
            this.Gift1 = GetGiftDec(1,dic);
            this.Gift2 = GetGiftDec(2, dic);
            this.Gift3 = GetGiftDec(3, dic);
            this.Gift1Add = CustomET.ExtensionTool.ToInt(dic["PropAdd" + 1]);
            this.Gift2Add = CustomET.ExtensionTool.ToInt(dic["PropAdd" + 2]);
            this.Gift3Add = CustomET.ExtensionTool.ToInt(dic["PropAdd" + 3]);
            this.UpdateSkill();
        }

        /// <summary>
        /// Creates new current and next skill contexts each call; the bool selects the next-level
        /// version, and this card is passed as the owner.
        /// </summary>
        public void UpdateSkill()
        {
            this.SkillCur = new SkillItemContext(false, this);
            this.SkillNext = new SkillItemContext(true, this);
        }

        /// <summary>
        /// Builds a rich-text line for gift slot v. The config description carries {0} for
        /// PropValue, and the appended suffix carries {1} for a "+" sign and {2} for PropAdd. A
        /// negative PropAdd gets no "+" because the number carries its own sign. A blank PropId
        /// returns an empty string.
        /// </summary>
        private string GetGiftDec(int v, Dictionary<string, string> dic)
        {
            if(string.IsNullOrEmpty(dic["PropId" + v]))
            {
                return string.Empty;
            }
            int id = CustomET.ExtensionTool.ToInt(dic["PropId" + v]);
            int val = CustomET.ExtensionTool.ToInt(dic["PropValue" + v]);
            int valAdd = CustomET.ExtensionTool.ToInt(dic["PropAdd" + v]);
            string addString = valAdd > 0 ? "+" : string.Empty;
            string addDec = valAdd == 0 ? string.Empty :
                "             <color=#27a10f><size=19>{1}{2}</size></color>";
            string dec = Singleton<ConfigData>.Instance.PropConfig[id].ToString();
            int needStar = giftStars[v - 1];
            // Locked slot: the description is greyed and a red note with the required star count
            // is added. A non-zero PropAdd suffix is still appended.
            if (StarLevel < needStar)
            {
                dec = string.Format("<color=#747474>{0}</color>", dec);
                dec += string.Format("    <color=#ff0000>({0}星激活)</color>",needStar);
            }
            else if(valAdd == 0)
            {
                // An unlocked slot without a bonus is padded with spaces instead of a bonus
                // suffix.
                addDec += "                ";
            }
            string output = string.Format(dec + addDec,val,addString,valAdd);
            return output;

        }

        /// <summary>
        /// The order matters here. SavePartnerLevel decides between unlock and upgrade from the old
        /// Level and then adds 1 to the item. Level is only reloaded from ItemUtil after that, then
        /// the card refreshes and "ShowPartnerEffect" fires with Id.
        /// </summary>
        private void SaveUp()
        {
            Singleton<PartnerModel>.Instance.SavePartnerLevel(this);
            this.Level = ItemUtil.Get(this.Id);
            this.IsOpen = true;
            this.UpdateLevel();
            Singleton<EventDispatcher>.Instance.Dispatch("ShowPartnerEffect",this.Id);
        }

        public void GiftWinBtn() {
            Singleton<PayControl>.Instance.ShowGiftPackOneKey();
        }

        public void SwitchSkillBtn()
        {
            // Flips the shared skill panel flag on the UI context.
            MonoSingletonBase<ContextMgr>.Instance.UI.SkillOpen = !MonoSingletonBase<ContextMgr>.Instance.UI.SkillOpen;
        }

        /// <summary>
        /// Example: at Level 0 with 50 gems and GoldCount 80, the gem gift pack opens and UpLevel
        /// is passed as its callback. At Level 3, gold is compared with GoldCount instead.
        /// </summary>
        public void UpLevel()
        {
            if (Level == 0 && MonoSingletonBase<ContextMgr>.Instance.UI.Gem < this.GoldCount)
            {
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(2,this.UpLevel);
                return;
            }
            if (Level > 0 &&MonoSingletonBase<ContextMgr>.Instance.UI.Gold < this.GoldCount)
            {
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(1,this.UpLevel);
                return;
            }
            this.SaveUp();
        }
    }
}
