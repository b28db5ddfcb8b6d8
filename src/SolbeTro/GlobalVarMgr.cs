/*
 * State shared by the scenes for the life of the app: the fight mode and level being played, the
 * scene the Loading scene goes on to, and the first-visit flags and visit counts that decide when
 * gift packs pop up. The app starts in Loading on its way to the UI scene.
 */
namespace SolbeTro
{
    public static class GlobalVarMgr
    {
        public static FightType CurFightType = FightType.common;
        /// <summary>
        /// The level id being played; ids start at 1.
        /// </summary>
        public static int CurLevel = 1;
        public static LoadingType loadingSceneType = LoadingType.type_UIScene;

        /// <summary>
        /// True until the Loading scene has shown the logos once.
        /// </summary>
        public static bool FirstEnter = true;
        public static bool isFirstOpenGame = true;
        public static bool isFirstIntoUI = true;
        public static bool isFirstIntoSelectLevelUIPage = true;
        public static bool isFirstIntoRoleUIPage = true;
        /// <summary>
        /// The first page shown, empty until then.
        /// </summary>
        public static string isFirstUI = string.Empty;
        public static int intoRoleUIPageCount = 0;

        public static int showPartAwardsCount = 0;
        public static int showActivityAwardsCount = 0;
        public static bool isBuyedPartAwards = false;
        public static bool isBuyedActivityAwards = false;

        public static bool IsWinBack = false;
    }
}
