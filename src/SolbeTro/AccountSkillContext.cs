/*
 * Holds the bindable state of the account skill page: three skill slots, the detailed view of the
 * selected skill and that skill's id. Tab clicks and upgrade clicks do not edit these properties
 * in place. Instead they change the selected id or the stored level, then ask AccountSkillModel
 * for a freshly built context and hand it to the ContextMgr holders for the buy-play page and the
 * level-select page. Both holders must already be registered on ContextMgr before any click
 * arrives.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    public class AccountSkillContext : Context
    {
        private readonly Property<AccountSkillSelectedContext> accountSkillSelectedProperty = new Property<AccountSkillSelectedContext>();

        private readonly Property<AccountSkillItemContext> accountSkill1Property = new Property<AccountSkillItemContext>();

        private readonly Property<AccountSkillItemContext> accountSkill2Property = new Property<AccountSkillItemContext>();

        private readonly Property<AccountSkillItemContext> accountSkill3Property = new Property<AccountSkillItemContext>();


        /// <summary>
        /// Id of the skill shown in detail; AccountSkillModel uses it as the skill part of the
        /// config key (id * 1000 + level).
        /// </summary>
        private readonly Property<int> selectedIdProperty = new Property<int>();


        /// <summary>
        /// 获取或设置被选中的技能
        /// </summary>
        public AccountSkillSelectedContext accountSkillSelected
        {
            get { return this.accountSkillSelectedProperty.Value; }
            set { this.accountSkillSelectedProperty.Value = value; }
        }

        /// <summary>
        /// 获取或设置账号技能1
        /// </summary>
        public AccountSkillItemContext accountSkill1
        {
            get { return this.accountSkill1Property.Value; }
            set { this.accountSkill1Property.Value = value; }
        }

        /// <summary>
        /// 获取或设置账号技能2
        /// </summary>
        public AccountSkillItemContext accountSkill2
        {
            get { return this.accountSkill2Property.Value; }
            set { this.accountSkill2Property.Value = value; }
        }

        /// <summary>
        /// 获取或设置账号技能3
        /// </summary>
        public AccountSkillItemContext accountSkill3
        {
            get { return this.accountSkill3Property.Value; }
            set { this.accountSkill3Property.Value = value; }
        }

        /// <summary>
        /// 获取或设置被选中的技能编号
        /// </summary>
        public int selectedId
        {
            get { return this.selectedIdProperty.Value; }
            set { this.selectedIdProperty.Value = value; }
        }

        /// <summary>
        /// 点击了页签
        /// </summary>
        /// <param name="id"></param>
        public void ClickTab(string id)
        {
            // Only the id changes here; the refresh below rebuilds the whole context from it.
            selectedId = ExtensionTool.ToInt(id);
            RefrehContext();
        }

        /// <summary>
        /// 点击了升级按钮
        /// </summary>
        public void ClickUpGradeBtn()
        {
            // Checks run in this order: level cap of 100, then account level, then gold. The first
            // one that fails shows its message and returns, so nothing is charged or saved.
            if (accountSkillSelected.lvl >= 100)
            {
                UIManager.Tip("该账号技能等级已满级！");
                return;
            }
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Level < accountSkillSelected.needAccountLevel)
            {
                UIManager.Tip("需要" + accountSkillSelected.needAccountLevel + "级账号等级才能继续升级");
                return;
            }
            int itemId = 1;//要扣除的物品的id
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Gold < accountSkillSelected.cost)
            {
                // When gold is short, the resource gift pack for item 1 is offered instead of
                // upgrading.
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(itemId);
                return;
            }

            //扣钱
            ItemUtil.Add(itemId, -accountSkillSelected.cost);
            //成功升级
            Singleton<DBMgr>.Instance.SavePublicInfo("AccountSkillLvl", accountSkillSelected.id, (accountSkillSelected.lvl + 1).ToString());

            // The stored level is already one higher, so the rebuilt context reads the next row.
            // For example, skill 2 going from 4 to 5 now takes its cost from row 2005.
            RefrehContext();
        }

        /// <summary>
        /// Builds a new context rather than updating this one, then points both pages at it, so
        /// this instance is no longer the one those pages show.
        /// </summary>
        private void RefrehContext()
        {
            AccountSkillContext context = Singleton<AccountSkillModel>.Instance.GetContext(selectedId);
            MonoSingletonBase<ContextMgr>.Instance.BuyPlayAccountSkill.AccountSkillContext = context;
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel.accountSkillContext = context;
        }

    }

}
