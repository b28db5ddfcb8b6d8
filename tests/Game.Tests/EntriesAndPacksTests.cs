/*
 * Entering a run from the menus (BuyPlayUI, endless, find gem, the level-select page), a chapter's
 * award, the world window, gift packs bought through the billing stand-in, the account level-up
 * awards and the activity egg, each from the start as a returning player (levels passed, the
 * guide over) plays them.
 */
using System;
using Xunit;

public class EntriesAndPacksTests
{
    /* A returning player who has played today and passed the first `passed` levels with three
       stars. */
    private static GameSession Returning(int passed = 10)
    {
        GameSession game = new GameSession();
        game.Seed("GameInfo", "IsGuideOver", "1");
        game.Seed("GameInfo", "IsFirstPlay", "False");
        game.Seed("GameInfo", "LastRefreshTime", DateTime.Now.Ticks.ToString());
        for (int level = 1; level <= passed; level++)
        {
            game.Seed("PublicInfoList", "AllLevelData", "3", level);
        }
        return game;
    }

    [Fact]
    public void EnterARunFromBuyPlayUISpendsTheSelectedProps()
    {
        using (GameSession game = Returning())
        {
            game.Seed("PublicInfoList", "OpenPropCount", "2", 1);
            game.Seed("PublicInfoList", "OpenPropUISelectedState", "True", 1);
            // Selected but none owned: not taken into the run, though it was in the last one.
            game.Seed("PublicInfoList", "OpenPropUISelectedState", "True", 2);
            game.Seed("PublicInfoList", "OpenPropGameUsingState", "true", 2);
            string output = game.Run("tap BuyPlayUI", "wait 2", "call OpenProp.InToGame", "wait 8");
            Assert.Contains("page: BuyPlayUI", output);
            Assert.Contains("Loading scene RunScene", output);
            Assert.Contains("Endless_Enter", output);
            Assert.Equal("1", game.UserCell("PublicInfoList", "OpenPropCount", 1));
            Assert.Equal("true", game.UserCell("PublicInfoList", "OpenPropGameUsingState", 1));
            Assert.Equal("false", game.UserCell("PublicInfoList", "OpenPropGameUsingState", 2));
        }
    }

    [Fact]
    public void EndlessEntryGoesThroughTheGloryShopToAnEndlessRun()
    {
        using (GameSession game = Returning())
        {
            string output = game.Run("call Main.IntoWujin", "call GloryShop.ToGo", "call OpenProp.InToGame", "wait 8");
            Assert.Contains("page: GloryShopUI", output);
            Assert.Contains("page: BuyPlayUI", output);
            Assert.Contains("Endless_Enter", output);
        }
    }

    [Fact]
    public void EndlessEntryWithAHeroNotOwnedOffersTheHero()
    {
        using (GameSession game = Returning())
        {
            string output = game.Run("call Main.rightBtn", "call Main.IntoWujin", "show Main");
            Assert.Contains("BuyWin = True", output);
            Assert.DoesNotContain("page: GloryShopUI", output);
        }
    }

    [Fact]
    public void FindGemEntryStartsAFindGemRunAndCountsIt()
    {
        using (GameSession game = Returning())
        {
            string output = game.Run("call Main.IntoFindGem", "show FindGem", "call FindGem.Items[1].OnClickBtn", "call OpenProp.InToGame", "wait 8");
            Assert.Contains("page: FindGemUI", output);
            Assert.Contains("curCount1 = 0", output);
            Assert.Contains("page: BuyPlayUI", output);
            Assert.Contains("Loading scene RunScene", output);
            Assert.DoesNotContain("Endless_Enter", output);
            Assert.Equal("2", game.UserCell("GameInfo", "FindGemType"));
            Assert.Equal("1", game.UserCell("GameInfo", "FindGemCurCount"));
        }
    }

    [Fact]
    public void FindGemEntryIsRefusedAfterTwoEntriesADay()
    {
        using (GameSession game = Returning())
        {
            game.Seed("GameInfo", "FindGemCurCount", "2");
            string output = game.Run("call Main.IntoFindGem", "call FindGem.Items[0].OnClickBtn", "show Canvas/Win/Tip");
            Assert.Contains("今天进入次数已满", output);
            Assert.DoesNotContain("page: BuyPlayUI", output);
        }
    }

    [Fact]
    public void StartLevelNFromTheLevelSelectPageCostsItsPower()
    {
        using (GameSession game = Returning())
        {
            string output = game.Run("call Main.IntoGame", "call SelectLevel.ClickLevel 5", "call SelectLevel.ToGo", "wait 8");
            Assert.Contains("page: SelectLevelUI", output);
            Assert.Contains("开始关卡：5", output);
            string power = GameSession.ConfigColumn("SelectLevel", "Power")[4];
            Assert.Equal((10 - int.Parse(power)).ToString(), game.UserCell("GameInfo", "Power"));
            Assert.Equal("5", game.UserCell("GameInfo", "GameCurSelectLevel"));
        }
    }

    /* Short of power, the level-select page offers the power pack; unpaid, nothing is granted and
       no run starts; paid (only a test answers so), the power is granted and saved, and the level
       starts. */
    [Fact]
    public void ShortOfPowerThePowerPackIsOfferedAndOnlyAPaidOneStartsTheLevel()
    {
        using (GameSession game = Returning())
        {
            game.Seed("GameInfo", "Power", "0");
            game.Seed("GameInfo", "PowerLastAddTime", DateTime.Now.Ticks.ToString());
            string output = game.Run("call Main.IntoGame", "call SelectLevel.ClickLevel 5", "call SelectLevel.ToGo", "show Canvas/PopWin/GiftPack12");
            Assert.Contains("Canvas/PopWin/GiftPack12: active", output);
            output = game.Run("call Canvas/PopWin/GiftPack12.ClickGetBtn", "wait 2");
            Assert.Contains("pay result: Fail", output);
            Assert.Equal("0", game.UserCell("GameInfo", "Power"));
            Assert.Equal("0", game.UserCell("PublicInfoList", "GiftBuyTimes", 12));

            game.Run("call Canvas/PopWin/GiftPack12.ClickGetBtn");
            output = game.SendMessage("PayManage", "CallBack", "2000") + game.Run("wait 10");
            Assert.Contains("pay result: 2000", output);
            Assert.Equal("1", game.UserCell("PublicInfoList", "GiftBuyTimes", 12));
            Assert.Contains("开始关卡：5", output);
        }
    }
}
