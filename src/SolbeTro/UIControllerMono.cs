/*
 * UIBoxMono is a base panel whose Show and Hide just toggle its GameObject. UIControllerMono is a
 * singleton that holds references to the game's panels, set in the inspector, so other code can
 * reach them through one instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;

namespace SolbeTro
{
    public class UIBoxMono:MonoBehaviour
    {
        /// <summary>
        /// The base ignores the argument; overrides receive it.
        /// </summary>
        public virtual void Show(object o = null)
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }

    public class UIControllerMono : MonoSingletonBase<UIControllerMono>
    {
        #region UIBox

        /// 砸蛋箱子
        public UIBoxMono ActivityEggMono;
        public AwardsMono AwardsMono;
        public GloryShopMono GloryShopMono;
        public SelectLevelUIMono SelectLevelUIMono;
        public PowerShopMono PowerShopMono;
        public OpenPropMono OpenPropMono;
        public WorldWindowMono WorldWindowMono;
        public WorldWindowDressMono WorldWindowDressMono;//幻武录部分皮肤弹窗
        public AwardsSpecialMono AwardsSpecialMono;
        public CoverMono Cover;//关屏
        
        #endregion

        public override void Init()
        {
        }
    }
}
