/*
 * The level-select page's panel, reached through UIControllerMono. When the page shows after the
 * account has gained experience (GameExp, from the endless results) since its bar last showed it
 * (GameExpTmp), it covers the page with its mask and has the account bar (AccountLevelTmp) play
 * the gain in turn in the show sequence; the bar hides the mask when its animation ends.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class SelectLevelUIMono : MonoBehaviour
    {
        public GameObject mask;
        public AccountLevelTmp accountLevel;

        private void OnEnable()
        {
            int addExp = Singleton<DBMgr>.Instance.GetGameInfo("GameExp").ToInt() - Singleton<DBMgr>.Instance.GetGameInfo("GameExpTmp").ToInt();
            if (addExp > 0)
            {
                mask.SetActive(true);
                ShowSequenceMgr.Instance.Push(o => accountLevel.AddExp(addExp));
            }
        }
    }
}
