/*
 * Bindable view data for one glory shop entry, built by GloryShopModel.GetGloryShopItemContext
 * from a config row. id is the row's Id and table names the config table it came from. Together
 * they let ClickBuyBtn write state 1 back to that exact row.
 */
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class GloryShopItemContext : Context
    {
        public int id;
        public int itemId;
        public int iconId;
        /// <summary>
        /// Either "GloryShopWeek" or "GloryShopDay", which decides where the bought state is saved.
        /// </summary>
        public string table;
        private readonly Property<string> descProperty = new Property<string>();
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();
        private readonly Property<Sprite> backGroundProperty = new Property<Sprite>();
        private readonly Property<int> countProperty = new Property<int>();
        private readonly Property<int> costProperty = new Property<int>();
        /// <summary>
        /// True when the row's state is 1.
        /// </summary>
        private readonly Property<bool> isBroughtProperty = new Property<bool>();

        private readonly Property<bool> isShowCountProperty = new Property<bool>();
        /// <summary>
        /// True when the current Glory is at least cost.
        /// </summary>
        private readonly Property<bool> isNotGrayProperty = new Property<bool>();
        private readonly Property<bool> isPieceProperty = new Property<bool>();

        public string desc
        {
            set
            {
                descProperty.Value = value;
            }
            get
            {
                return descProperty.Value;
            }
        }

        public Sprite icon
        {
            set
            {
                iconProperty.Value = value;
            }
            get
            {
                return iconProperty.Value;
            }
        }

        public Sprite backGround
        {
            set
            {
                backGroundProperty.Value = value;
            }
            get
            {
                return backGroundProperty.Value;
            }
        }


        public int count
        {
            set
            {
                countProperty.Value = value;
            }
            get
            {
                return countProperty.Value;
            }
        }

        public int cost
        {
            set
            {
                costProperty.Value = value;
            }
            get
            {
                return costProperty.Value;
            }
        }

        public bool isBrought
        {
            set
            {
                isBroughtProperty.Value = value;
            }
            get
            {
                return isBroughtProperty.Value;
            }
        }

        public bool isShowCount
        {
            set
            {
                isShowCountProperty.Value = value;
            }
            get
            {
                return isShowCountProperty.Value;
            }
        }

        public bool isNotGray
        {
            set
            {
                isNotGrayProperty.Value = value;
            }
            get
            {
                return isNotGrayProperty.Value;
            }
        }

        public bool isPiece
        {
            set
            {
                isPieceProperty.Value = value;
            }
            get
            {
                return isPieceProperty.Value;
            }
        }

        /// <summary>
        /// It grants count of itemId, deducts cost from item "4", and marks the row bought. It then
        /// reruns GloryShop.OnShow, which rebuilds every entry, so this instance is replaced.
        /// </summary>
        public void ClickBuyBtn()
        {
            ItemUtil.Add(itemId, count);
            ItemUtil.Add("4", -cost);
            Singleton<DBMgr>.Instance.SaveConfigValue(table, "state", id, 1.ToString());
            MonoSingletonBase<ContextMgr>.Instance.GloryShop.OnShow();
        }
    }
}
