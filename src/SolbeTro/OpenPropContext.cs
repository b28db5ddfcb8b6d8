using System.Collections.Generic;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class OpenPropContext : Context
    {
        //此属性是为了区分道具开启界面和账号技能界面的，因为两个界面所拥有的上下文有相同的，而且上下文对象是自动赋值的，
        //所以当界面被隐藏时上下文对象也不会变成null，所以这个属性也就无法确定是哪个界面是显示的。
        public bool isShown;

        private readonly Collection<OpenPropItemContext> itemList = new Collection<OpenPropItemContext>();

        public OpenPropContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.OpenProp = this;
            MonoSingletonBase<UIControllerMono>.Instance.OpenPropMono.Show();
        }

        public override void OnShow()
        {
            base.OnShow();
            Singleton<OpenPropModel>.Instance.GetContext();
            isShown = true;
        }

        public Collection<OpenPropItemContext> Items { get { return this.itemList; } }

        /// <summary>
        /// 立刻下地狱
        /// </summary>
        public void InToGame()
        {
            // Only an entry that FindGemUI accepted opens this page over it: that one gives a
            // find-gem run, any other way here an endless one.
            Stack<string> lastPages = MonoSingletonBase<ContextMgr>.Instance.UI.lastPages;
            GlobalVarMgr.CurFightType = lastPages.Count > 0 && lastPages.Peek() == "FindGemUI" ? FightType.findGem : FightType.overLess;
            IntoGameUtil.DealWithIntoGame();
            
            LoadSceneManager.LoadScene(LoadingType.type_runScene, "");
        }

    }

}
