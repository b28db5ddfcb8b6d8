/*
 * The start: the player boots scene Loading, which shows the logos on a first
 * launch and a tip, then the UI scene's main page; a main-page button and show work; quit saves
 * and the next start shows what was saved.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartShowsLogosAndTipThenMainUI()
    {
        using (GameSession game = new GameSession())
        {
            game.Boot(0.5f);
            string loading = game.Run("show LoadingUI/Image", "show LoadingUI/LoadingPanel/Text");
            Assert.Contains("LoadingUI/Image: active", loading);
            string tip = loading.Substring(loading.LastIndexOf(". = ") + 4).Trim();
            Assert.Contains(tip, GameSession.ConfigColumn("LoadingTips", "Text"));
            Assert.Contains("page: MainUI", game.Run("wait 8"));
            Assert.True(File.Exists(Path.Combine(game.DataPath, "UserData.db")));
        }
    }

    [Fact]
    public void MainPageButtonSwitchesTheHeroShown()
    {
        using (GameSession game = new GameSession())
        {
            string names = string.Join("|", GameSession.ConfigColumn("RoleData", "Name"));
            Assert.Contains("Name = " + names.Split('|')[0], game.Run("show Main"));
            Assert.Contains("Name = " + names.Split('|')[1], game.Run("call Main.rightBtn", "show Main"));
        }
    }

    [Fact]
    public void QuitSavesAndTheNextStartShowsIt()
    {
        using (GameSession first = new GameSession())
        {
            first.Run("call Main.rightBtn", "quit");
            Assert.Equal("2", first.UserCell("GameInfo", "CurRoleId"));
            using (GameSession next = first.Restart())
            {
                Assert.Contains("RoleId = 2", next.Run("show UI"));
            }
        }
    }
}
