/*
 * The egg box panel (UIControllerMono.ActivityEggMono). The main page calls CheckShow when it
 * shows, which pops the box up once a day; PopWinManager.ClosePopup closes it with the other
 * pop-ups.
 */
namespace SolbeTro
{
    public class ActivityEggMono : UIBoxMono
    {
        public static void CheckShow()
        {
            UIBoxMono box = MonoSingletonBase<UIControllerMono>.Instance.ActivityEggMono;
            if (box == null || Singleton<ActivityEggModel>.Instance.isShowed)
            {
                return;
            }
            Singleton<ActivityEggModel>.Instance.isShowed = true;
            box.Show();
        }
    }
}
