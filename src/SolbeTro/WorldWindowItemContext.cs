/*
 * Data-bind context for one world window task. Its bound values live in Property wrappers, so
 * views observing them update whenever a setter runs. favourItemId, state and createTime are plain
 * fields that raise no change. CopyTo moves one task's values onto another instance.
 */
namespace SolbeTro
{
	using Slash.Unity.DataBind.Core.Data;
	using Slash.Unity.DataBind.Core.Presentation;
	using UnityEngine;

	public class WorldWindowItemContext : Context
	{
        #region  static var and method

        public int favourItemId; //如果没有则为0
        public long state; //如果为1则为今天已经刷新一次了，如果为2则为该世界地图首次解锁
        public long createTime; //创建时间

		#endregion

		#region Fields

		/// <summary>
		/// Backing stores for the public properties below; the getters and setters only pass
		/// through Value.
		/// </summary>
		private readonly Property<int> typeProperty = new Property<int>();
		private readonly Property<bool> isFinishedProperty = new Property<bool>();
		private readonly Property<string> titleProperty = new Property<string>();
		private readonly Property<string> descProperty = new Property<string>();
        private readonly Property<string> favourNameProperty = new Property<string>();

        private readonly Property<WorldWindowRewardItemContext> successReward1Property =new Property<WorldWindowRewardItemContext>();
        private readonly Property<WorldWindowRewardItemContext> successReward2Property =new Property<WorldWindowRewardItemContext>();
        private readonly Property<WorldWindowRewardItemContext> failReward1Property =new Property<WorldWindowRewardItemContext>();
		private readonly Property<bool> isBtnNotGrayProperty = new Property<bool>();
		private readonly Property<int> idProperty = new Property<int>();
		#endregion


		#region Public Properties

		public bool isFinished
		{
			get
			{
				return this.isFinishedProperty.Value;
			}

			set
			{
				this.isFinishedProperty.Value = value;
			}
		}

		public string title
		{
			get
			{
				return this.titleProperty.Value;
			}

			set
			{
				this.titleProperty.Value = value;
			}
		}

		public string desc
		{
			get
			{
				return this.descProperty.Value;
			}

			set
			{
				this.descProperty.Value = value;
			}
		}

        public string favourName
        {
            get
            {
                return this.favourNameProperty.Value;
            }

            set
            {
                this.favourNameProperty.Value = value;
            }
        }

		public WorldWindowRewardItemContext successReward1
		{
			get
			{
				return this.successReward1Property.Value;
			}

			set
			{
				this.successReward1Property.Value = value;
			}
		}

		public WorldWindowRewardItemContext successReward2
		{
			get
			{
				return this.successReward2Property.Value;
			}

			set
			{
				this.successReward2Property.Value = value;
			}
		}

		public WorldWindowRewardItemContext failReward1
		{
			get
			{
				return this.failReward1Property.Value;
			}

			set
			{
				this.failReward1Property.Value = value;
			}
		}

		public bool isBtnNotGray
		{
			get
			{
				return this.isBtnNotGrayProperty.Value;
			}

			set
			{
				this.isBtnNotGrayProperty.Value = value;
			}
		}

		/// <summary>
		/// WorldWindowContext.SelectTask compares this id against its parsed string.
		/// </summary>
		public int id
		{
			get
			{
				return this.idProperty.Value;
			}

			set
			{
				this.idProperty.Value = value;
			}
		}

		public int type
		{
			get
			{
				return this.typeProperty.Value;
			}

			set
			{
				this.typeProperty.Value = value;
			}
		}
		#endregion

		/// <summary>
		/// Overwrites target with source's values, setting each bound property through its setter
		/// so target's views update. Reward contexts are assigned by reference, so both tasks then
		/// share the same reward objects. createTime and isBtnNotGray are not copied and keep
		/// target's values.
		/// </summary>
		public static void CopyTo(WorldWindowItemContext source,WorldWindowItemContext target)
		{
			target.id = source.id;
            target.type = source.type;
			target.isFinished = source.isFinished;
			target.title = source.title;
			target.desc = source.desc;
			target.favourItemId = source.favourItemId;
            target.favourName = source.favourName;
			target.state = source.state;
			target.successReward1 = source.successReward1;
			target.successReward2 = source.successReward2;
			target.failReward1 = source.failReward1;
		}
	}
}
