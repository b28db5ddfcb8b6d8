/*
 * Root view model of the partner screen. It owns the ParterItems collection that PartnerModel
 * fills, and a ScrollPageContext. Init sizes the scroll page from the item count at that moment.
 * OnShow moves the page to the current role id and plays a sound.
 */
using System;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class PartnerUIContext : Context
    {
        private readonly Collection<PartnerItemContext> parterItems = new Collection<PartnerItemContext>();
        public Collection<PartnerItemContext> ParterItems
        {
            get { return this.parterItems; }
        }

        private readonly Property<ScrollPageContext> ScrollPageProperty = new Property<ScrollPageContext>();
        public ScrollPageContext ScrollPage
        {
            get { return this.ScrollPageProperty.Value; }
            set { this.ScrollPageProperty.Value = value; }
        }
        public PartnerUIContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.Partner = this;
        }

        public override void Init()
        {
            base.Init();
            this.ScrollPage = new ScrollPageContext(ParterItems.Count, SelectPartner);
        }

        public override void OnShow()
        {
            base.OnShow();
            this.ScrollPage.InitPos(Singleton<RoleModel>.Instance.CurRoleId);
            AudioManger.Instance.PlaySoundByName("ui_tuoluo");
        }

       
        /// <summary>
        /// Scroll page callback: the selected index is loaded as the current role.
        /// </summary>
        public void SelectPartner(int index) {
            Singleton<RoleModel>.Instance.InitRoleInfo(index, false);
        }

    }
}
