/*
 * The leaderboard of the level being won: the level's NPC players, best score first, against which
 * ResultInfo.SetListPlayer ranks the player's best score. Init reads them from the level's NpcInfo
 * (SelectLevel config) as name,icon,score records separated by '|'; icon names the sprite shown
 * beside the name. Example: "Lily,iconzj01,3000|Tom,iconzj02,2400".
 */
using System.Collections.Generic;

namespace SolbeTro
{
    public class PanelResultWinModel : Singleton<PanelResultWinModel>
    {
        public List<ResultWinPlayerInfo> listInfo = new List<ResultWinPlayerInfo>();

        public void Init()
        {
            listInfo.Clear();
            string npcInfo = MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.NpcInfo;
            string[] records = npcInfo.Split('|');
            for (int i = 0; i < records.Length; i++)
            {
                string[] fields = records[i].Split(',');
                ResultWinPlayerInfo player = new ResultWinPlayerInfo();
                player.name = fields[0];
                player.icon = fields[1];
                player.score = fields[2].ToInt();
                listInfo.Add(player);
            }
            listInfo.Sort((a, b) => b.score.CompareTo(a.score));
        }
    }
}
