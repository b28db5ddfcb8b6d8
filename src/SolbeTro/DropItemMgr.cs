/*
 * Rolls and launches loot when enemies, bosses or pegtops are defeated. Awake caches the item
 * config, the green and blue chip pools, the level part's gift item ids and three rule arrays
 * parsed from the level. Each drop entry point builds a list of item ids from its rule array, adds
 * a coin amount straight to the account, starts SetDropItemCount to credit the items one per
 * frame, then hands the ids to a container that animates them. Ordinary drops take a DropItemsList
 * container from ReadyToUseContainer or clone one, and that container puts itself back when done.
 * Boss and pegtop drops always reuse their single scene container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CustomET;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class DropItemMgr : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake before the fight-type check, so it is assigned even when the rest of setup
        /// is skipped and the other fields stay unset.
        /// </summary>
        public static DropItemMgr Instance;

        //存储掉落物组的容器
        [HideInInspector]
        public List<Transform> ReadyToUseContainer;

        //空掉落物的模板
        private Transform TempItem;

        /// <summary>
        /// ItemsListContainer is only ever cloned, never animated itself; the boss and pegtop
        /// containers are animated in place on every call.
        /// </summary>
        private Transform ItemsListContainer;
        private Transform BossDropListContainer;
        private Transform PegtopDropListContainer;

        /// <summary>
        /// Item config rows keyed by item id; the drop lists read each row's "Type" from here to
        /// decide whether to show the chip flag.
        /// </summary>
        [HideInInspector]
        public Dictionary<int, Dictionary<string, string>> allItemsList;
        /// <summary>
        /// Candidate rows for chip drops; each chip roll picks one row uniformly and uses its
        /// "ItemId".
        /// </summary>
        private List<Dictionary<string, string>> greenDressChipList;
        private List<Dictionary<string, string>> blueDressChipList;

        /// <summary>
        /// Filled from the current part's first two gift items, so that part must list at least
        /// two.
        /// </summary>
        private int basalDropItemId;//基础掉落道具
        private int rareDropItemId;//稀有掉落道具
        private int luckyDropItemId;//幸运值
        private int coinDropItemId;//金币
        private int coinSilverItemId;//银币

        //掉落规则列表
        private float[] smallMonsDropRule;
        private float[] bigMonsDropRule;
        private float[] bossDropRule;

        //随机掉落最大半径
        private float radius = 0.8f;
        /// <summary>
        /// Fan-out distances passed to the drop lists: radius for monster kills, specifyRadius for
        /// explicit item drops and bossDropRadius for boss and pegtop drops.
        /// </summary>
        private float specifyRadius = 0.8f;
        private float bossDropRadius = 1.6f;

        void Awake()
        {
            Instance = this;
            //非常规关卡且非特殊空间 取消掉落效果
            if (GlobalVarMgr.CurFightType != FightType.common || MonoSingletonBase<GameInfo>.Instance.isSpecialSpace)
            {
                return;
            }
            ReadyToUseContainer = new List<Transform>();

            TempItem = transform.FindChildByName("TempItem");
            // The template is kept hidden so it never renders on its own; every clone is switched
            // on explicitly by the drop lists.
            TempItem.gameObject.SetActive(false);

            ItemsListContainer = transform.FindChildByName("ItemsListContainer");
            BossDropListContainer = transform.FindChildByName("BossDropListContainer");
            PegtopDropListContainer = transform.FindChildByName("PegtopDropListContainer");

            allItemsList = Singleton<ConfigData>.Instance.ItemConfig;
            greenDressChipList = Singleton<ConfigData>.Instance.GetItemsByTypeAndTrait(16, 1);
            blueDressChipList = Singleton<ConfigData>.Instance.GetItemsByTypeAndTrait(16, 2);
            basalDropItemId = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.GiftItems[0].Id;
            rareDropItemId = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurPart.GiftItems[1].Id;
            // These ids are fixed here, and the drop lists compare against the same literals 5,
            // 4040 and 4000 to pick scales and coin sprites.
            luckyDropItemId = 5;
            coinDropItemId = 4040;
            coinSilverItemId = 4000;

            // Each rule string is split on '|' into floats; the meaning of each index differs per
            // array and is laid out at the branch that reads it.
            smallMonsDropRule = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Monster1.ToArray<float>('|');
            bigMonsDropRule = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Monster2.ToArray<float>('|');
            bossDropRule = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Monster3.ToArray<float>('|');
        }

        //小怪死亡后 掉落道具
        public void DropItem_killMons(MonsterObs mons)
        {
            //非常规关卡且非特殊空间 取消掉落效果
            if (GlobalVarMgr.CurFightType != FightType.common || MonoSingletonBase<GameInfo>.Instance.isSpecialSpace)
            {
                return;
            }
            Transform DropContainer;
            DropItemsList DropItemManager;
            int[] idArray;//掉落的列表道具id
            List<int> DropIdList = new List<int>(); ;

            int dropCoinCount; //掉落金币数

            // Small-monster rule: [1] chip rolls, [2] green weight, [3] blue weight, [4] basal
            // percent, [5] lucky percent, [6] coins credited.
            if (mons.formType == FormType.Small)
            {
                // The roll count is the float truncated to int, so 2.9 gives two chips and a value
                // below 1 gives none.
                for (int i = (int)smallMonsDropRule[1]; i > 0; i--)
                {
                    // Weighted pick: the float range includes both ends, so with green 3 and blue
                    // 1 a roll in [0,3) gives green and one in [3,4] gives blue, about 75% green.
                    float ranNum = UnityEngine.Random.Range(0f, smallMonsDropRule[2] + smallMonsDropRule[3]);//绿碎片几率+蓝碎片几率
                    if (ranNum < smallMonsDropRule[2])//绿碎片
                    {
                        DropIdList.Add(greenDressChipList[UnityEngine.Random.Range(0, greenDressChipList.Count)]["ItemId"].ToInt());
                    }
                    else//蓝碎片
                    {
                        DropIdList.Add(blueDressChipList[UnityEngine.Random.Range(0, blueDressChipList.Count)]["ItemId"].ToInt());
                    }
                }
                // The int overload returns 0 to 99 and the test uses <=, so a rule value of 30
                // passes on 31 of the 100 outcomes.
                float ran = UnityEngine.Random.Range(0, 100);
                if(ran <= smallMonsDropRule[4])
                {
                    DropIdList.Add(basalDropItemId);
                }
                ran = UnityEngine.Random.Range(0, 100);
                if (ran <= smallMonsDropRule[5])
                {
                    DropIdList.Add(luckyDropItemId);
                }

                // The silver coin id is always added, so it is both shown and credited by
                // SetDropItemCount, unlike coinDropItemId.
                DropIdList.Add(coinSilverItemId);

                // The credited coin amount comes only from the rule, independent of how many coin
                // sprites are shown.
                dropCoinCount = (int)smallMonsDropRule[6];
            }
            else
            {
                // Big-monster rule: [1] chip rolls, [2] green weight, [3] blue weight, [4] basal
                // percent, [5] rare percent, [6] lucky percent, [7] coins credited.
                for (int i = (int)bigMonsDropRule[1]; i > 0; i--)
                {
                    float ranNum = UnityEngine.Random.Range(0f, bigMonsDropRule[2] + bigMonsDropRule[3]);//绿碎片几率+蓝碎片几率
                    if (ranNum < bigMonsDropRule[2])//绿碎片
                    {
                        DropIdList.Add(greenDressChipList[UnityEngine.Random.Range(0, greenDressChipList.Count)]["ItemId"].ToInt());
                    }
                    else//蓝碎片
                    {
                        DropIdList.Add(blueDressChipList[UnityEngine.Random.Range(0, blueDressChipList.Count)]["ItemId"].ToInt());
                    }
                }
                float ran = UnityEngine.Random.Range(0, 100);
                if (ran <= bigMonsDropRule[4])
                {
                    DropIdList.Add(basalDropItemId);
                }
                ran = UnityEngine.Random.Range(0, 100);
                if (ran <= bigMonsDropRule[5])
                {
                    DropIdList.Add(rareDropItemId);
                }
                ran = UnityEngine.Random.Range(0, 100);
                if (ran <= bigMonsDropRule[6])
                {
                    DropIdList.Add(luckyDropItemId);
                }

                // Two coin sprites for the animation; SetDropItemCount skips this id, so the coin
                // value comes only from [7].
                DropIdList.Add(coinDropItemId);
                DropIdList.Add(coinDropItemId);

                dropCoinCount = (int)bigMonsDropRule[7];
            }

            // The array goes to the animation, while the list itself is handed to the crediting
            // coroutine.
            idArray = DropIdList.ToArray();

            //发放金币
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += dropCoinCount;

            //发放掉落的道具
            StartCoroutine(SetDropItemCount(DropIdList));

            //创建掉落物的列表
            if (ReadyToUseContainer.Count < 1)
            {
                // With the pool empty a fresh copy is cloned and given its manager reference once;
                // pooled copies already carry it.
                DropContainer = UnityEngine.Object.Instantiate(ItemsListContainer);
                DropContainer.SetParent(this.transform);
                DropItemManager = DropContainer.GetComponent<DropItemsList>();
                DropItemManager.DropItemManager = this;
            }
            else
            {
                // Reuses the oldest returned container; DropItemsList adds itself back to this
                // list after its fly-to-character step.
                DropContainer = ReadyToUseContainer[0];
                ReadyToUseContainer.Remove(ReadyToUseContainer[0]);
                DropItemManager = DropContainer.GetComponent<DropItemsList>();
            }
            // Init runs as a coroutine owned by this manager; it moves the container to the kill
            // position and later starts the container's own follow coroutine.
            StartCoroutine(DropItemManager.Init(TempItem, mons.transform.position, radius, idArray));
        }

        //依据具体下落道具,在死亡位置播出该道具
        public void DropItem_specifyItems(Vector3 pos, params int[] Itemids)
        {
            //非常规关卡且非特殊空间 取消掉落效果
            if (GlobalVarMgr.CurFightType != FightType.common || MonoSingletonBase<GameInfo>.Instance.isSpecialSpace)
            {
                return;
            }
            // Only animates the given ids at pos: nothing is credited and no coins are added.
            Transform DropContainer;
            DropItemsList DropItemManager;
            //创建掉落物的列表
            if (ReadyToUseContainer.Count < 1)
            {
                DropContainer = UnityEngine.Object.Instantiate(ItemsListContainer);
                DropContainer.SetParent(this.transform);
                DropItemManager = DropContainer.GetComponent<DropItemsList>();
                DropItemManager.DropItemManager = this;
            }
            else
            {
                DropContainer = ReadyToUseContainer[0];
                ReadyToUseContainer.Remove(ReadyToUseContainer[0]);
                DropItemManager = DropContainer.GetComponent<DropItemsList>();
            }
            StartCoroutine(DropItemManager.Init(TempItem, pos, specifyRadius, Itemids));
        }

        //Boss死亡后 掉落道具
        public void DropItem_boss(Vector3 bossPos)
        {
            //非常规关卡且非特殊空间 取消掉落效果
            if (GlobalVarMgr.CurFightType != FightType.common || MonoSingletonBase<GameInfo>.Instance.isEnlargeSpace)
            {
                return;
            }
            // Boss rule: [1] coins credited, [2] chip rolls, [3] green weight, [4] blue weight,
            // [5] basal count, [6] rare percent, [7] lucky count.
            int[] DropId;//掉落的列表道具id

            int dropCoinCount = (int)bossDropRule[1];//随机掉落的金币总数
            // Int ranges exclude the max, giving 15 to 20 silver and 8 to 12 coin sprites; these
            // counts are visual only.
            int dropSilverCount = UnityEngine.Random.Range(15,21);//掉落的磺粉数量
            int dropcoinCount = UnityEngine.Random.Range(8, 13);//掉落的金币数量

            List<int> DropIdList = new List<int>(); 

            for (int i = (int)bossDropRule[2]; i > 0; i--)
            {
                float ranNum = UnityEngine.Random.Range(0f, bossDropRule[3] + bossDropRule[4]);//绿碎片几率+蓝碎片几率
                if (ranNum < bossDropRule[3])//绿碎片
                {
                    DropIdList.Add(greenDressChipList[UnityEngine.Random.Range(0, greenDressChipList.Count)]["ItemId"].ToInt());
                }
                else//蓝碎片
                {
                    DropIdList.Add(blueDressChipList[UnityEngine.Random.Range(0, blueDressChipList.Count)]["ItemId"].ToInt());
                }
            }
            // The float bound rounds the count up: 2 gives two basal items, while 2.5 gives three
            // (i = 0, 1, 2).
            for (int i = 0; i < bossDropRule[5]; i++)
            {
                DropIdList.Add(basalDropItemId);
            }
            float ran = UnityEngine.Random.Range(0, 100);
            if (ran <= bossDropRule[6])
            {
                DropIdList.Add(rareDropItemId);
            }
            for (int i = 0; i < bossDropRule[7]; i++)
            {
                DropIdList.Add(luckyDropItemId);
            }

            //发放金币
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += dropCoinCount;

            //发放掉落的道具
            StartCoroutine(SetDropItemCount(DropIdList));

            DropId = DropIdList.ToArray();
            // Boss drops use the one scene container directly; its manager reference is set on
            // every call rather than once.
            BossDropItemsList DropItemManager = BossDropListContainer.GetComponent<BossDropItemsList>();
            DropItemManager.DropItemManager = this;
            StartCoroutine(DropItemManager.Init(TempItem, bossPos, bossDropRadius, dropcoinCount, dropSilverCount, DropId));
        }

        //陀螺被击败后 掉落道具
        public void DropItem_Pegtop(Vector3 pegtopPos)
        {
            //非常规关卡且非特殊空间 取消掉落效果
            if (GlobalVarMgr.CurFightType != FightType.common || MonoSingletonBase<GameInfo>.Instance.isSpecialSpace)
            {
                return;
            }
            int[] DropId;//掉落的列表道具id

            // Pegtop drops read bossDropRule with the same index layout, so they roll exactly as
            // boss drops do; only the animating container differs.
            int dropCoinCount = (int)bossDropRule[1];//随机掉落的金币总数
            int dropSilverCount = UnityEngine.Random.Range(15, 21);//掉落的磺粉数量
            int dropcoinCount = UnityEngine.Random.Range(8, 13);//掉落的金币数量

            List<int> DropIdList = new List<int>();

            for (int i = (int)bossDropRule[2]; i > 0; i--)
            {
                float ranNum = UnityEngine.Random.Range(0f, bossDropRule[3] + bossDropRule[4]);//绿碎片几率+蓝碎片几率
                if (ranNum < bossDropRule[3])//绿碎片
                {
                    DropIdList.Add(greenDressChipList[UnityEngine.Random.Range(0, greenDressChipList.Count)]["ItemId"].ToInt());
                }
                else//蓝碎片
                {
                    DropIdList.Add(blueDressChipList[UnityEngine.Random.Range(0, blueDressChipList.Count)]["ItemId"].ToInt());
                }
            }
            for (int i = 0; i < bossDropRule[5]; i++)
            {
                DropIdList.Add(basalDropItemId);
            }
            float ran = UnityEngine.Random.Range(0, 100);
            if (ran <= bossDropRule[6])
            {
                DropIdList.Add(rareDropItemId);
            }
            for (int i = 0; i < bossDropRule[7]; i++)
            {
                DropIdList.Add(luckyDropItemId);
            }

            //发放金币
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurCoin += dropCoinCount;

            //发放掉落的道具
            StartCoroutine(SetDropItemCount(DropIdList));

            DropId = DropIdList.ToArray();
            PegtopDropItemsList DropItemManager = PegtopDropListContainer.GetComponent<PegtopDropItemsList>();
            DropItemManager.DropItemManager = this;
            StartCoroutine(DropItemManager.Init(TempItem, pegtopPos, bossDropRadius, dropcoinCount, dropSilverCount, DropId));
        }

        //依据道具的ID 返回道具的图片名字
        public string GetItemSprite(int id)
        {
            // Returns the config "Icon" name, or logs an error and returns null for an id missing
            // from the item config.
            if (allItemsList.ContainsKey(id))
            {
                return allItemsList[id]["Icon"];
            }
            else
            {
                Debug.LogError("no icon that ItemId = " + id);
                return null;
            }
        }

        /// <summary>
        /// Credits one unit per id, so duplicate ids add up; crediting one id per frame spreads the
        /// writes over several frames.
        /// </summary>
        IEnumerator SetDropItemCount(List<int> itemIdList)
        {
            foreach (var itemid in itemIdList)
            {
                //金币的掉落不存储 特殊处理
                if (itemid != coinDropItemId)
                {
                    MonoSingletonBase<GameInfo>.Instance.DropItemCheck.SetDropItemCount(itemid, 1);
                    // The yield sits inside the check, so skipped coin ids cost no frame.
                    yield return null;
                }
            }
        }
    }
}
