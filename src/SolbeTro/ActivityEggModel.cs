/*
 * Model of the time-limited egg activity (砸蛋): whether the egg box has popped up today, saved in
 * GameInfo's ActivityEggShowed. The daily reset (RefreshController.Refresh) clears it and
 * ActivityEggMono.CheckShow sets it, so the box pops once a day.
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
