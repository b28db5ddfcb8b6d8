using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// GameUI模型
    /// </summary>
    public class GameUIModel : Singleton<GameUIModel>
    {

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {

        }
    }
}
