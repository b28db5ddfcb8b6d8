/*
 * Model of the time-limited egg activity (砸蛋). No table or saved column of the game names the
 * egg's contents, so the model keeps only whether the egg box has popped up today, saved in
 * GameInfo's ActivityEggShowed: the daily reset (RefreshController.Refresh) clears it and
 * ActivityEggMono.CheckShow sets it.
 */
namespace SolbeTro
{
    public class ActivityEggModel : Singleton<ActivityEggModel>
    {
        //今天是否已弹出过砸蛋箱子
        public bool isShowed
        {
            get { return DBMgr.Instance.GetGameInfo("ActivityEggShowed").ToBool(); }
            set { DBMgr.Instance.SaveGameInfo("ActivityEggShowed", value.ToString()); }
        }

        public void Init()
        {
        }

        public void Refresh()
        {
            isShowed = false;
        }
    }
}
