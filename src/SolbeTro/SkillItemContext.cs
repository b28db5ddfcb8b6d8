/*
 * Shows a partner skill at its current level or its next level. The constructor reads the
 * partner's skill level, adds one for a next-level card and caps it at 6. It then loads name,
 * icon, cost, time and three formatted bonus texts from PartnerSkillData. UpLevel spends Cost in
 * gems and calls SaveUp. SaveUp saves the level through PartnerModel and asks the owning partner
 * item to refresh its skill cards.
 */
using Slash.Unity.DataBind.Core.Data;
using System.Collections.Generic;
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    public class SkillItemContext : Context
    {
        bool isNext;
        PartnerItemContext partnerItem;
        public int Id;
        public int Trait;

        private readonly Property<string> nameProperty = new Property<string>();
        private readonly Property<int> levelProperty = new Property<int>();
        private readonly Property<Sprite> iconImgProperty = new Property<Sprite>();
        private readonly Property<int> CostProperty = new Property<int>();
        private readonly Property<int> TimeProperty = new Property<int>();
        private readonly Property<string> gift1Property = new Property<string>();
        private readonly Property<string> gift2Property = new Property<string>();
        private readonly Property<string> gift3Property = new Property<string>();
        private readonly Property<bool> ShowUpBtnProperty = new Property<bool>();

        public SkillItemContext(bool v, PartnerItemContext partnerItemContext)
        {
            isNext = v;
            partnerItem = partnerItemContext;

            // Id holds the partner's Index, which also keys the skill level and skill data
            // lookups.
            Id = partnerItem.Index;

            int level = Singleton<PartnerModel>.Instance.PartnerSkillLevel[partnerItem.Index].ToInt();
            // At level 6, a next-level card computes 7 and is capped back to 6, so it shows the
            // same data as the current card.
            Level = isNext ? level + 1 : level;
            Level = Level > 6 ? 6 : Level;

            // Partner index 3 at skill level 2 reads key 302.
            Dictionary<string, string> dic = Singleton<ConfigData>.Instance.PartnerSkillData[partnerItem.Index * 100 + Level];

            Name = dic["Name"];
            IconImg = ImageLoad.Instance.NewSprite(dic["Icon"]);
            Cost = dic["Cost"].ToInt();
            Time = dic["Time"].ToInt();
            // Uses the unadjusted level with integer division. A partner at level 25 with skill
            // level 2 gives 25/10 = 2 >= 2, so the button shows; at skill level 3 it hides.
            // Partner level 0 or skill level 6 always hide it.
            ShowUpBtn = partnerItem.Level / 10 >= level && partnerItem.Level > 0 && level < 6;

            // Each Prop entry is "propId,value", and fewer than two parts throws below.
            string[] prop1Arr = dic["Prop1"].Split(',');
            string[] prop2Arr = dic["Prop2"].Split(',');
            string[] prop3Arr = dic["Prop3"].Split(',');

            // The PropConfig entry acts as a format string whose {0} receives the value wrapped in
            // a green colour tag.
            Gift1 = string.Format(Singleton<ConfigData>.Instance.PropConfig[prop1Arr[0].ToInt()], string.Format("<color=#27a10f>{0}</color>", prop1Arr[1]));
            Gift2 = string.Format(Singleton<ConfigData>.Instance.PropConfig[prop2Arr[0].ToInt()], string.Format("<color=#27a10f>{0}</color>", prop2Arr[1]));
            Gift3 = string.Format(Singleton<ConfigData>.Instance.PropConfig[prop3Arr[0].ToInt()], string.Format("<color=#27a10f>{0}</color>", prop3Arr[1]));
        }

        public void UpLevel()
        {
            // When gems are short, the type-2 resource pack opens with UpLevel passed as its
            // callback, and nothing is spent.
            if (MonoSingletonBase<ContextMgr>.Instance.UI.Gem < Cost)
            {
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(2, UpLevel, null);
                return;
            }
            // Gems are deducted before SaveUp, so the level is saved only after payment.
            MonoSingletonBase<ContextMgr>.Instance.UI.Gem -= Cost;
            SaveUp();
        }

        public void SaveUp()
        {
            // The whole context is passed, so the saved level is whatever this card's Level holds
            // after the cap.
            Singleton<PartnerModel>.Instance.SaveSkillLevel(this);
            partnerItem.UpdateSkill();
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

        public int Level
        {
            get
            {
                return this.levelProperty.Value;
            }
            set
            {
                this.levelProperty.Value = value;
            }
        }

        public Sprite IconImg
        {
            get
            {
                return this.iconImgProperty.Value;
            }
            set
            {
                this.iconImgProperty.Value = value;
            }
        }

        public int Cost
        {
            get
            {
                return this.CostProperty.Value;
            }
            set
            {
                this.CostProperty.Value = value;
            }
        }

        public int Time
        {
            get
            {
                return this.TimeProperty.Value;
            }
            set
            {
                this.TimeProperty.Value = value;
            }
        }

        public string Gift1
        {
            get
            {
                return this.gift1Property.Value;
            }
            set
            {
                this.gift1Property.Value = value;
            }
        }

        public string Gift2
        {
            get
            {
                return gift2Property.Value;
            }

            set
            {
                gift2Property.Value = value;
            }
        }

        public string Gift3
        {
            get
            {
                return gift3Property.Value;
            }

            set
            {
                gift3Property.Value = value;
            }
        }

        public bool ShowUpBtn
        {
            get
            {
                return ShowUpBtnProperty.Value;
            }

            set
            {
                ShowUpBtnProperty.Value = value;
            }
        }
    }
}
