/*
 * Plain data holder for a role. The constructor sets only Id, and callers fill the other public
 * fields.
 */
using CustomET;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class RoleInfo
    {
        public int Id;
        public int Level;
        public List<string> RoleDress;
        /// <summary>
        /// Computed on each read from RoleLevelData at key Id*100+Level, so role 2 at level 5 reads
        /// key 205's PayUp.
        /// </summary>
        public int UpgradeCost { get { return Singleton<ConfigData>.Instance.RoleLevelData[Id * 100 + Level]["PayUp"].ToInt(); } }
        /// <summary>
        /// True only for levels 1 to 29; level 0 and levels of 30 or more return false.
        /// </summary>
        public bool CanUp { get { return Level < 30 && Level > 0; } }
        //==================Define==========================

        public int HP;
        public string Name;
        public string SkillDec;
        public Sprite SkillIcon;
        public int Gift1;
        public int Gift1Count;
        public int Gift2;
        public int Gift2Count;
        public string PrefabName;
        public string AttackEffectName;
        public string SkillEffectName;
        public string StartGameEffectName;
        public string StartGameParentName;

        public string SoundShow;
        public string SoundGame;

        public int BuyLevel;
        public string BuyDec;

        public int ZhaohuanCostType;
        public int ZhaohuanCost;

        public int GoldCost;

        public RoleInfo(int id)
        {
            Id = id;
        }
    }
}
