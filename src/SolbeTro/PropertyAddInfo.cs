/*
 * Sums stat bonuses by integer id from six game models at Init and answers lookups as raw sums or
 * as fractions of 100. Ids that appear in several sources add together, and a missing id reads as
 * 0. AddPropertyVar can add more during the run without raising any event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace SolbeTro
{
    public class PropertyAddInfo
    {
        private Dictionary<int, float> PropertyDic;

        public PropertyAddInfo Init()
        {
            PropertyDic = new Dictionary<int, float>();
            // Each source must return a non-null dictionary, since foreach over null throws a
            // NullReferenceException.
            AddTempDicToPropertyDic(Singleton<OpenPropModel>.Instance.GetPropertyAdd());//开始能力
            AddTempDicToPropertyDic(Singleton<AccountSkillModel>.Instance.GetPropertyAdd());//账号技能
            AddTempDicToPropertyDic(Singleton<PartnerModel>.Instance.GetPropertyAdd());//精灵
            AddTempDicToPropertyDic(Singleton<RoleModel>.Instance.GetPropertyAdd());//角色属性
            AddTempDicToPropertyDic(Singleton<DressModel>.Instance.GetPropertyAdd());//套装
            AddTempDicToPropertyDic(Singleton<SkateModel>.Instance.GetPropertyAdd());//滑板
            return this;
        }

        private void AddTempDicToPropertyDic(Dictionary<int, float> tempDic)
        {
            foreach (KeyValuePair<int, float> kv in tempDic)
            {
                if(!PropertyDic.ContainsKey(kv.Key))
                {
                    PropertyDic.Add(kv.Key, kv.Value);
                }
                else
                {
                    PropertyDic[kv.Key] += kv.Value;
                }
            }
        }

        /// <summary>
        /// The public enum overloads cast to int and land here.
        /// </summary>
        private float GetPropertyAdd(int id)
        {
            float value = 0;
            if (PropertyDic.ContainsKey(id))
            {
                value += PropertyDic[id];
            }
            return value;
        }
        public float GetPercentAdd(PropertyAddType type)
        {
            // Stored values are percentages: a total of 25 returns 0.25.
            return GetPropertyAdd((int)type) / 100f;
        }
        /// <summary>
        /// This sums first, then divides once: 10 and 15 give 0.25, and an empty argument list
        /// gives 0.
        /// </summary>
        public float GetPercentAdd(params PropertyAddType[] type)
        {
            float value = 0;
            foreach (PropertyAddType t in type)
            {
                value += GetPropertyAdd((int)t);
            }
            return value / 100f;
        }

        /// <summary>
        /// 计算属性加成数值，加成类型见 PropertyAddType
        /// </summary>
        /// <param name="type">Type.</param>
        public float GetPropertyAdd(PropertyAddType type)
        {
            return GetPropertyAdd((int)type);
        }
        public float GetPropertyAdd(params PropertyAddType[] type)
        {
            float value = 0;
            foreach (PropertyAddType t in type)
            {
                value += GetPropertyAdd((int)t);
            }
            return value;
        }

        public bool GetFixedAddEnabled(PropertyAddType type)
        {
            // True for any non-zero total, negative ones included.
            return GetPropertyAdd((int) type) == 0 ? false : true;
        }

        /// <summary>
        /// This adds to the existing total rather than replacing it. Later GetPercentAdd reads see
        /// the change, but values already derived, such as RoleRTInfo's maxima set in its Init, do
        /// not.
        /// </summary>
        public void AddPropertyVar(int id, float value)
        {
            if(PropertyDic.ContainsKey(id))
            {
                PropertyDic[id] += value;
            }
            else
            {
                PropertyDic.Add(id, value);
            }
        }
        public void AddPropertyVar(PropertyAddType type, float value)
        {
            AddPropertyVar((int)type, value);
        }
    }
}
