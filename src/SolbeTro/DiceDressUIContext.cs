/*
 * Data-bound context that registers itself on ContextMgr when constructed, so DiceModel and item
 * contexts can reach it. It holds two lists of dice item contexts and an IsLuck flag that chooses
 * between them. The flag is set from the UI luck value against NeedLuck on show, and toggled by
 * ToCheck.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class DiceDressUIContext : Context
    {
        /// <summary>
        /// Threshold compared with the UI luck value here. DiceModel also pays this amount of item
        /// 5 for a type 2 draw.
        /// </summary>
        public int NeedLuck = 100;
        private readonly Property<int> MaxLuckProperty = new Property<int>();
        private readonly Property<bool> IsLuckProperty = new Property<bool>();
        private readonly Collection<DiceItemContext> itemList = new Collection<DiceItemContext>();
        private readonly Collection<DiceItemContext> luckitemList = new Collection<DiceItemContext>();

        public DiceDressUIContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.DiceDress = this;
        }

        public override void OnShow()
        {
            base.OnShow();
            IsLuck = MonoSingletonBase<ContextMgr>.Instance.UI.Luck >= NeedLuck;
            MaxLuck = Singleton<DiceModel>.Instance.GetMaxLuck();
        }

        public bool IsLuck
        {
            get { return IsLuckProperty.Value; }
            set { IsLuckProperty.Value = value; }
        }

        public int MaxLuck
        {
            get { return MaxLuckProperty.Value; }
            set { MaxLuckProperty.Value = value; }
        }

        public Collection<DiceItemContext> ItemList
        {
            get { return itemList; }
        }

        public Collection<DiceItemContext> LuckitemList
        {
            get { return luckitemList; }
        }

        /// <summary>
        /// (Id - 1) % 3 maps an Id to a slot index: Id 2 gives 1, and Id 5 also gives 1. The target
        /// list must hold at least three items. itemList is used while IsLuck is true, and
        /// luckitemList otherwise.
        /// </summary>
        public void UpdateToLuck(int Id)
        {
            var list = IsLuck ? itemList : luckitemList;
            list[(Id - 1) % 3].UpdateLastTime();
        }

        /// <summary>
        /// Switching off is always allowed. Switching on needs the UI luck to reach NeedLuck;
        /// otherwise a tip shows the required amount.
        /// </summary>
        public void ToCheck()
        {
            if (IsLuck)
            {
                IsLuck = false;
            }
            else if (MonoSingletonBase<ContextMgr>.Instance.UI.Luck >= NeedLuck)
            {
                IsLuck = true;
            }
            else
            {
                UIManager.Tip(string.Format("需要{0}幸运值！", NeedLuck), null);
            }
        }
    }
}
