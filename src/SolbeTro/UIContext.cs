/*
 * Holds the game's UI-bound state as Slash Data Bind properties, and handles page navigation with
 * a back stack. Setting a property raises change events. Init registers listeners that write the
 * persistent properties to DBMgr game info as strings, which is where PowerMono reads Power and
 * PowerLimit from. SetPage and ReturnLastPage move between named pages by pushing and popping
 * lastPages, and on every move CheckPageChange updates the first-visit flags in GlobalVarMgr. The
 * remaining methods take an object argument and forward to PopWinManager or PayControl.
 */
using UnityEngine;
using System.Collections;
using Slash.Unity.DataBind.Core.Data;
using System.Collections.Generic;
using CustomET;
using Devdog.InventorySystem.UI;
using PathologicalGames;

namespace SolbeTro
{
    //定义UI界面所有需要的变量
    public class UIContext : Context
    {
        public UIContext()
        {
            // Each new UIContext becomes ContextMgr.Instance.UI, replacing any earlier one.
            MonoSingletonBase<ContextMgr>.Instance.UI = this;
        }

        #region 遍历通过DataBinding绑定到UI上的相关变量

        private readonly Property<string> pageProperty = new Property<string>();

        /// <summary>
        /// Holds the pages left by SetPage, newest on top, which ReturnLastPage pops. It may hold
        /// null or empty names, which become MainUI when popped.
        /// </summary>
        public Stack<string> lastPages = new Stack<string>();
        private readonly Property<string> lastPageProperty = new Property<string>();

        public override void Init()
        {
            // Each listener receives the new value when the named property changes and stores its
            // ToString under a game info key. Most keys match the property name, but RoleId, Level
            // and Percent are saved as CurRoleId, GameLevel and GameExp.
            base.RegisterListener("RoleId", o =>
            {
                DBMgr.Instance.SaveGameInfo("CurRoleId", o.ToString());
            });

            base.RegisterListener("Level", o =>
            {
                DBMgr.Instance.SaveGameInfo("GameLevel", o.ToString());
            });

            base.RegisterListener("Percent", o =>
            {
                DBMgr.Instance.SaveGameInfo("GameExp", o.ToString());
            });
            base.RegisterListener("Power", o =>
            {
				DBMgr.Instance.SaveGameInfo("Power", o.ToString());
            });

            base.RegisterListener("PurchasedCount", o =>
            {
                DBMgr.Instance.SaveGameInfo("PurchasedCount", o.ToString());
            });

            base.RegisterListener("Gold", o =>
            {
                DBMgr.Instance.SaveGameInfo("Gold", o.ToString());
            });

			base.RegisterListener("Gem", o =>
			{
			    // While GuideControl exists with gemSaveOpen false, gem changes are not saved, so
			    // the stored value keeps what it had before.
			    if (GuideControl.Instance && !GuideControl.Instance.gemSaveOpen)
			    {
			        return;
			    }
                DBMgr.Instance.SaveGameInfo("Gem", o.ToString());

			});

			base.RegisterListener("Glory", o =>
			{
                DBMgr.Instance.SaveGameInfo("Glory", o.ToString());

			});

			base.RegisterListener("Luck", o =>
			{
                DBMgr.Instance.SaveGameInfo("Luck", o.ToString());
			});

			base.RegisterListener("DressPieceCount", o =>
			{
                DBMgr.Instance.SaveGameInfo("DressPieceCount", o.ToString());
			});

			base.RegisterListener("PartnerPieceCount", o =>
			{
                DBMgr.Instance.SaveGameInfo("PartnerPieceCount", o.ToString());
			});

			base.RegisterListener("Partner", o =>
			{
                DBMgr.Instance.SaveGameInfo("Partner", o.ToString());
			});

			base.RegisterListener("Mount", o =>
			{
                DBMgr.Instance.SaveGameInfo("Mount", o.ToString());
			});

			base.RegisterListener("Gameyinyue", o =>
			{
                DBMgr.Instance.SaveGameInfo("Gameyinyue", o.ToString());
			});

			base.RegisterListener("Gameyinxiao", o =>
			{
                DBMgr.Instance.SaveGameInfo("Gameyinxiao", o.ToString());
			});

			base.RegisterListener("SkillOpen", o =>
			{
                DBMgr.Instance.SaveGameInfo("SkillOpen", o.ToString());
			});

            base.RegisterListener("PowerLimit", o =>
            {
                DBMgr.Instance.SaveGameInfo("PowerLimit", o.ToString());
            });

            base.RegisterListener("FingerPrintGuide", o =>//指纹首次解锁 
            {
                DBMgr.Instance.SaveGameInfo("FingerPrintGuide", o.ToString());
            });
            
            base.RegisterListener("GuideTerminate", o =>//是否终止指引0/1-终止 
            {
                DBMgr.Instance.SaveGameInfo("GuideTerminate", o.ToString());
            });

        }

        #endregion

        #region 声明所有需要绑定到UI的相关变量

        private readonly Property<int> roleIdProperty = new Property<int>();
        public int RoleId
        {
            get { return roleIdProperty.Value; }

            set { roleIdProperty.Value = value; }
        }

