/*
 * Builds account skill view data from two sources: the AccountSkill config table, keyed by skill
 * id * 1000 + level, and the saved AccountSkillLvl map from skill id to its level as text.
 * GetContext turns them into a fresh AccountSkillContext with three sorted slots and a detailed
 * view of one selected skill. GetPropertyAdd turns them into the property bonuses of every saved
 * skill at its current level. Both methods read the tables on every call and keep no state.
 */
using System;
using System.Collections.Generic;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    public class AccountSkillModel : Singleton<AccountSkillModel>
    {
        public AccountSkillContext GetContext(int selectedContextId)
        {
            AccountSkillContext context = new AccountSkillContext();
            context.selectedId = selectedContextId;

            #region 建立账号技能上下文对象
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic(DBName.AccountSkill.ToString());
            List<AccountSkillItemContext> accountContexts = new List<AccountSkillItemContext>();
            Dictionary<int, string> savedDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("AccountSkillLvl");
            // Each saved skill gets one slot. Its icon always comes from the level 1 row, e.g.
            // skill 3 reads row 3001 whatever its level.
            foreach (var item in savedDic.Keys)
            {
                AccountSkillItemContext accountContext = new AccountSkillItemContext();
                int key = item * 1000 + 1;
                accountContext.icon = ImageLoad.Instance.NewSprite(configDic[key][DBName.IconPath.ToString()]);
                accountContext.lvl = ExtensionTool.ToInt(savedDic[item]);
                accountContext.id = item;
                accountContext.canUp = accountContext.lvl < 100 ? true : false;
                accountContexts.Add(accountContext);
            }
            // Sorts ascending by skill id, so slot 1 holds the lowest id.
            accountContexts.Sort(new Comparison<AccountSkillItemContext>(delegate(AccountSkillItemContext o1, AccountSkillItemContext o2)
            {
                if (o2.id > o1.id)
                {
                    return -1;
                }
                else if (o2.id < o1.id)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }));

            // At least three saved skills are needed here; only the first three after sorting are
            // shown.
            context.accountSkill1 = accountContexts[0];
            context.accountSkill2 = accountContexts[1];
            context.accountSkill3 = accountContexts[2];

            #endregion

            // The selected skill must be in the saved map. Its level picks the config row, e.g.
            // skill 2 at level 5 reads row 2005.
            int lvl = ExtensionTool.ToInt(savedDic[context.selectedId]);
            Dictionary<string, string> selectedConfig = configDic[context.selectedId * 1000 + lvl];
            // The row's Id column is parsed and used as a key back into the same table for the
            // icon, property, value and required account level below.
            int selectedSkillId = ExtensionTool.ToInt(selectedConfig["Id"]);
            int selectedPropId = ExtensionTool.ToInt(selectedConfig["Id"]);

            Dictionary<int, Dictionary<string, string>> propConfig = Singleton<DBMgr>.Instance.GetConfigDic(DBName.PropertyAdd.ToString());
            context.accountSkillSelected = new AccountSkillSelectedContext();
            context.accountSkillSelected.icon = ImageLoad.Instance.NewSprite(configDic[selectedSkillId]["IconPath"]);
            context.accountSkillSelected.lvl = lvl;
            context.accountSkillSelected.name = propConfig[ExtensionTool.ToInt(configDic[selectedSkillId]["PropId"])]["Name"];
            // The property's Dec text is a format string, and its {0} is filled with the row's
            // PropValue.
            context.accountSkillSelected.desc = string.Format(propConfig[ExtensionTool.ToInt(configDic[selectedSkillId]["PropId"])]["Dec"], configDic[selectedSkillId]["PropValue"]);
            context.accountSkillSelected.cost = ExtensionTool.ToInt(selectedConfig["Cost"]);
            context.accountSkillSelected.canUp = lvl < 100 ? true : false;
            context.accountSkillSelected.id = context.selectedId;
            context.accountSkillSelected.needAccountLevel = ExtensionTool.ToInt(configDic[selectedSkillId]["NeedAccountLevel"]);
            return context;
        }

        /// <summary>
        /// 获取所有可用属性的当前值
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, float> GetPropertyAdd()
        {
            // Maps each property id to the bonus value of each saved skill at its current level.
            // If two skills share a PropId, the one enumerated later overwrites the other rather
            // than adding to it.
            Dictionary<int, float> propertyDic = new Dictionary<int, float>();
            Dictionary<int, Dictionary<string, string>> configDic = Singleton<DBMgr>.Instance.GetConfigDic(DBName.AccountSkill.ToString());
            Dictionary<int, string> savedDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("AccountSkillLvl");
            foreach (var item in savedDic.Keys)
            {
                // Uses the same key rule as GetContext, e.g. skill 1 at level 12 reads row 1012.
                Dictionary<string, string> temp = configDic[item * 1000 + ExtensionTool.ToInt(savedDic[item])];
                int propId = ExtensionTool.ToInt(temp["PropId"]);
                float value = ExtensionTool.ToFloat(temp["PropValue"]);
                propertyDic[propId] = value;
            }
            return propertyDic;
        }

    }

}
