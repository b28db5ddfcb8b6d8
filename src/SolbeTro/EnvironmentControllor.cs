/*
 * Scrolls a chain of pooled scenery parts behind the run, joining each part so that its StartPoint
 * sits on the previous part's EndPoint. New parts are added ahead of the player and old ones are
 * despawned behind. Init must be called before Update runs, since it fetches the pool, builds the
 * first two parts and sets the camera references. The whole object also follows the camera
 * vertically, but only when the gap between them drifts out of a set band.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
    public class EnvironmentControllor : MonoBehaviour
    {
        public static EnvironmentControllor Instance;
        public Transform[] envParts;
        private PathologicalGames.SpawnPool pool;
        /// <summary>
        /// Frame counter, so Check runs once every eleven frames.
        /// </summary>
        private int checkCount;
        private List<Transform> envList = new List<Transform>();
        /// <summary>
        /// Allowed part IDs for this level; each is an index into envParts.
        /// </summary>
        private List<int> envIdList;
        public Vector3 BeginPointPos = new Vector3(-20, -20, 90);

        /// <summary>
        /// frontTran is the EndPoint of the oldest part and lastTran that of the newest; Check
        /// compares the player's position against them.
        /// </summary>
        private Transform frontTran;
        private Transform lastTran;
        private Vector3 posTemp = Vector3.zero;
        private bool isUpMove;
        private Transform cameraTran;
        private float offset;
        private void Awake()
        {
            Instance = this;
        }

        public void Show(bool show = true)
        {
            this.gameObject.SetActive(show);
        }
        public void Init()
        {
            pool = PathologicalGames.PoolManager.Pools["EnvironmentPool"];
            InitData();
        }

        void Update()
        {
            checkCount++;
            if (checkCount > 10)
            {
                checkCount = 0;
                Check();
            }
            CheckOutEdge();
        }


        void InitData()
        {
            if (GlobalVarMgr.CurFightType == FightType.common)
            {
                // Common fights read their own level's list, overLess uses the fixed row 10000 and
                // all other types use row 20000. Entries are split on '|'.
                envIdList = (CsvDataBase<LevelRoadData>.Instance.GetEnvList(GlobalVarMgr.CurLevel)).ToList<int>('|');
            }
            else if (GlobalVarMgr.CurFightType == FightType.overLess)
            {
                envIdList = (CsvDataBase<LevelRoadData>.Instance.GetEnvList(10000)).ToList<int>('|');
            }
            else
            {
                envIdList = (CsvDataBase<LevelRoadData>.Instance.GetEnvList(20000)).ToList<int>('|');
            }
            for (int i = 0; i < 2; i++)
            {
                Transform envTran = GetRandomPart();
                envTran.parent = this.transform;
                envList.Add(envTran);
            }
            // The first part is placed at BeginPointPos, local to this object, and the second is
            // then joined to it.
            envList[0].localPosition = BeginPointPos;
            for (int i = 1; i < 2; i++)
            {
                Transform endTran = GetChildByName(envList[i - 1], "EndPoint");
                Transform staTran = GetChildByName(envList[i], "StartPoint");
                // diff is the part's offset from its StartPoint, so moving the part to EndPoint
                // plus diff lands its StartPoint on the previous EndPoint. The start child's
                // position is set before that move and set again after it, which leaves the child
                // at the joint.
                Vector3 diff = envList[i].position - staTran.position;
                staTran.position = endTran.position;
                envList[i].position = staTran.position + diff;
                staTran.position = endTran.position;
            }
            frontTran = GetChildByName(envList[0], "EndPoint");
            lastTran = GetChildByName(envList[1], "EndPoint");
            posTemp = this.transform.position;
            cameraTran = CameraFollow.instace.transform;
            // Stores the vertical gap from the camera to this object, which CheckOutEdge eases
            // back toward.
            offset = CameraFollow.instace.transform.position.y - this.transform.position.y;
        }

        /// <summary>
        /// Uses the same joining step as InitData, appending one part at the end and moving
        /// lastTran to it.
        /// </summary>
        void GenerateNext()
        {
            Transform envTran = GetRandomPart();
            envTran.parent = this.transform;
            envList.Add(envTran);
            int index = envList.Count - 1;
            Transform endTran = GetChildByName(envList[index - 1], "EndPoint");
            Transform staTran = GetChildByName(envList[index], "StartPoint");
            Vector3 diff = envList[index].position - staTran.position;
            staTran.position = endTran.position;
            envList[index].position = staTran.position + diff;
            staTran.position = endTran.position;
            lastTran = GetChildByName(envList[index], "EndPoint");
        }

        /// <summary>
        /// Despawns the oldest part and moves frontTran to the next one.
        /// </summary>
        void RecyclePre()
        {
            pool.Despawn(envList[0]);
            envList.RemoveAt(0);
            frontTran = GetChildByName(envList[0], "EndPoint");
        }

        /// <summary>
        /// A part is added when the newest EndPoint is less than 180 units ahead of the player, and
        /// the oldest is dropped once the player is more than 80 past its EndPoint. With the player
        /// at 500, a newest end at 650 triggers a new part and an oldest end at 410 is despawned.
        /// </summary>
        void Check()
        {
            if (lastTran.position.x - RoleController.Instance.transform.position.x < 180)
            {
                GenerateNext();
            }
            if (RoleController.Instance.transform.position.x - frontTran.position.x > 80)
            {
                RecyclePre();
            }
        }

        /// <summary>
        /// Only when the camera is more than 35 or less than 25 above this object does it ease its
        /// Y toward the camera minus offset, at the camera's vertical follow speed per second. X
        /// and Z stay as they are. posTemp keeps its Y between calls, so the easing resumes from
        /// where it stopped.
        /// </summary>
        void CheckOutEdge()
        {
            if (CameraFollow.instace.transform.position.y - this.transform.position.y > 35
                || CameraFollow.instace.transform.position.y - this.transform.position.y < 25)
            {
                posTemp.x = this.transform.position.x;
                posTemp.y = Mathf.Lerp(posTemp.y, cameraTran.position.y - offset, CameraFollow.instace.posFollowSpeed.y * Time.deltaTime);
                posTemp.z = this.transform.position.z;
                this.transform.position = posTemp;
            }
        }
        /// <summary>
        /// Picks a random entry of envIdList and spawns, by name from the pool, the envParts prefab
        /// at that index.
        /// </summary>
        Transform GetRandomPart()
        {
            int count = envIdList.Count;
            int index = UnityEngine.Random.Range(0, count);
            Transform envTran = pool.Spawn(envParts[envIdList[index]].name);
            return envTran;
        }
        Transform GetChildByName(Transform trans, string name)
        {
            for (int i = 0; i < trans.childCount; i++)
            {
                if (trans.GetChild(i).name == name)
                {
                    return trans.GetChild(i);
                }
            }
            return null;
        }
    }
}
