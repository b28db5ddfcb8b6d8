/*
 * Turns total experience into an account level and the fraction of the way to the next level. It
 * uses the rows of the AccountLevel config, whose Exp column gives the experience at which each
 * level starts.
 */
using System.Collections.Generic;
using CustomET;

public class AccountLevelModel : Singleton<AccountLevelModel>
{
    //根据经验值计算等级和进度。
    public void GetLevelAndPrecent(int exp, ref int lvl, ref float precent)
    {
        //特殊处理无经验情况。
        if (exp == 0)
        {
            lvl = 1;
            precent = 0;
            return;
        }

        List<Dictionary<string, string>> configs = SolbeTro.DBMgr.Instance.GetConfigList("AccountLevel");

        // Scans from the highest row down, and the first row whose Exp is at most exp sets the
        // level. With Exp 0,100,300 and exp 150: i=1, level 2, progress 50/200 = 0.25. The top row
        // means maximum level with progress 0. If exp is below every row, nothing is assigned and
        // the caller's values stay.
        for (int i = configs.Count - 1; i >= 0; i--)
        {
            var tmp = configs[i];
            int tmpExp = tmp["Exp"].ToInt();
            int curExp = exp - tmpExp;

            if (curExp >= 0)
            {
                //满级。
                if (i == configs.Count - 1)
                {
                    lvl = configs.Count;
                    precent = 0;
                    return;
                }
                lvl = i + 1;
                precent = (float)curExp / (float)(configs[i + 1]["Exp"].ToInt() - configs[i]["Exp"].ToInt());
                return;
            }
        }
    }
}
