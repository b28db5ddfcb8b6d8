/*
 * Base class for monster path props. Init moves the "StartPathTriggerPoint" and
 * "PathEndTriggerPoint" children to startPos and endPos, sets the GoPathTriggerPoint child's time
 * to useTime, caches the "Model" child and has goPath rebuild its points. Subclasses hide model on
 * pickup, and Reset shows it again before returning the item to "ItemsPool".
 */
using UnityEngine;
using PathologicalGames;

namespace SolbeTro
{
    /// <summary>
    /// 怪物路径公共道具
    /// </summary>
    public class PathProp : PropsBase
    {
        [HideInInspector]
        public Vector3[] hangPath;           //各个飘浮点
        [HideInInspector]
        public Vector3 startPos;
        [HideInInspector]
        public Vector3 endPos;
        public float useTime = 3;               // 使用的时间（速度）
        [HideInInspector]
        protected GoPathTriggerPoint goPath;
        [HideInInspector]
        protected Transform model;

        public override void Init()
        {
            base.Init();
            InitPathInfo();
        }

        //每次使用后都回收再生成，所有此处初始化就可行
        public void InitPathInfo()
        {
            goPath = gameObject.GetComponentInChildren<GoPathTriggerPoint>();
            transform.FindChild("StartPathTriggerPoint").localPosition = startPos;
            goPath.time = useTime;
            transform.FindChild("PathEndTriggerPoint").localPosition = endPos;
            model = transform.FindChild("Model");
            goPath.InitPathPoints();
        }
        //怪物隐藏则为回收
        public override void Reset()
        {
            // The model is shown again on every Reset, even when the item is inactive and is not
            // despawned.
            model.gameObject.SetActive(true);
            if (pool == null)
            {
                pool = PoolManager.Pools["ItemsPool"];
            }

            // Despawn happens only while the item is active; an inactive item is left where it is.
            if (transform.gameObject.activeInHierarchy)
            {
                pool.Despawn(transform);
            }
        }
    }
}
