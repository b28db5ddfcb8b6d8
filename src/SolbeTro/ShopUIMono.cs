/*
 * Tab buttons call ClickTab, which hands the index to the ShopContext in contextHolder; the holder
 * must hold a ShopContext.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Presentation;
using Slash.Unity.DataBind.Core.Data;
using DG.Tweening;

namespace SolbeTro
{
    public class ShopUIMono : MonoBehaviour
    {
        public ContextHolder contextHolder;

        public void ClickTab(int i)
        {
            ShopContext context = (contextHolder.Context as ShopContext);
            context.ClickTab(i);
        }
    }
}
