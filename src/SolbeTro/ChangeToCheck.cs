/*
 * Trigger volume that turns the obstacles and props it touches into coins, score items or nothing.
 * Start stores the static Instance, hides the object and fetches ItemsPool. StartWave drops the
 * volume at the role and slides it along +x. StartChange keeps it parented to the role at a local
 * offset for a fixed time. Both end in EndChange, which hides it again. While it is active,
 * OnTriggerEnter queues touched items and Update hands each one to DealItem. DealItem acts by the
 * current changeType and may spawn a replacement item group one piece per frame, with each piece
 * flying to the role.
 */
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using CustomET;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
    public class ChangeToCheck : MonoBehaviour
    {
        /// <summary>
        /// ToSliver and ToCoin turn obstacles into silver or gold coin groups, ToLove upgrades
        /// small star-ice score props, ToNone recycles obstacles with no replacement, and
        /// ToScoreGroup turns obstacles into the scoreGroup item group.
        /// </summary>
        public enum ChangeType
        {
            ToSliver,
            ToCoin,
            ToLove,
            ToScoreGroup,
            ToNone
        }

        /// <summary>
        /// Item group ids spawned in place of an obstacle during silver and gold conversion,
        /// resolved by GenerateItemGroupByID.
        /// </summary>
        public int sliverCoinID;
        public int goldCoinID;

        /// <summary>
        /// Set by StartWave or StartChange and read by DealItem for every queued item.
        /// </summary>
        private ChangeType changeType;
        private SpawnPool itemPool;
        private MonsterObs monster;
        /// <summary>
        /// Item group id used by ToScoreGroup; it defaults to 13 unless it is set in the inspector.
        /// </summary>
        public int scoreGroup = 13;

        /// <summary>
        /// StartWave overwrites these for every type; the defaults of 6 and 0.45 match the ToNone
        /// and ToScoreGroup settings.
        /// </summary>
        private float changeDistance = 6f;
        private float changeTime = 0.45f;
        /// <summary>
        /// Filled by OnTriggerEnter and drained in Update, so items are converted in the next
        /// Update rather than inside the trigger callback.
        /// </summary>
        private Queue<Transform> ToDealItems = new Queue<Transform>();
        //单键保存当前脚本,在角色控制器中进行转换到其它形式使用
        public static ChangeToCheck Instance = null;

        // Use this for initialization
        void Start()
        {
            // Instance stays null until Start has run. The object then starts inactive, so it
            // detects nothing until StartWave or StartChange activates it.
            Instance = this;
            gameObject.SetActive(false);
            // Converted obstacles are despawned into this pool, and replacement group pieces are
            // spawned from it.
            itemPool = PoolManager.Pools["ItemsPool"];
        }

        /// <summary>
        /// 一般的魔法转换
        /// </summary>
        public void StartWave(ChangeType type)
        {
            changeType = type;
            // Parenting, zeroing localPosition and then unparenting places the checker exactly on
            // the role while leaving it free of the role's later movement.
            transform.parent = RoleController.Instance.transform;

            transform.localPosition = new Vector3(0, 0, 0);
            transform.parent = null;
            gameObject.SetActive(true);
            // The effect position is captured here, before the move starts.
            Vector3 pos = transform.position;

            // Per-type settings: coin and silver move 9 units in 0.45 s, love moves 24 units in
            // 1.4 s, and none and score group move 6 units in 0.45 s.
            if (changeType == ChangeType.ToCoin)
            {
                changeDistance = 9f;
                changeTime = 0.45f;
            }
            else if (changeType == ChangeType.ToSliver)
            {
                changeDistance = 9f;
                changeTime = 0.45f;
            }
            else if (changeType == ChangeType.ToLove)
            {
                changeDistance = 24f;
                changeTime = 1.4f;
            }
            else if (changeType == ChangeType.ToNone)
            {
                changeDistance = 6f;
                changeTime = 0.45f;
            }
            else if (changeType == ChangeType.ToScoreGroup)
            {
                changeDistance = 6f;
                changeTime = 0.45f;
            }
            AudioManger.Instance.PlaySound(AudioManger.SoundName.G_MoneyLash);
            RunscenePSMgr.Instance.PlayItemEffect(pos, "JN_chonjibo2", 0.0f, false);
            // A linear move along world +x. For example, ToLove ends 24 units ahead of its start
            // after 1.4 s, and then EndChange hides it.
            transform.DOMove(transform.position + new Vector3(changeDistance, 0, 0), changeTime).SetEase(Ease.Linear).OnComplete(EndChange);
        }
        /// <summary>
        /// 磁铁转换时使用无位置变化、无转换时间的转换模式
        /// 直接调用该方式转换碰到的物品
        /// </summary>
        /// <param name="pos">Position.</param>
        /// <param name="type">Type.</param>
        public void StartChange(Vector3 pos, ChangeType type, float time)
        {
            // Unlike StartWave, the checker stays parented here, so it follows the role and pos is
            // relative to the role; EndChange is scheduled by name after time seconds.
            transform.parent = RoleController.Instance.transform;
            transform.localPosition = pos;
            changeType = type;
            gameObject.SetActive(true);
            Invoke("EndChange", time);
        }

        private void EndChange()
        {


            // Drops items queued but not yet dealt, so they are not converted by the type of a
            // later activation.
            ToDealItems.Clear();
            gameObject.SetActive(false);
            // Reparents to the role so the next StartWave or StartChange begins from under it.
            transform.parent = RoleController.Instance.transform;
        }

        void OnTriggerEnter(Collider col)
        {
            // Only colliders tagged Item are handled; the ItemBase or MonsterObs may sit on a
            // parent of the collider.
            if (col.CompareTag("Item"))
            {
                ItemBase itemBase;
                if ((itemBase = col.transform.FindComponentInParents<ItemBase>()) != null)
                {
                    ToDealItems.Enqueue(itemBase.transform);
                }

                // A touched monster is removed from MonsterCheck's list right away, before it is
                // converted in Update.
                if ((monster = col.transform.FindComponentInParents<MonsterObs>()) != null)
                {
                    MonsterCheck.Instance.RemoveMonsterFromList(monster);
                }
            }

        }

        void Update()
        {
            // Drains everything queued since the last frame.
            while (ToDealItems.Count > 0)
            {
                DealItem(ToDealItems.Dequeue());
            }
        }

        /// <summary>
        /// Each case looks for an ObstacleBase on the queued transform (a ScoreProp for ToLove);
        /// items without one are left unchanged.
        /// </summary>
        public void DealItem(Transform tran)
        {
            switch (changeType)
            {
                case ChangeType.ToCoin:

                    ObstacleBase obstacleToChang;
                    if ((obstacleToChang = tran.GetComponent<ObstacleBase>()) != null)
                    {
                        // Flying and plain cutters are swapped for a single prop that flies to the
                        // role in 0.3 s; the return skips the monster and coin-group steps.
                        if (obstacleToChang.GetComponent<FlyCutterObs>() != null || obstacleToChang.GetComponent<CutterObs>() != null)
                        {
                            var prop = obstacleToChang.ChangeTo("MiddleCoinProp");
                            prop.GetComponent<PropsBase>().UseAbsorbAnim(RoleController.Instance.transform, 0.3f);
                            return;
                        }
                        MonsterObs mObs = obstacleToChang.GetComponent<MonsterObs>();
                        AddKillMonster(mObs);
                        itemPool.Despawn(obstacleToChang.transform);
                        // The gold group is parented to the obstacle's grandparent and placed 0.6
                        // units above the obstacle's position.
                        AddItemAndAbsorb(goldCoinID, obstacleToChang.transform.parent.parent, obstacleToChang.transform.position + new Vector3(0f, 0.6f));
                    }

                    break;
                case ChangeType.ToSliver:

                    ObstacleBase obstacleToChang2;
                    if ((obstacleToChang2 = tran.GetComponent<ObstacleBase>()) != null)
                    {
                        if (obstacleToChang2.GetComponent<FlyCutterObs>() != null || obstacleToChang2.GetComponent<CutterObs>() != null)
                        {
                            var prop = obstacleToChang2.ChangeTo("SmallCoinProp");
                            prop.GetComponent<PropsBase>().UseAbsorbAnim(RoleController.Instance.transform, 0.3f);
                            return;
                        }
                        MonsterObs monster = obstacleToChang2.GetComponent<MonsterObs>();
                        AddKillMonster(monster);
                        // Despawns only when the pool owns this transform.
                        if (itemPool.IsSpawned(obstacleToChang2.transform))
                        {
                            itemPool.Despawn(obstacleToChang2.transform);
                        }
                        // Silver groups are placed 2 units above the obstacle, compared with 0.6
                        // for gold.
                        AddItemAndAbsorb(sliverCoinID, obstacleToChang2.transform.parent.parent, obstacleToChang2.transform.position + new Vector3(0f, 2f));
                    }

                    break;
                case ChangeType.ToLove:
                    ScoreProp scorePro;
                    ScoreProp score;
                    // Only small star-ice score props are upgraded through ChangeTo; other score
                    // props pass unchanged.
                    if ((scorePro = tran.GetComponent<ScoreProp>()) != null && (score = scorePro).scorePropType == ScoreProp.ScorePropType.Small_StarIce)
                    {
                        var prop = tran.GetComponent<PropsBase>().ChangeTo("MiddleLoveScoreProp");
                    }
                    break;
                case ChangeType.ToNone:

                    ObstacleBase obstacleToChang3;
                    if ((obstacleToChang3 = tran.GetComponent<ObstacleBase>()) != null)
                    {
                        MonsterObs temp = obstacleToChang3.GetComponent<MonsterObs>();
                        AddKillMonster(temp);
                        // ToNone counts any monster kill and recycles the obstacle, with nothing
                        // spawned in its place.
                        obstacleToChang3.Recycle();
                    }

                    break;
                case ChangeType.ToScoreGroup:
                    ObstacleBase obstacleChangeToScore;
                    if ((obstacleChangeToScore = tran.GetComponent<ObstacleBase>()) != null)
                    {
                        // Cutters become a single MiddleLoveScoreProp absorbed in 0.3 s; other
                        // obstacles become the scoreGroup item group 2 units up.
                        if (obstacleChangeToScore.GetComponent<FlyCutterObs>() != null || obstacleChangeToScore.GetComponent<CutterObs>() != null)
                        {
                            var prop = obstacleChangeToScore.ChangeTo("MiddleLoveScoreProp");
                            prop.GetComponent<PropsBase>().UseAbsorbAnim(RoleController.Instance.transform, 0.3f);
                        }
                        else
                        {

                            MonsterObs tempScore = obstacleChangeToScore.GetComponent<MonsterObs>();
                            AddKillMonster(tempScore);
                            itemPool.Despawn(obstacleChangeToScore.transform);
                            AddItemAndAbsorb(scoreGroup, obstacleChangeToScore.transform.parent.parent,
                                obstacleChangeToScore.transform.position + new Vector3(0f, 2f));
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 计算杀死怪物的属性
        /// </summary>
        /// <param name="monster"></param>
        private void AddKillMonster(MonsterObs monster)
        {
            // Counts only active monsters of the three listed types, each with its own sound and
            // mission counter; null and other types are ignored.
            if (monster != null && monster.isActive)
            {
                if (monster.monsterType == MonsterType.BeijiXiong)
                {
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_BJX_Die);
                    GameInfo.Instance.MissionCheck.KillBJXCounts++;
                }
                else if (monster.monsterType == MonsterType.XiongmaoJJ)
                {
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_Slime_Die);
                    GameInfo.Instance.MissionCheck.KillXMJJCounts++;
                }
                else if (monster.monsterType == MonsterType.HeiXiong)
                {
                    AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_Slime_Die);
                    GameInfo.Instance.MissionCheck.KillNHXCounts++;
                }
            }
        }
        /// <summary>
        /// 会执行吸收效果
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="parent"></param>
        /// <param name="pos"></param>
        private void AddItemAndAbsorb(int ID, Transform parent, Vector3 pos)
        {
            // The absorb animation is started per piece in CreateItems.
            GenerateItemGroupByID(ID.ToString(), parent, pos);
        }

        private void GenerateItemGroupByID(string ID, Transform parent, Vector3 pos)
        {
            // Each group gets a new empty GameObject that holds its spawned pieces.
            GameObject newItemGruopGO = new GameObject();
            newItemGruopGO.name = "ItemGruopGO:" + ID;
            newItemGruopGO.transform.parent = parent;
            newItemGruopGO.transform.position = pos;

            List<RunSceneElementInfo> contentList;
            // The ID arrives as an int, is turned into a string for the group name, and is parsed
            // back for the lookups.
            int iDint = int.Parse(ID);
            // Uses Section's cached element list when one exists; otherwise it parses the group
            // content from the ItemGroupData CSV table.
            if (Section.itemCacheTable.Contains(iDint))
            {
                contentList = (List<RunSceneElementInfo>)Section.itemCacheTable[iDint];
            }
            else
            {
                string contentStr = CsvDataBase<ItemGroupData>.Instance.GetContent(iDint);
                contentList = RunScenEelementInfoMgr.ExplainContentStr(contentStr);
            }

            // 协程加载方式
            StartCoroutine(CreateItems(contentList, newItemGruopGO));
        }

        // 协程加载方式
        private IEnumerator CreateItems(List<RunSceneElementInfo> contentList, GameObject newItemGruopGO)
        {
            for (int i = 0; i < contentList.Count; i++)
            {
                // Each element's prefab is spawned from ItemsPool, given the element's local
                // transform and extra info, and then initialised.
                Transform newTrans = itemPool.Spawn(contentList[i].prefabName);
                newTrans.parent = newItemGruopGO.transform;
                newTrans.localPosition = contentList[i].pos;
                newTrans.localRotation = contentList[i].rotate;
                newTrans.localScale = contentList[i].scale;
                newTrans.gameObject.SetActive(true);
                ItemOtherInfo.Instance.SetOtherInfoOfTrans(newTrans, contentList[i].otherInfo);
                newTrans.GetComponent<ItemBase>().Init();

                // Only pieces that have a PropsBase fly to the role, over 0.5 s.
                PropsBase prop = newTrans.GetComponent<PropsBase>();
                if (prop != null)
                {
                    prop.UseAbsorbAnim(RoleController.Instance.transform, 0.5f);
                }

                // Yields once per piece, so a five-piece group takes five frames.
                yield return null;
            }
        }
    }
}
