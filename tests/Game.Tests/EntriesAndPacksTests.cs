/*
 * Entering a run from the menus (BuyPlayUI, endless, find gem, the level-select page), a chapter's
 * award, the world window, gift packs bought through the billing stand-in, the account level-up
 * awards and the activity egg, each from the start as a returning player (levels passed, the
 * guide over) plays them.
 */
using System;
using System.Linq;
using Xunit;

public class EntriesAndPacksTests
{
    [Fact]
    public void EnterARunFromBuyPlayUISpendsTheSelectedProps()
    {
        using (GameSession game = GameSession.Returning())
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
        using (GameSession game = GameSession.Returning())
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
        using (GameSession game = GameSession.Returning())
        {
            string output = game.Run("call Main.rightBtn", "call Main.IntoWujin", "show Main");
            Assert.Contains("BuyWin = True", output);
            Assert.DoesNotContain("page: GloryShopUI", output);
        }
    }

    [Fact]
    public void FindGemEntryStartsAFindGemRunAndCountsIt()
    {
        using (GameSession game = GameSession.Returning())
        {
            string output = game.Run("call Main.IntoFindGem", "show FindGem", "call FindGem.Items[1].OnClickBtn", "call OpenProp.InToGame", "wait 8");
            Assert.Contains("page: FindGemUI", output);
            Assert.Contains("curCount1 = 0", output);
            Assert.Contains("page: BuyPlayUI", output);
            Assert.Contains("Loading scene RunScene", output);
            Assert.DoesNotContain("Endless_Enter", output);
            Assert.Equal("2", game.UserCell("GameInfo", "FindGemType"));
            Assert.Equal("1", game.UserCell("GameInfo", "FindGemCurCount"));
            // The run's menu goes back to BuyPlayUI, from where the next run is an endless one.
            output = game.Run(GameSession.Menu, "click Canvas/GameUI/MenuPanel/BGPanel/ButtonBack", "wait 6", "call OpenProp.InToGame", "wait 8");
            Assert.Contains("Endless_Enter", output);
            Assert.Equal("1", game.UserCell("GameInfo", "FindGemCurCount"));
        }
    }

