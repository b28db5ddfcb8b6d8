/*
 * Bound data for one skateboard row: name, model, background, cost, up to four bonus texts, and
 * IsOpen for owned boards. UpLevel buys the board with gems through SkateModel.SaveSkate.
 * UnLockDo, also used by SkateModel.SaveSkateByItemId, opens the board, makes it the partner and
 * dispatches ShowPartnerEffect with its Id so the matching ShowEffect plays. SelectPartner changes
 * ContextMgr.UI.Partner and refreshes the board in the scene.
 */
using Slash.Unity.DataBind.Core.Data;
using CustomET;
using UnityEngine;
using System;
using DG.Tweening;

namespace SolbeTro
{
    public class SkateItemContext : Context
    {
        /// <summary>
        /// Index is the 1-based position set by SkateModel.InitContext. Id is the item id used for
        /// config lookups, ownership and the partner choice.
        /// </summary>
        public int Index;
        public int Id;

        private readonly Property<string> nameProperty = new Property<string>();

        public string Name
        {
            get { return this.nameProperty.Value; }
            set { this.nameProperty.Value = value; }
        }

        private readonly Property<string> modelProperty = new Property<string>();

        public string Model
        {
            get { return this.modelProperty.Value; }
            set { this.modelProperty.Value = value; }
        }

        private readonly Property<int> levelProperty = new Property<int>();

        public int Level
        {
            get { return this.levelProperty.Value; }
            set
            {
                this.levelProperty.Value = value;

                // A positive level opens the board, but setting 0 or less never closes it.
                if (value > 0)
                {
                    IsOpen = true;
                }
            }
        }

        private readonly Property<Sprite> bgImgProperty = new Property<Sprite>();

        public Sprite BgImg
        {
            get { return this.bgImgProperty.Value; }
            set { this.bgImgProperty.Value = value; }
        }

        private readonly Property<bool> isOpenProperty = new Property<bool>();

        public bool IsOpen
        {
            get { return this.isOpenProperty.Value; }
            set { this.isOpenProperty.Value = value; }
        }

        //Cost
        private readonly Property<int> CostProperty = new Property<int>();

        public int Cost
        {
            get { return this.CostProperty.Value; }
            set { this.CostProperty.Value = value; }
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

        private readonly Property<string> gift4Property = new Property<string>();

        public string Gift4
        {
            get { return this.gift4Property.Value; }
            set { this.gift4Property.Value = value; }
        }

        public void SelectPartner()
        {
            // The scene is refreshed only when the partner actually changes, so reselecting the
            // current board does nothing.
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Partner != Id)
            {
                MonoSingletonBase<ContextMgr>.Instance.UI.Partner = Id;
                MonoSingletonBase<MainSceneMgr>.Instance.UpdateSkate();
            }

        }

        public void UpLevel()
        {
            // With too few gems, say Gem 50 against Cost 80, the resource pack offer is shown with
            // UpLevel itself passed as a delegate, and nothing is bought.
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Gem < Cost)
            {
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(2, UpLevel, null);
                return;
            }

            // SaveSkate adds the board to the items and takes Cost away before the board is opened
            // and selected.
            Singleton<SkateModel>.Instance.SaveSkate(this);

            UnLockDo();//解锁之后的操作，选中，发出事件
        }

        public void UnLockDo()
        {
            IsOpen = true;
            SelectPartner();
            Singleton<EventDispatcher>.Instance.Dispatch("ShowPartnerEffect", Id);
        }
    }
}
