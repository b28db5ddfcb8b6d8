/*
 * Defines the data-bound view models for the achievement screen: a list context and the item
 * context for each row. Constructing the list context registers it with ContextMgr as the current
 * Achievement context. AchievementModel later fills that context's Items, and OnShow triggers the
 * rebuild. Each item's visible values sit in Property<T> fields, so setting them through the
 * public properties updates bound views. The two static color arrays are indexed by an achievement
 * state's integer value.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SolbeTro { 
public class AchievementContext : Context {
	

	/// <summary>
	/// One readonly collection for the context's lifetime; AchievementModel copies new items into
	/// it rather than replacing it, so anything bound to Items keeps the same object.
	/// </summary>
	private readonly Collection<AchievementItemContext> ItemList = new Collection<AchievementItemContext>();

	public AchievementContext()
	{
		// Registration happens in the constructor, so the most recently constructed instance is
		// the one AchievementModel writes to.
		MonoSingletonBase<ContextMgr>.Instance.Achievement = this;
	}
	public Collection<AchievementItemContext> Items
	{
		get
		{
			return this.ItemList;
		}
	}

    /// <summary>
    /// Indexed by the stored state value, so only values 0 to 2 have a color; a larger value would
    /// throw IndexOutOfRangeException.
    /// </summary>
    public static Color[] Colors1 = new Color[3]
    {
         StringExt.ToColor("08532b"),
         StringExt.ToColor("db3c38"),
         StringExt.ToColor("704c58"),
    };
    
    public static Color[] Colors2 = new Color[3]
    {
        StringExt.ToColor("2d822d"),
        StringExt.ToColor("bc6142"),
        StringExt.ToColor("704c58"),
    };

    /// <summary>
    /// After the base show logic, rebuilds the item list from stored progress so the screen
    /// reflects the latest states.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        Singleton<AchievementModel>.Instance.GetContext();
        
    }
}
/// <summary>
/// One row of the achievement list, built by AchievementModel from a config row plus stored
/// progress.
/// </summary>
public class AchievementItemContext : Context {
	

    /// <summary>
    /// Plain field, not bound; it is the config Id used when saving this achievement's claimed
    /// state.
    /// </summary>
    public int id;
	private readonly Property<string> missionDescProperty = new Property<string>();
	private readonly Property<AchievementAwardContext> award1Property = new Property<AchievementAwardContext>();
	private readonly Property<AchievementAwardContext> award2Property = new Property<AchievementAwardContext>();
	private readonly Property<int> tagetNumProperty = new Property<int>();
	private readonly Property<int> curNumProperty = new Property<int>();
	private readonly Property<AchievementState> achievementStateProperty = new Property<AchievementState>();
    /// <summary>
    /// Plain field holding the page name passed to the UI's SetPage by ClickGoToBtn.
    /// </summary>
    public string gotoPage;
    private readonly Property<int> stageProperty = new Property<int>();
    /// <summary>
    /// Set by AchievementModel as curNum divided by tagetNum, so it can exceed 1 once the target is
    /// passed.
    /// </summary>
    private readonly Property<float> sliderPercentProperty = new Property<float>();
    private readonly Property<Color> color1Property = new Property<Color>();
    private readonly Property<Color> color2Property = new Property<Color>();
    public AchievementItemContext()
    {
    }

    public string missionDesc
	{
		get
		{
			return this.missionDescProperty.Value;
		}
		set
		{
			this.missionDescProperty.Value = value;
		}
	}
    public AchievementAwardContext award1
    {
        get
        {
            return this.award1Property.Value;
        }
        set
        {
            this.award1Property.Value = value;
        }
    }
    public AchievementAwardContext award2
    {
        get
        {
            return this.award2Property.Value;
        }
        set
        {
            this.award2Property.Value = value;
        }
    }
    public int tagetNum
	{
		get
		{
			return this.tagetNumProperty.Value;
		}
		set
		{
			this.tagetNumProperty.Value = value;
		}
	}
	public int curNum
	{
		get
		{
			return this.curNumProperty.Value;
		}
		set
		{
			this.curNumProperty.Value = value;
		}
	}
	public AchievementState achievementState
	{
		get
		{
			return this.achievementStateProperty.Value;
		}
		set
		{
			this.achievementStateProperty.Value = value;
		}
	}

    public int stage
    {
        get
        {
            return this.stageProperty.Value;
        }
        set
        {
            this.stageProperty.Value = value;
        }
    }
    public float sliderPercent
    {
        get
        {
            return this.sliderPercentProperty.Value;
        }
        set
        {
            this.sliderPercentProperty.Value = value;
        }
    }
    public Color color1
    {
        get
        {
            return this.color1Property.Value;
        }
        set
        {
            this.color1Property.Value = value;
        }
    }
    public Color color2
    {
        get
        {
            return this.color2Property.Value;
        }
        set
        {
            this.color2Property.Value = value;
        }
    }
    public void ClickGetBtn()
    {
   }

    /// <summary>
    /// Assigns every field and property to target through its setters, so target keeps its own
    /// Property objects and its bindings see the new values.
    /// </summary>
    public static void CopyTo(AchievementItemContext source, AchievementItemContext target)
    {
        target.id = source.id;
        target.missionDesc = source.missionDesc;
        target.award1 = source.award1;
        target.award2 = source.award2;
        target.tagetNum = source.tagetNum;
        target.curNum = source.curNum;
        target.achievementState = source.achievementState;
        target.gotoPage = source.gotoPage;
        target.stage = source.stage;
        target.sliderPercent = source.sliderPercent;
        target.color1 = source.color1;
        target.color2 = source.color2;
    }
    
    public void ClickGoToBtn()
    {
        MonoSingletonBase<ContextMgr>.Instance.UI.SetPage(gotoPage);
    }
}
}
