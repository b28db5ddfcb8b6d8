/*
 * The app's life and the main scene's shared UI: the loading screen
 * between scenes, the page a run returns to, saving on pause, the back key, the main page, its
 * buildings, page navigation, settings, the new-player guide, tips and item info, the marquee.
 * Most start from a returning player's save (level 1 passed, the guide over), as a first launch
 * goes straight into level 1.
 */
using System.Linq;
using Xunit;

/// <summary>
/// Each test opens a GameSession in a using block so it is disposed, drives it with script lines
/// (call, click, tap, swipe, wait, show, quit) and then checks either the text those lines print or
/// cells of the saved user data.
/// </summary>
public class AppAndMainTests
{
    /* The page shown after these commands. */
    private static string Page(GameSession game, params string[] lines)
    {
        // Appends "show UI" to the given lines, runs them all in one go and takes the first
        // printed line that starts with "Page = ", trimmed so a trailing carriage return does not
        // break equality. If no such line is printed, First throws and the test fails there.
        return game.Run(lines.Concat(new[] { "show UI" }).ToArray()).Split('\n').First(l => l.StartsWith("Page = ")).Trim();
    }

    [Fact]
    public void LoadingBetweenScenesShowsProgressAndATipThenLoadsTheRun()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // The loading screen's Image child stays inactive, while its panel shows a slider with
            // a whole-number percentage and a tip.
            string loading = game.Run("call UI.SetPage SelectLevelUI", "call SelectLevel.ToGo", "show LoadingUI/Image", "show LoadingUI/LoadingPanel");
            Assert.Contains("LoadingUI/Image: inactive", loading);
            Assert.Matches(@"Slider/Text = \d+%", loading);
            // The offset 9 is the length of "  Text = ", so this takes everything after the first
            // such line, trimmed. The test passes only if that tip line is the last thing printed,
            // because the remainder must equal one whole entry of the LoadingTips Text column.
            string tip = loading.Substring(loading.IndexOf("  Text = ") + 9).Trim();
            Assert.Contains(tip, GameSession.ConfigColumn("LoadingTips", "Text"));
            // Within four more seconds of game time the run scene itself starts loading.
            Assert.Contains("Loading scene RunScene", game.Run("wait 4"));
        }
    }

    [Fact]
    public void BackFromARunOpensThePageHandedToLoadScene()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // The five-second wait lets the run scene finish loading before its menu is opened.
            game.Run("call UI.SetPage SelectLevelUI", "call SelectLevel.ToGo", "wait 5");
            string back = game.Run(GameSession.Menu, "click Canvas/GameUI/MenuPanel/BGPanel/ButtonBack", "wait 5");
            Assert.Contains("Loading scene UI", back);
            // The page named when loading the UI scene opens in place of the main page.
            Assert.DoesNotContain("page: MainUI", back);
            Assert.Contains("page: SelectLevelUI", back);
            // With level 1 passed, the level page selects level 2.
            Assert.Contains("CurLevel = 2", game.Run("show SelectLevel"));
            // Leaving level 2 through the menu records nothing in its level data.
            Assert.Equal("0", game.UserCell("PublicInfoList", "AllLevelData", 2));
        }
    }

    [Fact]
    public void PauseClosesTheStoresAndSavingGoesOnAfterResume()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // Switching the hero and then pausing writes the new role id to the store.
            game.Run("call Main.rightBtn", "pause");
            Assert.Equal("2", game.UserCell("GameInfo", "CurRoleId"));
            // After resume, the next switch is saved without another pause, so the value read is 3
            // rather than 2.
            game.Run("resume", "call Main.rightBtn");
            Assert.Equal("3", game.UserCell("GameInfo", "CurRoleId"));
            // The app is killed in the background: the next start keeps what was saved.
            using (GameSession next = game.Restart())
            {
                Assert.Contains("RoleId = 3", next.Run("show UI"));
            }
        }
    }

    [Fact]
    public void BackKeyAsksTheActivityToExit()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // Escape is forwarded as an exitGame call on the current activity, and the game itself
            // stays on the main page.
            Assert.Contains("currentActivity.exitGame()", game.Run("key Escape"));
            Assert.Equal("Page = MainUI", Page(game));
        }
    }

    [Fact]
    public void FirstLaunchCoversTheMainPageThenStartsLevelOne()
    {
        // A fresh session with no seeded save behaves as a first launch.
        using (GameSession game = new GameSession())
        {
            string shown = game.Run("show Canvas/Cover", "show MainScene/Role");
            // The cover hides the main page, and the role model stays hidden behind it.
            Assert.Contains("Canvas/Cover: active", shown);
            Assert.Contains("MainScene/Role: inactive", shown);
            // After eight seconds with no input, level 1 starts on its own.
            string run = game.Run("wait 8");
            Assert.Contains("Loading scene RunScene", run);
            Assert.Contains("开始关卡：1", run);
            // Starting that first level leaves 9 power in the save.
            Assert.Equal("9", game.UserCell("GameInfo", "Power"));
        }
    }

    [Fact]
    public void AReturningPlayerGetsTheMainPageAndTheEggBoxWithNoRun()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // Everything is run in one batch, so the four-second wait falls inside the captured
            // output, and no scene load is printed during it.
            string shown = game.Run("show Canvas/Cover", "show MainScene/Role", "show Canvas/ActivityEgg", "wait 4");
            Assert.Contains("Canvas/Cover: inactive", shown);
            Assert.Contains("MainScene/Role: active", shown);
            Assert.Contains("Canvas/ActivityEgg: active", shown);
            Assert.DoesNotContain("RunScene", shown);
        }
    }

    /* A locked building's tip hides itself after a second. */
    [Fact]
    public void TappingABuildingFliesToItsPageAndALockedOneSaysSoForASecond()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // The partner building is still locked for this save, so tapping it shows the tip
            // instead of flying to the page.
            string tip = game.Run("tap PartnerUI", "show Canvas/Win/Tip");
            Assert.Contains("Canvas/Win/Tip: active", tip);
            Assert.Contains("Text = 请先解锁！", tip);
            // One second later the tip has hidden itself, and the page has not changed.
            Assert.Contains("Canvas/Win/Tip: inactive", game.Run("wait 1", "show Canvas/Win/Tip"));
            Assert.Equal("Page = MainUI", Page(game));
            // The dress building is unlocked, and after one second its page has opened.
            Assert.Contains("page: DressUI", game.Run("tap DressUI", "wait 1"));
        }
    }

    /* A swipe pans the main scene's camera against the finger (0.01 a pixel), no further than the
       buildings at either end. */
    [Fact]
    public void ASwipePansTheMainSceneCameraBetweenTheBuildings()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // The camera starts centred at x 0.
            Assert.Contains("position = (0.0, 1.0, -6.0)", game.Run("show MainScene/MainCamera"));
            // A swipe of -200 pixels at 0.01 a pixel would move the camera 2.0 to the right,
            // against the finger. It stops at the end building, which prints as 1.9 at one decimal
            // place.
            Assert.Contains("position = (1.9, 1.0, -6.0)", game.Run("swipe -200", "wait 1", "show MainScene/MainCamera"));
            // A swipe of 1000 pixels would move the camera 10 to the left, so it is clamped at the
            // other end, -1.9.
            Assert.Contains("position = (-1.9, 1.0, -6.0)", game.Run("swipe 1000", "wait 2", "show MainScene/MainCamera"));
        }
    }

    [Fact]
    public void PagesGoBackInTurnAndGoToButtonsOpenTheirPages()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // Setting SelectLevelUI while it is already the current page adds no second history
            // entry. That is why the first return gives RoleUI and not SelectLevelUI again.
            game.Run("call UI.SetPage RoleUI", "call UI.SetPage SelectLevelUI", "call UI.SetPage SelectLevelUI");
            Assert.Equal("Page = RoleUI", Page(game, "call UI.ReturnLastPage"));
            Assert.Equal("Page = MainUI", Page(game, "call UI.ReturnLastPage"));
            // Once the history is back at the main page, a further return stays on the main page.
            Assert.Equal("Page = MainUI", Page(game, "call UI.ReturnLastPage"));
            // Each go-to button opens its own page: the first daily task opens the skate page, the
            // glory shop opens BuyPlayUI, and the dice tabs switch to the partner dice page.
            Assert.Equal("Page = SkateUI", Page(game, "call EveryDayTask.Items[0].ClickGoToBtn"));
            Assert.Equal("Page = BuyPlayUI", Page(game, "call GloryShop.ToGo"));
            Assert.Equal("Page = PartnerDiceUI", Page(game, "call UI.SetPage DressDiceUI", "call Canvas/DressDiceUI/Tabs.ToPartner"));
        }
    }

    [Fact]
    public void SettingsSaveTheVolumesAndOfferMoreGamesAndAbout()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // The volumes are set through the UI setters. More games and about are opened, and
            // quit ends the session so the store is read back below.
            string settings = game.Run("click Canvas/MainUI/Main/BtnSetting", "call UI.set_Gameyinyue 0.25", "call UI.set_Gameyinxiao 0.5",
                "call Canvas/Setting.MoreGame", "click Canvas/Setting/BtnAbout", "show Canvas/Setting/About", "quit");
            Assert.Contains("currentActivity.moreGame()", settings);
            Assert.Contains("Canvas/Setting/About: active", settings);
            Assert.Contains("AboutText = ", settings);
            // The music volume is already in the store before the restart.
            Assert.Equal("0.25", game.UserCell("GameInfo", "Gameyinyue"));
            using (GameSession next = game.Restart())
            {
                // A new start loads both volumes back from the save.
                string ui = next.Run("show UI");
                Assert.Contains("Gameyinyue = 0.25", ui);
                Assert.Contains("Gameyinxiao = 0.5", ui);
            }
        }
    }

    /* The guide, tapped through part by part as each opens (the levels before it passed): the
       costumes (hat 1-1 opened and worn, then level 2), the partner (the first one, for the gems
       it hands over), the skateboard and the daily task it finishes (claimed, then the first
       activity award), part 1's award from the level page (the fight button, the gift, shoes 4-3
       worn), the world window (three costumes seated, the expedition begun): over. */
    [Fact]
    public void TheGuideIsTappedThroughEachPartUntilItIsOver()
    {
        // The guide's pointing hand is a clone, and clicking it follows the step the guide is
        // showing.
        const string hand = "click Canvas/Guide/SelectGo(Clone)";
        // The seat index is appended to this prefix to pick one of the world window's three seats.
        const string seat = "click Canvas/WorldWindowUI/WorldWindow/selectableButtons";
        // Clicks the first costume offered for the seat that was just selected.
        const string costume = "click Canvas/WorldWindowDress/itemContent/WorldWindowDressItem(Clone)";
        // Each block starts its own session with one more level passed, so the guide opens at a
        // different part each time.
        using (GameSession game = Guiding(1))
        {
            // The hand appears about 3.5 seconds after start and leads to the dress page.
            Assert.Contains("page: DressUI", game.Run("wait 3.5", hand));
            Assert.Contains("开始关卡：2", game.Run("wait 1", "click Canvas/DressUI/OpenBtn", "wait 8"));
            Assert.Equal("1", game.UserCell("DressList", "Level", 1));
            Assert.Equal("1|0|0|0", game.UserCell("PublicInfoList", "RoleDress", 1));
        }
        using (GameSession game = Guiding(2))
        {
            // Two taps on the hand, four seconds apart, lead to the partner page.
            Assert.Contains("page: PartnerUI", game.Run("wait 5.5", hand, "wait 4", hand));
            Assert.Equal("1", game.UserCell("ItemCount", "Count", 21001));
            Assert.Equal("200", game.UserCell("GameInfo", "Gem"));
        }
        using (GameSession game = Guiding(3))
        {
            // The skate item is picked, then the hand leads to the daily tasks. Task 0 is claimed,
            // and then the first activity award is claimed.
            game.Run("wait 5.5", hand, "wait 1", "click Canvas/SkateUI/Items/Item2", "call UI.ReturnLastPage", "wait 1", hand, "wait 1",
                "click Canvas/AchievementUI/EveryDayTask/Items/Item0/GetBtn", "wait 2", "click Canvas/AchievementUI/EveryDayTask/ActivityAward1");
            Assert.Equal("1", game.UserCell("ItemCount", "Count", 40001));
            Assert.Equal("25", game.UserCell("GameInfo", "EveryDayTaskActivity"));
            Assert.Equal("True", game.UserCell("GameInfo", "EveryDaySpecailTaskActivityAwardsGetted"));
        }
        // With five levels passed, the guide opens at part 1's award on the level page.
        using (GameSession game = Guiding(5))
        {
            // Opens costumes 1 to 4, so three of them can be seated in the world window later in
            // the test.
            for (int id = 1; id <= 4; id++)
            {
                game.Seed("DressList", "Level", "1", id);
            }
            // Part 1's targets reached (collectables 1010-1012), its award not yet claimed.
            game.Seed("ItemCount", "Count", "20", 1010);
            game.Seed("ItemCount", "Count", "10", 1011);
            game.Seed("ItemCount", "Count", "5", 1012);
            game.Seed("PublicInfoList", "PartAwardsState", "1", 1);
            Assert.Contains("Shoes 4-3x1", game.Run("wait 3.5", "click Canvas/MainUI/Main/RightPanel/btngo", "wait 4", "click Canvas/SelectLevelUI/SelectLevel/Gift", "wait 1", "show Canvas/AwardsSpecial"));
            // The costume on the third dress tab is chosen and worn. The pages are then backed out
            // to the main page, where the last guide part opens.
            game.Run("click Canvas/AwardsSpecial/ConformBtn", "wait 1", "call Canvas/PopWin/GiftPack11.ClickClose", "wait 4", "click Canvas/DressUI/Part3", "wait 1.5",
                "click Canvas/DressUI/Items/Item2", "wait 1", "click Canvas/DressUI/DressBtn", "call UI.ReturnLastPage", "wait 1", "call UI.ReturnLastPage");
            // Only the third slot of role 1's dress holds a costume; the other three slots are 0.
            Assert.Equal("0|0|11|0", game.UserCell("PublicInfoList", "RoleDress", 1));
            // Each of the three seats gets one costume, and then the window's button begins the
            // expedition.
            game.Run("wait 3.5", hand, "wait 1", seat + "0", "wait 1", costume, "wait 1", seat + "1", "wait 1", costume, "wait 1", seat + "2", "wait 1", costume,
                "wait 1", "click Canvas/WorldWindowUI/WorldWindow/btn");
            // That last step ends the guide in the save.
            Assert.Equal("1", game.UserCell("GameInfo", "IsGuideOver"));
        }
    }

    /* A returning player's save, the first `passed` levels passed, with the guide not over. */
    private static GameSession Guiding(int passed)
    {
        // Returning marks the guide over, so the flag is reset to 0 to bring the guide back for
        // the passed levels.
        GameSession game = GameSession.Returning(passed);
        game.Seed("GameInfo", "IsGuideOver", "0");
        return game;
    }

    [Fact]
    public void TheGuideStaysAwayOnceOver()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // One second after start, the guide's open panel has not appeared for a save whose
            // guide is over.
            Assert.Contains("OpenPanel: inactive", game.Run("wait 1", "show Canvas/Guide/OpenPanel"));
        }
    }

    [Fact]
    public void ANewDressShowsItsInfoAndGoToOpensTheDressesClosingPopups()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // 1000 glory is seeded so the weekly item can be bought.
            game.Seed("GameInfo", "Glory", "1000");
            // A gift pack popup is open at start, so the test can show that going to the dresses
            // closes it.
            Assert.Contains("Canvas/PopWin/GiftPack3: active", game.Run("show Canvas/PopWin/GiftPack3"));
            // Buying the weekly item in the glory shop opens the item tip for the costume it
            // gives.
            string tip = game.Run("call UI.SetPage GloryShopUI", "call GloryShop.weekItem.ClickBuyBtn", "show Canvas/Win/ItemTip");
            Assert.Contains("Name = Wings 1-1", tip);
            // The tip's go-to opens the dress page.
            Assert.Equal("Page = DressUI", Page(game, "call Canvas/Win/ItemTip.ToGo"));
            // Going to the dress page also closes the popup that was open.
            Assert.Contains("Canvas/PopWin/GiftPack3: inactive", game.Run("show Canvas/PopWin/GiftPack3"));
        }
    }

    [Fact]
    public void TheMainPageMarqueeShowsTwoLinesOfTheTableAndRebuildsOnReturn()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            // The marquee's possible lines are the Desc column of its config table.
            string[] lines = GameSession.ConfigColumn("HourseRaceLamp", "Desc").ToArray();
            // Two snapshots are checked: one right after start, and one after nine seconds
            // followed by a trip to another page and back, which rebuilds the marquee.
            foreach (string shown in new[] { game.Run("show Canvas/MainUI/Main/HourseRaceLamp"),
                game.Run("wait 9", "call UI.SetPage RoleUI", "call UI.ReturnLastPage", "show Canvas/MainUI/Main/HourseRaceLamp") })
            {
                // Keeps the printed lines of marquee items and takes the text after " = " as each
                // item's shown line.
                string[] items = shown.Split('\n').Where(l => l.Contains("HourseRaceLampItem")).Select(l => l.Substring(l.IndexOf(" = ") + 3).Trim()).ToArray();
                // Exactly two items are shown each time, and each one must be a whole line of the
                // table.
                Assert.Equal(2, items.Length);
                Assert.All(items, item => Assert.Contains(item, lines));
            }
        }
    }
}
