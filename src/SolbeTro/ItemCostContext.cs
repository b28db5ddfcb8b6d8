/*
 * Binds one cost entry. Update expects a List<int> of [itemId, count] and sets Count, plus Name
 * and Icon from ItemConfig. It also stores the callback that ToGo runs when one was given.
 */
using CustomET;
using Slash.Unity.DataBind.Core.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    public class ItemCostContext : Context
    {
        System.Action Act;
        private readonly Property<string> nameProperty = new Property<string>();
        private readonly Property<int> CountProperty = new Property<int>();
        private readonly Property<Sprite> IconProperty = new Property<Sprite>();

        public override void Update(object obj, Action act)
        {
            // If obj is not a List<int>, the cast gives null and the indexing below throws; the
            // list needs at least two entries.
            List<int> list = obj as List<int>;
            Act = act;
            // For [5, 300], Count becomes 300 and the name and icon come from item 5.
            Count = list[1];
            Name = Singleton<ConfigData>.Instance.ItemConfig[list[0]]["Name"];
            Icon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[list[0]]["Icon"]);
        }
        public string Name
        {
            get
            {
                return this.nameProperty.Value;
            }
            set
            {
                this.nameProperty.Value = value;
            }
        }
        public int Count
        {
            get
            {
                return this.CountProperty.Value;
            }
            set
            {
                this.CountProperty.Value = value;
            }
        }
        public Sprite Icon
        {
            get
            {
                return this.IconProperty.Value;
            }
            set
            {
                this.IconProperty.Value = value;
            }
        }
        public void ToGo()
        {
            // A null callback makes ToGo do nothing.
            if (Act != null)
            {
                Act();
            }
        }
    }
}