    /* Refused, the entry leaves no find-gem run behind: the extreme building then gives an endless one. */
    [Fact]
    public void FindGemEntryIsRefusedAfterTwoEntriesADay()
    {
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("GameInfo", "FindGemCurCount", "2");
            string output = game.Run("call Main.IntoFindGem", "call FindGem.Items[0].OnClickBtn", "show Canvas/Win/Tip");
            Assert.Contains("今天进入次数已满", output);
            Assert.DoesNotContain("page: BuyPlayUI", output);
            output = game.Run("call UI.ReturnLastPage", "wait 2", "tap BuyPlayUI", "wait 2", "call OpenProp.InToGame", "wait 8");
            Assert.Contains("Endless_Enter", output);
            Assert.Equal("2", game.UserCell("GameInfo", "FindGemCurCount"));
        }
    }

    [Fact]
    public void StartLevelNFromTheLevelSelectPageCostsItsPower()
    {
        using (GameSession game = GameSession.Returning())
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
        using (GameSession game = GameSession.Returning())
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

    /* A chapter's award is claimed once its targets (collectables 1010-1012: 20, 10 and 5) are
       reached, and only once; short of them it grants nothing. */
    [Theory]
    [InlineData("5", "1", "2", "8000", "300")]
    [InlineData("4", "0", "0", "3000", "200")]
    public void AChapterAwardIsClaimedOnceWhenItsTargetsAreReached(string third, string before, string after, string gold, string gem)
    {
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("ItemCount", "Count", "20", 1010);
            game.Seed("ItemCount", "Count", "10", 1011);
            game.Seed("ItemCount", "Count", third, 1012);
            Assert.Contains("awardsState = " + before, game.Run("call Main.IntoGame", "show SelectLevel.CurPart"));
            Assert.Contains("awardsState = " + after, game.Run("call SelectLevel.CurPart.OpenGift", "wait 2", "show SelectLevel.CurPart"));
            Assert.Equal(gold, game.UserCell("GameInfo", "Gold"));
            Assert.Equal(gem, game.UserCell("GameInfo", "Gem"));
            Assert.Equal(after, game.UserCell("PublicInfoList", "PartAwardsState", 1));
            // Claimed already, or still short: nothing more.
            game.Run("call SelectLevel.CurPart.OpenGift", "wait 2");
            Assert.Equal(gold, game.UserCell("GameInfo", "Gold"));
        }
    }

    /* Three costumes go on an expedition to the window drawn with seed 0 (the first is lucky: half
       of its hours); once it is due (the next start, its end saved in the past), collecting with a
       won draw (seed 4; the costumes give 9.5%) grants its rewards and frees them. */
    [Fact]
    public void WorldWindowExpeditionWithThreeCostumesIsCollectedWhenDue()
    {
        const string seat = "click Canvas/WorldWindowUI/WorldWindow/selectableButtons";
        const string costume = "click Canvas/WorldWindowDress/itemContent/WorldWindowDressItem(Clone)";
        using (GameSession first = GameSession.Returning())
        {
            first.InitRandom(0);
            for (int id = 1; id <= 3; id++)
            {
                first.Seed("DressList", "Level", "1", id);
            }
            string output = first.Run("tap WorldWindowUI", "wait 2", seat + "0", costume, seat + "1", costume, seat + "2", costume,
                "click Canvas/WorldWindowUI/WorldWindow/btn", "wait 3", "show Canvas/WorldWindowUI/WorldWindow", "quit");
            Assert.Contains("page: WorldWindowUI", output);
            Assert.Contains("BtnTxt = 沟通中", output);
            Assert.Equal("12", first.UserCell("DressList", "WorldWindowIdAndIndex", 1));
            Assert.Equal("10", first.UserCell("DressList", "WorldWindowIdAndIndex", 3));
            int window = 1;
            while (first.UserCell("PublicInfoList", "WorldWindowState", window).Length < 4)
            {
                window++;
            }
            long end = long.Parse(first.UserCell("PublicInfoList", "WorldWindowState", window));
            Assert.InRange(new DateTime(end) - DateTime.Now, TimeSpan.FromHours(1), TimeSpan.FromHours(5));
            using (GameSession next = first.Restart())
            {
                next.InitRandom(4);
                next.Seed("PublicInfoList", "WorldWindowState", DateTime.Now.AddMinutes(-1).Ticks.ToString(), window);
                output = next.Run("tap WorldWindowUI", "wait 2", "click Canvas/WorldWindowUI/WorldWindow/btn", "wait 8");
                Assert.Equal("1", next.UserCell("ItemCount", "Count", 900002));
                Assert.Equal("0", next.UserCell("PublicInfoList", "WorldWindowState", window));
                Assert.Equal("0", next.UserCell("DressList", "WorldWindowIdAndIndex", 1));
            }
        }
    }

    /* A due expedition whose draw is lost (seed 0 against 9.5%) pays the window's fail reward,
       200 gold, and no chest, and frees the costumes. */
    [Fact]
    public void WorldWindowExpeditionThatLosesItsDrawPaysTheFailReward()
    {
        using (GameSession game = GameSession.Returning())
        {
            game.InitRandom(0);
            game.Seed("GameInfo", "WorldWindowInited", "True");
            game.Seed("PublicInfoList", "WorldWindowState", DateTime.Now.AddMinutes(-1).Ticks.ToString(), 1);
            game.Seed("PublicInfoList", "WorldWindowCreateTime", DateTime.Now.AddHours(-3).Ticks.ToString(), 1);
            for (int id = 1; id <= 3; id++)
            {
                game.Seed("DressList", "Level", "1", id);
                game.Seed("DressList", "WorldWindowIdAndIndex", (9 + id).ToString(), id);
            }
            game.Run("tap WorldWindowUI", "wait 2", "click Canvas/WorldWindowUI/WorldWindow/btn", "wait 8");
            Assert.Equal("3200", game.UserCell("GameInfo", "Gold"));
            Assert.Equal("0", game.UserCell("ItemCount", "Count", 900002));
            Assert.Equal("0", game.UserCell("PublicInfoList", "WorldWindowState", 1));
            Assert.Equal("0", game.UserCell("DressList", "WorldWindowIdAndIndex", 1));
        }
    }

    [Fact]
    public void WorldWindowExpeditionNeedsThreeCostumes()
    {
        using (GameSession game = GameSession.Returning())
        {
            string output = game.Run("tap WorldWindowUI", "wait 2", "click Canvas/WorldWindowUI/WorldWindow/btn", "show Canvas/Win/Tip");
            Assert.Contains("沟通需3个时装作为祭品", output);
            Assert.Contains("BtnTxt = 沟通", game.Run("show Canvas/WorldWindowUI/WorldWindow"));
        }
    }

    /* The refresh button gives up the window's expedition for another drawn at once, for 3 gems;
       short of gems it is refused. */
    [Fact]
    public void WorldWindowRefreshDrawsAnotherExpeditionForThreeGems()
    {
        const string refresh = "click Canvas/WorldWindowUI/WorldWindow/RefreshBtn";
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("GameInfo", "Gem", "3");
            game.Run("tap WorldWindowUI", "wait 2");
            Func<int> drawn = () => Enumerable.Range(1, 4).Single(id => game.UserCell("PublicInfoList", "WorldWindowState", id) != "0");
            string created = game.UserCell("PublicInfoList", "WorldWindowCreateTime", drawn());
            game.Run(refresh);
            Assert.Equal("0", game.UserCell("GameInfo", "Gem"));
            string again = game.UserCell("PublicInfoList", "WorldWindowCreateTime", drawn());
            Assert.True(long.Parse(again) > long.Parse(created));
            Assert.Contains("钻石不足", game.Run(refresh, "show Canvas/Win/Tip"));
            Assert.Equal(again, game.UserCell("PublicInfoList", "WorldWindowCreateTime", drawn()));
        }
    }

    /* The shop's pack: bought (paid) it grants its awards, counts the purchase and, for pack 4,
       doubles the power limit; bought once, its tile ignores the click. */
    [Fact]
    public void AShopPackBoughtGrantsItsAwardsOnce()
    {
        using (GameSession game = GameSession.Returning())
        {
            string output = game.Run("call UI.PushSetPage ShopUI", "show Shop", "call Shop.shopItems[3].ClickBuyBtn", "show Canvas/PopWin/GiftPack4");
            Assert.Contains("TeQuan Pack", output);
            Assert.Contains("Canvas/PopWin/GiftPack4: active", output);
            game.Run("call Canvas/PopWin/GiftPack4.ClickGetBtn");
            game.SendMessage("PayManage", "CallBack", "2000");
            game.Run("wait 3");
            Assert.Equal("300", game.UserCell("GameInfo", "Gem"));
            Assert.Equal("20", game.UserCell("GameInfo", "PowerLimit"));
            Assert.Equal("1", game.UserCell("PublicInfoList", "GiftBuyTimes", 4));
            output = game.Run("call Canvas/PopWin/GiftPack4.ClickClose", "show Shop.shopItems[3]", "call Shop.shopItems[3].ClickBuyBtn", "show Canvas/PopWin/GiftPack4");
            Assert.Contains("isBought = True", output);
            Assert.Contains("Canvas/PopWin/GiftPack4: inactive", output);
        }
    }

    /* Experience gained since the account bar last showed it (as the endless results save it)
       plays on the level-select page; the level up opens the award chain: gold, power, items. */
    [Fact]
    public void AnAccountLevelUpOpensTheAwardChain()
    {
        using (GameSession first = GameSession.Returning())
        {
            first.Seed("GameInfo", "GameExp", "200");
            first.Seed("GameInfo", "GameExpTmp", "100");
            first.Seed("GameInfo", "GameLevel", "2");
            string output = first.Run("call Canvas/PopWin/GiftPack3.ClickClose", "call Main.IntoGame", "wait 1", "show Canvas/PopWin/AccountLevelUpGoldenAward",
                "call Canvas/PopWin/AccountLevelUpGoldenAward.ClickGetBtn", "wait 2", "call Canvas/PopWin/AccountLevelUpPowerAward.ClickGetBtn", "wait 2",
                "call Canvas/PopWin/AccountLevelUpItemAward.ClickGetBtn", "wait 3", "quit");
            Assert.Contains("AccountLevelUpGoldenAward: active", output);
            Assert.Equal("4000", first.UserCell("GameInfo", "Gold"));
            Assert.Equal("15", first.UserCell("GameInfo", "Power"));
            Assert.Equal("214", first.UserCell("GameInfo", "Gem"));
            Assert.Equal("1", first.UserCell("ItemCount", "Count", 2000));
            Assert.Equal("200", first.UserCell("GameInfo", "GameExpTmp"));
            // The gain played once: the next start shows no level up.
            using (GameSession next = first.Restart())
            {
                Assert.Contains("AccountLevelUpGoldenAward: inactive", next.Run("call Main.IntoGame", "wait 1", "show Canvas/PopWin/AccountLevelUpGoldenAward"));
            }
        }
    }

    [Fact]
    public void TheActivityEggBoxPopsUpOnceADay()
    {
        using (GameSession game = GameSession.Returning())
        {
            Assert.Contains("Canvas/ActivityEgg: active", game.Run("show Canvas/ActivityEgg"));
            string output = game.Run("click Canvas/ActivityEgg/CloseBtn", "call Main.IntoGame", "call UI.ReturnLastPage", "show Canvas/ActivityEgg");
            Assert.Contains("page: MainUI", output);
            Assert.Contains("Canvas/ActivityEgg: inactive", output);
            // Not at the next start the same day; again at the first start of the next day.
            using (GameSession next = game.Restart())
            {
                Assert.Contains("Canvas/ActivityEgg: inactive", next.Run("show Canvas/ActivityEgg"));
                using (GameSession tomorrow = next.Restart())
                {
                    tomorrow.Seed("GameInfo", "LastRefreshTime", DateTime.Now.AddDays(-1).Ticks.ToString());
                    Assert.Contains("Canvas/ActivityEgg: active", tomorrow.Run("show Canvas/ActivityEgg"));
                }
            }
        }
    }
}
