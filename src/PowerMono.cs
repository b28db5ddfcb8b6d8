/*
 * Refills stamina by one point per period while it is below PowerLimit, and shows the time left
 * until the next point. OnEnable credits the points earned since PowerLastAddTime, capped at the
 * limit, and then starts DoJiShi. DoJiShi counts down each second, adds a point at zero and calls
 * OnEnable again to schedule the next one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SolbeTro;
using CustomET;

public class PowerMono : MonoBehaviour {

	public Text TimeRemain;
	int period = 5;//5分钟恢复一次体力
	int powerItemId = 3; //物品表中的体力id

	void OnEnable()
	{
		System.DateTime LastTime = new System.DateTime ( StringExt.ToLong(DBMgr.Instance.GetGameInfo ("PowerLastAddTime")));
		double diffTime = TimeTool.GetDiff ( System.DateTime.Now, LastTime, "M");
		int curPower = (DBMgr.Instance.GetGameInfo ("Power")).ToInt() ;
		int PowerLimit = (DBMgr.Instance.GetGameInfo ("PowerLimit")).ToInt () ;
		// For example, 12.5 minutes since the last add gives diffPower 2 and remainSecond (12.5 -
		// 10) * 60 = 150, so the countdown starts at 300 - 150 = 150 seconds.
		int diffPower = (int)(diffTime/period); //time差下来应该加的体力
        
		int remainSecond = (int)((diffTime - diffPower * period)*60.0f);
		
		if (diffPower <= 0) // time差未达到一个恢复周期
		{
		//那么什么都不做
		}
		else
		{
		//计算加完后的体力
			if (curPower >= PowerLimit)//当前体力大于等于限制
			{
			//表面体力没变化
			} 
			else if (curPower + diffPower > PowerLimit)
			{
				if (curPower < PowerLimit)
				{
					// Only the room left is added: with power 18, limit 20 and diffPower 5, this
					// adds 2.
					ItemUtil.Add (powerItemId, PowerLimit - curPower);
					curPower = PowerLimit;
				}
			} 
			else 
			{
				ItemUtil.Add(powerItemId, diffPower);
				curPower += diffPower;
			}

			DBMgr.Instance.SaveGameInfo ("PowerLastAddTime", System.DateTime.Now.AddSeconds(-remainSecond).Ticks.ToString());
		}

		//倒时
		StopCoroutine ("DoJiShi");
		if (curPower < PowerLimit)
		{
			StartCoroutine("DoJiShi", period * 60 - remainSecond);
        }
        else
        {
            // At or above the limit no countdown runs and PowerLastAddTime is reset to now, so
            // refilling counts from the latest check.
            TimeRemain.text = string.Empty;
            DBMgr.Instance.SaveGameInfo("PowerLastAddTime", System.DateTime.Now.Ticks.ToString());
        }
    }

    void Update()
    {
        //按P键后，测试能否加体力
        if (Input.GetKeyUp(KeyCode.P))
        {
            ItemUtil.Add(powerItemId, -10);
        }
    }

	
	IEnumerator DoJiShi(int seconds)
	{
		while (seconds > 0) 
		{
			string[] hhmmSS = TimeTool.ToFormateTime(seconds);
			TimeRemain.text = hhmmSS[1] + ":" + hhmmSS[2];
			seconds--;
			yield return new WaitForSeconds(1);
		}
		
		int Power = (DBMgr.Instance.GetGameInfo ("Power")).ToInt() ;
		int PowerLimit = (DBMgr.Instance.GetGameInfo ("PowerLimit")).ToInt () ;
		if (Power < PowerLimit) 
		{
			//体力增加
			ItemUtil.Add(powerItemId, 1);
			DBMgr.Instance.SaveGameInfo("PowerLastAddTime", System.DateTime.Now.Ticks.ToString());
		}

		//计算下一次恢复体力时间
		OnEnable ();
		
	}
}