        private readonly Property<int> levelProperty = new Property<int>();
        public int Level
        {
            get { return levelProperty.Value; }

			set
			{ 
                levelProperty.Value = value;
				// The achievement check runs on every set, after the value is stored.
				MonoSingletonBase<AchievementCheckManager>.Instance.Check (AchievementType.ZhangHaoShengJiDao, value);
			}
        }

        /// <summary>
        /// uselevelTemp, like OpenGift and Page, has no listener in Init, so this class does not
        /// save it.
        /// </summary>
        private readonly Property<bool> uselevelTempProperty = new Property<bool>();
        public bool uselevelTemp
        {
            get { return uselevelTempProperty.Value; }

            set { uselevelTempProperty.Value = value; }
        }

        private readonly Property<float> percentProperty = new Property<float>();
        public float Percent {
            get { return percentProperty.Value; }

            set
            {
				percentProperty.Value = value;
            }
        }

        private readonly Property<int> powerProperty = new Property<int>();
        public int Power
        {
            get { return powerProperty.Value; }

            set
            {
                powerProperty.Value = value;
            }
        }

        private readonly Property<int> powerLimitProperty = new Property<int>();
        public int PowerLimit
        {
            get { return powerLimitProperty.Value; }

            set
            {
                powerLimitProperty.Value = value;
            }
        }

		private readonly Property<int> goldProperty = new Property<int>();
		public int Gold
		{
			get { return goldProperty.Value; }
			set { goldProperty.Value = value; }
		}



		private readonly Property<int> gemProperty = new Property<int>();
		public int Gem
		{
			get { return gemProperty.Value; }
			set { gemProperty.Value = value; }
		}

		private readonly Property<int> gloryProperty = new Property<int>();
		public int Glory
		{
			get { return gloryProperty.Value; }
			set { gloryProperty.Value = value; }
		}

		private readonly Property<int> LuckProperty = new Property<int>();
		public int Luck
		{
			get { return LuckProperty.Value; }
			set { LuckProperty.Value = value; }
		}

		private readonly Property<int> dressPieceCountProperty = new Property<int>();
		public int DressPieceCount
		{
			get { return dressPieceCountProperty.Value; }
			set { dressPieceCountProperty.Value = value; }
		}
		private readonly Property<int> PartnerPieceCountProperty = new Property<int>();
		public int PartnerPieceCount
		{
			get { return PartnerPieceCountProperty.Value; }
			set { PartnerPieceCountProperty.Value = value; }
		}

		private readonly Property<int> partnerProperty = new Property<int>();
		public int Partner
		{
			get { return partnerProperty.Value; }
			set { partnerProperty.Value = value; }
		}

		private readonly Property<int> mountProperty = new Property<int>();
		public int Mount
		{
			get { return mountProperty.Value; }
			set { mountProperty.Value = value; }
		}

		private readonly Property<float> gameyinyueProperty = new Property<float>();
		public float Gameyinyue
		{
			get { return gameyinyueProperty.Value; }
			set {
				gameyinyueProperty.Value = value;
                // Besides notifying bindings, the setter applies the value to the audio manager's
                // music volume at once; Gameyinxiao does the same for sound volume.
                AudioManger.Instance.MusicVolume = value;
            }
		}

		private readonly Property<float> gameyinxiaoProperty = new Property<float>();
		public float Gameyinxiao
		{
			get { return gameyinxiaoProperty.Value; }
			set
			{ gameyinxiaoProperty.Value = value;
                AudioManger.Instance.SoundVolume = value;
            }
		}

		private readonly Property<bool> skillOpenProperty = new Property<bool>();
		public bool SkillOpen
		{
			get { return skillOpenProperty.Value; }
			set { skillOpenProperty.Value = value; }
		}

		private readonly Property<bool> openGiftProperty = new Property<bool> ();
		public bool OpenGift
		{
			get { return openGiftProperty.Value; }
			set { openGiftProperty.Value = value; }
		}

		/// <summary>
		/// There is only a getter: the collection instance is fixed and callers change its items.
		/// </summary>
		private readonly Collection<RoleSelectContext> RoleSelectItems = new Collection<RoleSelectContext>();
		public Collection<RoleSelectContext> RoleSelects
		{
			get { return RoleSelectItems; }
		}

		public string Page
		{
			get { return pageProperty.Value; }
			set { pageProperty.Value = value; }
		}

		public string LastPage
		{
			get { return lastPageProperty.Value; }
			set { lastPageProperty.Value = value; }
		}

        #endregion

        #region 功能函数

        public void SetPage(string newPage)
        {
            // A null page, or the page already shown, is ignored, so nothing is pushed onto
            // lastPages.
            if (newPage == null || newPage == Page)
            {
                return;
            }

            // The refresh check runs before the stack and Page change (Instance creates the
            // controller when the scene has none).
            if (MonoSingletonBase<RefreshController>.Instance)
            {
                MonoSingletonBase<RefreshController>.Instance.CheckRefresh();
            }

            // The page being left is pushed before Page changes; on the first call it may be null
            // or empty.
            lastPages.Push(Page);

			// Both page moves queue SetCanGuide through ShowSequenceMgr rather than calling it
			// directly.
			ShowSequenceMgr.Instance.Push (MonoSingletonBase<CanGuide>.Instance.SetCanGuide);
            
            // This must run before Page is assigned, because the old value is passed in as the
            // page being left.
            CheckPageChange(newPage, Page);
            Page = newPage;


            // Only SetPage raises the page-open event; ReturnLastPage does not.
            UIPageInfo.UIPageOpenEvent(newPage);
        }

