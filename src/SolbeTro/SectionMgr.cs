/*
 * Builds and switches the tracks the run uses. Init caches item-group data and then builds the
 * main SectionList from ids chosen by the test settings or the fight type. Special spaces call
 * InitSpecialSpaceSectionList to build a second list, and CurSectionList keeps one of the two
 * active. The static Instance is set in Awake, so callers need this object to have woken first.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;
using LitJson;
using CustomET;
using SolbeTro;

namespace SolbeTro
{
    public class SectionMgr : MonoBehaviour
    {
        public static SectionMgr Instance = null;

        public bool isTestModel;
        public int testLevel;
        public string[] testSectionIDs;
        [SerializeField]
        public int OverLessID = 10000;
        [SerializeField]
        private int FindGemID = 20000;

        [HideInInspector]
        public SectionList MainSectionList;
        [HideInInspector]
        public SectionList SpecialSpaceSectionList;


        private SectionList _curSectionList;
        public SectionList CurSectionList
        {
           get
            {
                return _curSectionList;
            }
           // Deactivates both lists before activating the new one, so only value ends up active; a
           // null value fails after the others are already hidden.
           set
            {
                _curSectionList = value;
                if (MainSectionList != null)
                    MainSectionList.gameObject.SetActive(false);
                if (SpecialSpaceSectionList != null)
                    SpecialSpaceSectionList.gameObject.SetActive(false);
                value.gameObject.SetActive(true);
            }
        }

        public int FindGemTargetID;

        /// <summary>
        /// This list is shared: InitSpecialSpaceSectionList overwrites it with the special track's
        /// ids.
        /// </summary>
        public List<string> sectionIDList;

        //主section开始的位置
        private Vector3 mainStartPos = new Vector3(-5, 0, 0);
        //主section的长度
        private float mainColDis = 9f;
        public int BossSpaceID = 111;
        [HideInInspector]
        public Vector3 BossStartPos = new Vector3(-5, 0, 0);
        [HideInInspector]
        public float BossColDis = 6f;

        public int EnlargeID = 112;
        [HideInInspector]
        public Vector3 EnlargeStartPos = new Vector3(-12, 0, 0);
        [HideInInspector]
        public float EnlargeColDis = 12f;

        public int RewardID = 10000;
        [HideInInspector]
        public Vector3 RewardStartPos = new Vector3(-5, 0, 0);
        [HideInInspector]
        public float RewardColDis = 6f;

        void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            PreLoadItemDataToCache();

            InitMainSectionList();
        }

        private void InitMainSectionList()
        {
            if (isTestModel)
            {
                // testLevel takes precedence over testSectionIDs; with neither set, the serialized
                // sectionIDList is used as it stands.
                if(testLevel != 0)
                {
                    sectionIDList = CsvDataBase<LevelRoadData>.Instance.GetSectionIDList(testLevel);
                }
                else if(testSectionIDs != null && testSectionIDs.Length > 0)
                {
                    sectionIDList = new List<string>();
                    // Appends the first id once more after the list, so [a, b] becomes a, b, a.
                    for(int i=0;i<testSectionIDs.Length+1;i++)
                    {
                        sectionIDList.Add(testSectionIDs[i < testSectionIDs.Length ? i : 0]);
                    }
                }
            }
            else if (GlobalVarMgr.CurFightType == FightType.overLess)
            {
                sectionIDList = CsvDataBase<LevelRoadData>.Instance.GetSectionIDList(OverLessID);
            }
            else if (GlobalVarMgr.CurFightType == FightType.common)
            {
                sectionIDList = CsvDataBase<LevelRoadData>.Instance.GetSectionIDList(GlobalVarMgr.CurLevel);
            }
            else if (GlobalVarMgr.CurFightType == FightType.findGem)
            {
                // The target id is 20000 plus the stored FindGemType, so type 3 gives 20003.
                FindGemTargetID = FindGemID + Singleton<DBMgr>.Instance.GetGameInfo("FindGemType").ToInt();
                sectionIDList = CsvDataBase<LevelRoadData>.Instance.GetSectionIDList(this.FindGemTargetID, true, true);
            }

            // Fight types matched by none of the branches keep the current sectionIDList. The main
            // track starts at (-5, 0, 0) with SectionColDistance 9.
            Transform mainGO = new GameObject("MainSection").transform;
            MainSectionList = mainGO.gameObject.AddComponent<SectionList>();
            SectionInfo info = new SectionInfo();
            info.Pos = mainStartPos;
            info.SectionColDistance = mainColDis;
            MainSectionList.Init(sectionIDList,info);
            mainGO.parent = transform;

            // Setting the property activates the main list and hides any special one.
            CurSectionList = MainSectionList;
        }

        public void InitSpecialSpaceSectionList(int levelID, Vector3 startPos, float colDis)
        {
            sectionIDList = CsvDataBase<LevelRoadData>.Instance.GetSectionIDList(levelID);
            // Each call makes a new object, so id 111 gives SpecialSpaceSection111, and replaces
            // the SpecialSpaceSectionList reference; SpecialSpaceBase recycles that list on exit.
            Transform SpecialGO = new GameObject("SpecialSpaceSection"+levelID).transform;
            SpecialSpaceSectionList = SpecialGO.gameObject.AddComponent<SectionList>();
            SectionInfo info = new SectionInfo();
            info.Pos = startPos;
            info.SectionColDistance = colDis;
            SpecialSpaceSectionList.Init(sectionIDList, info);
            SpecialGO.parent = transform;

            CurSectionList = SpecialSpaceSectionList;
        }

        private void PreLoadItemDataToCache()
        {
            for(int i=1;i<100;i++)
            {
                // Ids 1 to 99 are tried; empty content and ids already in the static cache are
                // skipped, so repeated Init calls add nothing new.
                if(CsvDataBase<ItemGroupData>.Instance.GetContent(i) != string.Empty && !Section.itemCacheTable.ContainsKey(i))
                {
                    string content = CsvDataBase<ItemGroupData>.Instance.GetContent(i);
                    List<RunSceneElementInfo> runSceneElementData = RunScenEelementInfoMgr.ExplainContentStr(content);
                    Section.itemCacheTable.Add(i,runSceneElementData);
                }
            }
        }
    }
}