        public void PushSetPage(object o)
        {
            // The argument must be a string; any other type throws on the cast.
            SetPage((string)o);
        }

        /// <summary>
        /// 显示体力购买界面
        /// </summary>
        public void ShowPowerShop ()
		{
            MonoSingletonBase<UIControllerMono>.Instance.PowerShopMono.Show(null);
		}

        /// <summary>
        /// 返回到上一个界面
        /// </summary>
        /// <param name="o">未使用</param>
        public void ReturnLastPage(object o = null)
        {

			// SetCanGuide is queued even when the stack is empty.
			ShowSequenceMgr.Instance.Push (MonoSingletonBase<CanGuide>.Instance.SetCanGuide);
			//如果界面堆栈里还有值
			if (lastPages.Count > 0)
            {
                // For example, from MainUI, SetPage("RoleUI") and then SetPage("SelectLevelUI")
                // leave RoleUI on top of MainUI; one return shows RoleUI and a second shows
                // MainUI.
                string lastPage = lastPages.Pop();
				//如果上一界面名称为空,让其到主界面
				if (lastPage == null || lastPage == string.Empty)
				{
					lastPage = "MainUI";
				}

                CheckPageChange(lastPage, Page);
                Page = lastPage;

                // CloseUI runs only when a page was popped; the empty-stack fallback to MainUI
                // skips it.
                MonoSingletonBase<MainSceneMgr>.Instance.CloseUI();
            }
            else
            {
                // With nothing to return to, the fallback still updates the first-visit flags but
                // leaves the stack empty.
                CheckPageChange("MainUI", Page);
                Page = "MainUI";
            }
        }

		//查看礼包 
		public void ShowGiftPack(object id)
		{
            // The id arrives as a string, is parsed with ToInt, and is shown through the context
            // that the model builds.
            MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(((string)id).ToInt ());
		}

		/// <summary>
		/// 查看礼包，且自动隐藏入口
		/// </summary>
		/// <param name="id"></param>
		public void ShowGiftPack_Auto(object id)
		{
            // This works like ShowGiftPack, but the context is flagged isAuto after showing.
            MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack_Auto (((string)id).ToInt());
		}

		//查看礼包 
		public void ShowGiftPackUseGuideHand (object id)
		{
			// isUseGuideHand is set on the returned context after the window is already showing.
			MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack (((string)id).ToInt ()).isUseGuideHand = true;
		}

		public void ShowGiftPackUseGuideHand_Auto (object id)
		{
			MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack_Auto (((string)id).ToInt ()).isUseGuideHand = true;
		}

        /// <summary>
        /// 不相信价格界面
        /// </summary>
	    public void ShowGiftPackThreeYuan()
        {
            Singleton<PayControl>.Instance.ShowGiftPackThreeYuan();
        }

        public void ShowGiftPackGuiZuTeQuan()
        {
            Singleton<PayControl>.Instance.ShowGiftPackGuiZuTeQuan();
        }
        #endregion


        #region 查看界面是否切换

        /// <summary>
        /// curPage is the page being entered and lastPage the page being left.
        /// </summary>
        private void CheckPageChange(string curPage, string lastPage)
        {
            // Leaving SelectLevelUI or RoleUI clears that page's first-visit flag for good;
            // entering RoleUI adds to its visit count.
            if ("SelectLevelUI" == lastPage)
			{
				if (GlobalVarMgr.isFirstIntoSelectLevelUIPage) {
					GlobalVarMgr.isFirstIntoSelectLevelUIPage = false;
				}
			}
			if ("RoleUI" == lastPage)
			{
				if (GlobalVarMgr.isFirstIntoRoleUIPage) {
					GlobalVarMgr.isFirstIntoRoleUIPage = false;
				}
            }

			if ("RoleUI" == curPage) {
				GlobalVarMgr.intoRoleUIPageCount++;
			}

			// The first page other than "Default" is recorded in isFirstUI, and entering any
			// different page later clears isFirstIntoUI. For example, moving to MainUI and then
			// RoleUI records MainUI, then clears the flag on the RoleUI move.
			if (curPage != "Default")
			{
				if (GlobalVarMgr.isFirstUI == string.Empty)
				{
					GlobalVarMgr.isFirstUI = curPage;
				} 
				else if (GlobalVarMgr.isFirstUI != curPage)
				{
					if (GlobalVarMgr.isFirstIntoUI)
					{
						GlobalVarMgr.isFirstIntoUI = false;
						Debug.LogWarning("GlobalVarMgr.isFirstIntoUI:" + GlobalVarMgr.isFirstIntoUI );
					}
				}
			}
        }

        #endregion

    }
}
