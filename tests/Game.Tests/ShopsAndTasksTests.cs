/*
 * The menu's shops and tasks, from the start as a returning player plays them: the dice (free and
 * paid draws, the ten-draw, the luck pool), daily tasks and their activity chests, achievements,
 * the glory shop, opening props and account skills on BuyPlayUI, treasure chests, power over time
 * and the power shop; then the progress counting and the daily reset they rest on. Where the game
 * draws at random the tests check totals, counts and states, not which item came.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test opens a returning player's game in a using block, so the session is disposed even when
/// an assertion fails. It drives the game with Run commands and checks two things: what show
/// printed, and the saved cells read back through UserCell. From the assertions, a returning player
/// starts with 3000 gold, 200 gems and 100 glory.
/// </summary>
public class ShopsAndTasksTests
{
    /* The last value that show printed for that property. */
    private static string Value(string output, string name)
    {
        // Multiline makes ^ and $ match at each line. The name goes into the pattern unescaped, so
        // leading spaces in it must match indented lines of show output exactly, as "
        // countTexts0" does further down.
        MatchCollection matches = Regex.Matches(output, "^" + name + " = (.*)$", RegexOptions.Multiline);
        // Taking the last match lets one output hold several shows of the same property, with the
        // latest one winning. If nothing matches, the index is -1 and the call throws. Trim
        // removes the \r that (.*) keeps before a \r\n line end.
        return matches[matches.Count - 1].Groups[1].Value.Trim();
    }

    /* The paid draw is drawn with seed 0 (no gold among its prizes). Both draws count toward the
       daily tasks and achievements: opening a dress box (task type 5, achievement type 10) and
       spending gold (6 and 8). */
    [Fact]
    public void DiceFreeDrawStartsItsTimerThenTheDrawIsPaid()
    {
        using (GameSession game = GameSession.Returning())
        {
            // Seed 0 fixes the paid draw's outcome, so the 1000-gold drop below comes from the
            // price alone.
            game.InitRandom(0);
            // Tasks 5 and 6 start in state 1 here and are expected in state 0 after both draws.
            game.Seed("PublicInfoList", "EveryDayTaskCurState", "1", 5);
            game.Seed("PublicInfoList", "EveryDayTaskCurState", "1", 6);
            string free = game.Run("tap DressDiceUI", "wait 2", "call DiceDress.ItemList[0].ToBuy", "wait 4", "show UI", "show DiceDress.ItemList[0]");
            Assert.Contains("page: DressDiceUI", free);
            Assert.Equal("3000", Value(free, "Gold"));
            Assert.Equal("20", Value(free, "DressPieceCount"));
            // The free draw starts an 1800-second timer. Allowing as low as 1700 leaves up to 100
            // seconds of real time for the waits and the boot.
            Assert.InRange(int.Parse(Value(free, "CountTime")), 1700, 1800);
            // The same button, pressed while the timer runs, now charges 1000 gold: 3000 becomes
            // 2000.
            string paid = game.Run("call DiceDress.ItemList[0].ToBuy", "wait 4", "show UI");
            Assert.Equal("2000", Value(paid, "Gold"));
            Assert.Equal("2000", game.UserCell("GameInfo", "Gold"));
            Assert.Equal("1", game.UserCell("DiceData", "CurFree", 1));
            Assert.Equal("False", game.UserCell("DiceData", "IsFirst", 1));
            // Two boxes were opened, one free and one paid, but only the paid draw spent gold. So
            // the open counter is 2 and the spend counter is 1000.
            Assert.Equal("2", game.UserCell("PublicInfoList", "EveryDayTaskTypeCurNum", 5));
            Assert.Equal("1000", game.UserCell("PublicInfoList", "EveryDayTaskTypeCurNum", 6));
            Assert.Equal("0", game.UserCell("PublicInfoList", "EveryDayTaskCurState", 5));
            Assert.Equal("0", game.UserCell("PublicInfoList", "EveryDayTaskCurState", 6));
            // The achievement counters track the same numbers as the daily-task counters, under
            // their own type indexes: 10 for boxes, 8 for gold.
            Assert.Equal("2", game.UserCell("PublicInfoList", "AchievementTypeCurNum", 10));
            Assert.Equal("1000", game.UserCell("PublicInfoList", "AchievementTypeCurNum", 8));
            Assert.Equal("1", game.UserCell("PublicInfoList", "AchievementCurState", 19));
            Assert.Equal("1", game.UserCell("PublicInfoList", "AchievementCurState", 15));
        }
    }

    /* A second draw while the first box still opens: each box goes once its own awards are shown. */
    [Fact]
    public void TwoQuickDrawsLeaveNoBoxBehind()
    {
        using (GameSession game = GameSession.Returning())
        {
            // The second ToBuy comes one second after the first, while the first box effect is
            // still playing.
            string opening = game.Run("tap DressDiceUI", "wait 2", "call DiceDress.ItemList[0].ToBuy", "wait 1",
                "call DiceDress.ItemList[0].ToBuy", "show Canvas/BoxEffect(Clone)");
            Assert.Contains("Canvas/BoxEffect(Clone): active", opening);
            // show reports a missing object with this text. After six more seconds, no BoxEffect
            // clone is left from either draw.
            Assert.Contains("no context or object Canvas/BoxEffect(Clone)", game.Run("wait 6", "show Canvas/BoxEffect(Clone)"));
        }
    }

    /// <summary>
    /// Checks that a used free draw becomes free again once its timer has run out.
    /// </summary>
    [Fact]
    public void DiceFreeDrawComesBackWhenItsTimerHasRun()
    {
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("DiceData", "CurFree", "1", 1);
            // LastTime is in Unix seconds, set 1801 seconds back, one second past the 1800-second
            // timer.
            game.Seed("DiceData", "LastTime", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1801).ToString(), 1);
            Assert.Equal("0", Value(game.Run("tap DressDiceUI", "wait 2", "show DiceDress.ItemList[0]"), "CountTime"));
            string output = game.Run("call DiceDress.ItemList[0].ToBuy", "wait 4", "show UI");
            // Gold stays at 3000, so this draw was the free one and not the 1000-gold paid one.
            Assert.Equal("3000", Value(output, "Gold"));
            Assert.Equal("20", Value(output, "DressPieceCount"));
        }
    }

    /// <summary>
    /// Checks the ten-draw: 900 gems for ten prizes, where a dress already owned arrives as pieces
    /// and leaves its level alone.
    /// </summary>
    [Fact]
    public void DiceTenDrawGivesOwnedDressesAsPiecesAndOneRareDress()
    {
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("GameInfo", "Gem", "1000");
            game.Seed("DiceData", "IsFirst", "False", 3);
            // The pool's dresses (DressList 3, 4, 7: Hat 3-1, Hat 4-1, Coat 3-1) are owned already.
            foreach (int dress in new[] { 3, 4, 7 })
            {
                game.Seed("DressList", "Level", "1", dress);
            }
            string output = game.Run("tap DressDiceUI", "wait 2", "call DiceDress.ItemList[2].ToBuy", "wait 6", "show UI", "show Canvas/Win/ItemList");
            // 1000 gems minus the ten-draw's 900 leaves 100.
            Assert.Equal("100", Value(output, "Gem"));
            // show prints a list as its count followed by the items in brackets, so "10 [" means
            // ten prizes.
            Assert.StartsWith("10 [", Value(output, "Lists"));
            Assert.EndsWith("Hat 4-1 piece</color>]", Value(output, "Lists"));
            foreach (int dress in new[] { 3, 4, 7 })
            {
                // Every owned dress in the pool keeps level 1. Repeats add pieces, not levels.
                Assert.Equal("1", game.UserCell("DressList", "Level", dress));
            }
            int pieces = int.Parse(game.UserCell("DressList", "PieceCount", 4));
            // Which prizes came is random, so only the unit is checked. Each Hat 4-1 repeat adds
            // 40 pieces: one gives 40, two give 80, and so on.
            Assert.True(pieces >= 40 && pieces % 40 == 0, "Hat 4-1 pieces: " + pieces);
        }
    }

    /// <summary>
    /// Checks that the luck pool spends all 100 luck and uses up the same free draw that the dress
    /// pool shows.
    /// </summary>
    [Fact]
    public void LuckPoolDrawSpendsTheLuckAndUsesTheSharedFreeDrawOnce()
    {
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("GameInfo", "Luck", "100");
            // DiceDress is shown before and after the draw, so IsLuck appears twice in the output.
            string output = game.Run("tap DressDiceUI", "wait 2", "show DiceDress", "call DiceDress.LuckitemList[0].ToBuy", "wait 4",
                "show DiceDress", "show UI", "show DiceDress.ItemList[0]");
            // Value returns only the last IsLuck, so the earlier True is found with Contains.
            Assert.Contains("IsLuck = True", output);
            Assert.Equal("False", Value(output, "IsLuck"));
            Assert.Equal("0", Value(output, "Luck"));
            // Gold stays at 3000, yet the free timer now runs and CurFree is 1. The luck draw took
            // the shared free draw instead of charging.
            Assert.Equal("3000", Value(output, "Gold"));
            Assert.InRange(int.Parse(Value(output, "CountTime")), 1700, 1800);
            Assert.Equal("1", game.UserCell("DiceData", "CurFree", 1));
            Assert.Equal("False", game.UserCell("DiceData", "IsFirst", 1));
            // With luck back at 0, ToCheck shows the tip that asks for 100 luck and leaves IsLuck
            // False.
            string tip = game.Run("call DiceDress.ToCheck", "show Canvas/Win/Tip", "show DiceDress");
            Assert.Contains("Text = 需要100幸运值！", tip);
            Assert.Equal("False", Value(tip, "IsLuck"));
        }
    }

    /* The dress draws give luck now and then (DiceInfo pools: item 5, 10 luck), up to the 100
       that open the luck pool. */
    [Fact]
    public void DressDrawsGatherLuckTillTheLuckPoolOpens()
    {
        using (GameSession game = GameSession.Returning())
        {
            // 18000 gems pays for exactly 20 ten-draws at 900 each, which is the loop's upper
            // bound.
            game.Seed("GameInfo", "Gem", "18000");
            game.Run("tap DressDiceUI", "wait 2");
            // The loop stops as soon as the saved luck reads 100. If it is never reached in 20
            // draws, the assertions below fail.
            for (int draws = 0; draws < 20 && game.UserCell("GameInfo", "Luck") != "100"; draws++)
            {
                game.Run("call DiceDress.ItemList[2].ToBuy", "wait 6");
            }
            string output = game.Run("call DiceDress.ToCheck", "show DiceDress", "show UI");
            Assert.Equal("True", Value(output, "IsLuck"));
            Assert.Equal("100", Value(output, "Luck"));
        }
    }

    /// <summary>
    /// Checks that the tab buttons move from the dress draw page to the partner draw page and back.
    /// </summary>
    [Fact]
    public void DiceTabsSwitchBetweenTheDressAndPartnerDraws()
    {
        using (GameSession game = GameSession.Returning())
        {
            string output = game.Run("tap DressDiceUI", "wait 2", "call Canvas/DressDiceUI/Tabs.ToPartner", "show DicePartner", "call Canvas/PartnerDiceUI/Tabs.ToDress");
            Assert.Contains("page: PartnerDiceUI", output);
            // The partner pool holds a single item, with 7 printed in its list.
            Assert.StartsWith("1 [7]", Value(output, "ItemList"));
            // The later dress page must come after the partner page in the output, which proves
            // that the way back happened.
            Assert.True(output.LastIndexOf("page: DressDiceUI") > output.IndexOf("page: PartnerDiceUI"));
        }
    }

    /// <summary>
    /// Checks that claiming a finished daily task adds its awards and its activity, and that the
    /// 10-activity chest can then be opened.
    /// </summary>
    [Fact]
    public void DailyTaskClaimFillsActivityAndOpensTheFirstChest()
    {
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("PublicInfoList", "EveryDayTaskCurState", "0", 5);
            // Task 5 is set to state 0 with a count of 1, which the list shows as "Open a dress
            // box 1" ready to claim.
            game.Seed("PublicInfoList", "EveryDayTaskTypeCurNum", "1", 5);
            string output = game.Run("tap AchievementUI", "wait 2", "show EveryDayTask.Items[0]",
                "click Canvas/AchievementUI/EveryDayTask/Items/Item0/GetBtn", "wait 2", "show UI", "show EveryDayTask");
            Assert.Contains("missionDesc = Open a dress box 1", output);
            // The claim adds 1000 gold (3000 to 4000) and 10 gems (200 to 210), and 10 activity.
            Assert.Equal("4000", Value(output, "Gold"));
            Assert.Equal("210", Value(output, "Gem"));
            Assert.Equal("10", Value(output, "curActivity"));
            // After the claim the task's state is 2.
            Assert.Equal("2", game.UserCell("PublicInfoList", "EveryDayTaskCurState", 5));
            // The chest at 40 activity is not reached: nothing; the one at 10 gives its awards.
            string chests = game.Run("call EveryDayTask.ClickGetActivityBtn2", "call EveryDayTask.ClickGetActivityBtn1", "show UI", "show Canvas/AwardsSpecial");
            Assert.Equal("4500", Value(chests, "Gold"));
            Assert.Contains("Gemx5", chests);
            // Chest 2's state stays 1 and chest 1's moves to 2, matching the task's claimed state.
            Assert.Equal("1", game.UserCell("PublicInfoList", "EveryDayTaskActivityAwardStates", 2));
            Assert.Equal("2", game.UserCell("PublicInfoList", "EveryDayTaskActivityAwardStates", 1));
        }
    }

    /// <summary>
    /// Checks that refreshing the daily tasks costs one gem, keeps the activity, and leaves an
    /// already claimed task claimed.
    /// </summary>
    [Fact]
    public void DailyTaskRefreshCostsAGemAndKeepsClaimedTasks()
    {
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("PublicInfoList", "EveryDayTaskCurState", "2", 5);
            game.Seed("PublicInfoList", "EveryDayTaskCurState", "1", 6);
            game.Seed("GameInfo", "EveryDayTaskActivity", "10");
            string output = game.Run("tap AchievementUI", "wait 2", "call EveryDayTask.Refresh", "show EveryDayTask", "show UI");
            // One gem is taken: 200 becomes 199.
            Assert.Equal("199", Value(output, "Gem"));
            Assert.Equal("10", Value(output, "curActivity"));
            // The refreshed list holds eight tasks.
            Assert.StartsWith("8 [", Value(output, "Items"));
            Assert.Equal("2", game.UserCell("PublicInfoList", "EveryDayTaskCurState", 5));
        }
    }

    /// <summary>
    /// Checks that an achievement claim pays once, and that the list then moves on to the same
    /// goal's next stage.
    /// </summary>
    [Fact]
    public void AchievementClaimGivesItsAwardsOnce()
    {
        using (GameSession game = GameSession.Returning())
        {
            // Type 11 counts logins, and a count of 1 finishes achievement 21's first stage.
            game.Seed("PublicInfoList", "AchievementTypeCurNum", "1", 11);
            game.Seed("PublicInfoList", "AchievementCurState", "0", 21);
            string output = game.Run("tap AchievementUI", "wait 2", "show Achievement.Items[0]", "click Canvas/AchievementUI/Items/Item0/GetBtn", "wait 2", "show UI");
            Assert.Contains("missionDesc = Log in days 1", output);
            // The claim adds 200 gold and 5 gems.
            Assert.Equal("3200", Value(output, "Gold"));
            Assert.Equal("205", Value(output, "Gem"));
            Assert.Equal("2", game.UserCell("PublicInfoList", "AchievementCurState", 21));
            // Claimed: the list shows the next stage, not finished.
            string again = game.Run("show Achievement", "show Achievement.Items[1]");
            // This is a substring test. No id containing the digits 21 may appear in the printed
            // list.
            Assert.DoesNotContain("21", Value(again, "Items"));
            Assert.Contains("missionDesc = Log in days 7", again);
            // The next stage, 7 login days, shows as NotFinish with only one day counted.
            Assert.Equal("NotFinish", Value(again, "achievementState"));
        }
    }

    /// <summary>
    /// Checks that a bought glory-shop day item stays bought across a restart, until its day items
    /// refresh.
    /// </summary>
    [Fact]
    public void GloryShopBuyStaysBoughtUntilTheDayItemsRefresh()
    {
        using (GameSession first = GameSession.Returning())
        {
            string output = first.Run("call Main.IntoWujin", "show GloryShop.DayItems[0]", "call GloryShop.DayItems[0].ClickBuyBtn", "show GloryShop");
            Assert.Contains("page: GloryShopUI", output);
            // The price is read from the shown item, because the day items are drawn at random.
            // Glory falls from 100 by exactly that price.
            int cost = int.Parse(Value(output, "cost"));
            Assert.Equal((100 - cost).ToString(), Value(output, "Glory"));
            Assert.Equal((100 - cost).ToString(), first.UserCell("GameInfo", "Glory"));
            // quit saves the game, so Restart then boots on the saved data.
            first.Run("quit");
            using (GameSession next = first.Restart())
            {
                Assert.Equal("True", Value(next.Run("call Main.IntoWujin", "show GloryShop.DayItems[0]"), "isBrought"));
                next.Run("quit");
                // GloryShopDayItemsLastRefreshTime holds local DateTime ticks. Moving it 13 hours
                // back makes the next boot refresh the day items, which clears isBrought.
                next.Seed("GameInfo", "GloryShopDayItemsLastRefreshTime", DateTime.Now.AddHours(-13).Ticks.ToString());
                using (GameSession later = next.Restart())
                {
                    string items = later.Run("call Main.IntoWujin", "show GloryShop.DayItems[0]");
                    Assert.Equal("False", Value(items, "isBrought"));
                }
            }
        }
    }

    /// <summary>
    /// Checks that refreshing the glory-shop day items costs three gems, and is refused with a tip
    /// when the gems run short.
    /// </summary>
    [Fact]
    public void GloryShopDayRefreshCostsThreeGems()
    {
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("GameInfo", "Gem", "3");
            string output = game.Run("call Main.IntoWujin", "call GloryShop.ClickDayRefreshBtn", "show UI", "call GloryShop.ClickDayRefreshBtn", "show Canvas/Win/Tip", "show GloryShop");
            // The first refresh takes all 3 gems. The second finds 0 and only shows the tip.
            Assert.Equal("0", Value(output, "Gem"));
            Assert.Contains("Text = 钻石不足！", output);
            // After the refresh there are still six day items.
            Assert.StartsWith("6 [", Value(output, "DayItems"));
        }
    }

    /// <summary>
    /// Checks buying two opening props on BuyPlayUI, and that using the second one turns on and off
    /// with its button.
    /// </summary>
    [Fact]
    public void OpeningPropIsBoughtAndToggled()
    {
        using (GameSession game = GameSession.Returning())
        {
            string output = game.Run("tap BuyPlayUI", "wait 2", "call OpenProp.Items[0].ClickBuyBtn", "call OpenProp.Items[1].ClickBuyBtn",
                "call OpenProp.Items[1].ClickCheckIsUsingBtn", "show UI", "show OpenProp.Items[1]");
            Assert.Contains("page: BuyPlayUI", output);
            // The first prop costs 300 gems: short of them, the gift pack is offered instead.
            Assert.Equal("200", Value(output, "Gem"));
            Assert.Equal("0", game.UserCell("PublicInfoList", "OpenPropCount", 1));
            // The second prop costs 500 gold: 3000 becomes 2500, and one is now owned.
            Assert.Equal("2500", Value(output, "Gold"));
            Assert.Equal("1", Value(output, "ownCount"));
            Assert.Equal("True", Value(output, "isSelected"));
            Assert.Equal("1", game.UserCell("PublicInfoList", "OpenPropCount", 2));
            Assert.Equal("True", game.UserCell("PublicInfoList", "OpenPropUISelectedState", 2));
            // A second press of the same button deselects the prop, and the saved state follows.
            game.Run("call OpenProp.Items[1].ClickCheckIsUsingBtn");
            Assert.Equal("False", game.UserCell("PublicInfoList", "OpenPropUISelectedState", 2));
        }
    }

    /// <summary>
    /// Checks the mystery prop: 300 gems, and one of four bonuses picked and shown by name.
    /// </summary>
    [Fact]
    public void MysteryOpeningPropPicksOneBonus()
    {
        using (GameSession game = GameSession.Returning())
        {
            game.Seed("GameInfo", "Gem", "1000");
            string output = game.Run("tap BuyPlayUI", "wait 2", "call OpenProp.Items[0].ClickBuyBtn", "show UI", "show OpenProp.Items[0]");
            Assert.Equal("700", Value(output, "Gem"));
            int id = int.Parse(game.UserCell("GameInfo", "MysteryToneUpUseId"));
            Assert.InRange(id, 1, 4);
            // The saved id is 1-based and the config column is 0-based, hence id - 1. For example,
            // id 3 shows the third Name, in red.
            Assert.Equal("<color=#ff0000>" + GameSession.ConfigColumn("MysteryToneUp", "Name")[id - 1] + "</color>", Value(output, "desc"));
            Assert.Equal("1", game.UserCell("PublicInfoList", "OpenPropCount", 1));
        }
    }

    /// <summary>
    /// Checks that account skills level up with gold, and are refused with a tip when the account
    /// level is too low.
    /// </summary>
    [Fact]
    public void AccountSkillUpgradesWithGoldUntilTheAccountLevelIsTooLow()
    {
        using (GameSession game = GameSession.Returning())
        {
            string output = game.Run("tap BuyPlayUI", "wait 2", "call BuyPlayAccountSkill.AccountSkillContext.ClickUpGradeBtn",
                "show BuyPlayAccountSkill.AccountSkillContext.accountSkillSelected", "show UI");
            Assert.Equal("2", Value(output, "lvl"));
            // Going from level 1 to 2 costs 300 gold: 3000 becomes 2700.
            Assert.Equal("2700", Value(output, "Gold"));
            Assert.Equal("2", game.UserCell("PublicInfoList", "AccountSkillLvl", 1));
            // Tab 3 selects another skill. Its upgrade needs account level 3, so gold stays at
            // 2700 and the level stays at 1.
            string locked = game.Run("call BuyPlayAccountSkill.AccountSkillContext.ClickTab 3", "call BuyPlayAccountSkill.AccountSkillContext.ClickUpGradeBtn",
                "show Canvas/Win/Tip", "show UI");
            Assert.Contains("Text = 需要3级账号等级才能继续升级", locked);
            Assert.Equal("2700", Value(locked, "Gold"));
            Assert.Equal("1", game.UserCell("PublicInfoList", "AccountSkillLvl", 3));
        }
    }

    /// <summary>
    /// Checks opening a treasure chest from the world window for a gold award, and the tip when
    /// none of that chest is left.
    /// </summary>
    [Fact]
    public void TreasureChestOpensForGoldAndNeedsAChest()
    {
        using (GameSession game = GameSession.Returning())
        {
            // The player gets two chests of type 900001. Type 900002 stays at 0.
            game.Seed("ItemCount", "Count", "2", 900001);
            const string chests = "Canvas/WorldWindowUI/WorldWindow/TreasureChestsMono";
            string output = game.Run("tap WorldWindowUI", "wait 2", "click " + chests + "/showBtn", "click " + chests + "/MovePanel/Open1", "wait 4", "show " + chests, "show UI");
            // The leading spaces match how show indents this field.
            Assert.Equal("1", Value(output, "  countTexts0"));
            // The chest adds a random 200 to 499 gold to the 3000.
            Assert.InRange(int.Parse(Value(output, "Gold")), 3200, 3499);
            Assert.Equal("1", game.UserCell("ItemCount", "Count", 900001));
            string none = game.Run("click " + chests + "/MovePanel/Open2", "show Canvas/Win/Tip");
            Assert.Contains("Text = 该宝箱数量不足", none);
            // A failed open leaves the 900002 count at 0.
            Assert.Equal("0", game.UserCell("ItemCount", "Count", 900002));
        }
    }

    /* Power comes back one every five minutes since the last one came (12 minutes ago: two, the
       next in three minutes, saved once it has come, the next start counting on from the same
       point), but only up to its limit, where no countdown shows. */
    [Theory]
    [InlineData("5", 12, "7", 180, "8")]
    [InlineData("9", 60, "10", 0, "10")]
    public void PowerComesBackOneEveryFiveMinutesUpToItsLimit(string power, int minutesAgo, string now, int next, string saved)
    {
        using (GameSession game = GameSession.Returning())
        {
            // The first row: 5 power, with the last point 12 minutes ago, gives two points (10
            // minutes), so 7. The next point comes in 3 minutes, which is 180 seconds. The second
            // row: 9 power an hour ago would reach 12, but it stops at the limit of 10.
            game.Seed("GameInfo", "Power", power);
            game.Seed("GameInfo", "PowerLastAddTime", DateTime.Now.AddMinutes(-minutesAgo).Ticks.ToString());
            string output = game.Run("show UI", "show Canvas/MainUI/Power");
            Assert.Equal(now, Value(output, "Power"));
            if (next > 0)
            {
                // The seconds the boot took in real time are already gone from the countdown.
                string[] shown = Value(output, "  TimeRemain").Split(':');
                // TimeRemain prints as minutes:seconds. For 2:55 the code gets 175, which must lie
                // between 170 and 180.
                Assert.InRange(int.Parse(shown[0]) * 60 + int.Parse(shown[1]), next - 10, next);
                using (GameSession restarted = game.Restart())
                {
                    // Waiting 200 seconds outlasts the 180-second countdown, so the restarted game
                    // shows, and has saved, one more point.
                    Assert.Equal(saved, Value(restarted.Run("wait 200", "show UI"), "Power"));
                    Assert.Equal(saved, restarted.UserCell("GameInfo", "Power"));
                }
            }
            else
            {
                // At the limit no countdown is shown, and 10 is what was saved.
                Assert.DoesNotContain("TimeRemain", output);
                Assert.Equal(saved, game.UserCell("GameInfo", "Power"));
            }
        }
    }

    /* The third of the shop's three items: 60 power for half of 600 gems. */
    [Fact]
    public void PowerShopSellsAtHalfPriceThenOffersGems()
    {
        using (GameSession game = GameSession.Returning())
        {
            // 305 gems covers one half-price buy at 300, leaving 5, too few for a second.
            game.Seed("GameInfo", "Gem", "305");
            const string buy = "click Canvas/PowerShop/itemContent/PowerShopItem(Clone)[2]/BuyBtn";
            string output = game.Run("call UI.ShowPowerShop", buy, "show UI", "show Canvas/PowerShop");
            Assert.Equal("5", Value(output, "Gem"));
            // 10 power plus the item's 60 gives 70.
            Assert.Equal("70", Value(output, "Power"));
            // A half-price buy lowers the daily half-price allowance from 5 to 4, both on screen
            // and in the saved cell.
            Assert.Equal("4", Value(output, "  leftCount"));
            Assert.Equal("4", game.UserCell("GameInfo", "PowerShopBanJiaLeftCount"));
            // The second buy at 5 gems changes neither gems nor power.
            string shortOfGems = game.Run(buy, "show UI");
            Assert.Equal("5", Value(shortOfGems, "Gem"));
            Assert.Equal("70", Value(shortOfGems, "Power"));
        }
    }

    /// <summary>
    /// Checks that the first boot on a new day resets the daily tasks, their chests and the
    /// half-price allowance, counts the login, and saves the new refresh time.
    /// </summary>
    [Fact]
    public void NewDayResetsTasksChestsAndHalfPriceAndCountsTheLogin()
    {
        using (GameSession game = GameSession.Returning())
        {
            // LastRefreshTime is set a day back, so this boot runs the daily reset.
            game.Seed("GameInfo", "LastRefreshTime", DateTime.Now.AddDays(-1).Ticks.ToString());
            game.Seed("GameInfo", "EveryDayTaskActivity", "40");
            game.Seed("GameInfo", "PowerShopBanJiaLeftCount", "0");
            game.Seed("PublicInfoList", "EveryDayTaskActivityAwardStates", "2", 1);
            game.Seed("PublicInfoList", "EveryDayTaskActivityAwardStates", "0", 2);
            game.Seed("PublicInfoList", "EveryDayTaskCurState", "2", 5);
            game.Seed("PublicInfoList", "EveryDayTaskTypeCurNum", "3", 5);
            string output = game.Run("tap AchievementUI", "wait 2", "show EveryDayTask");
            Assert.Equal("0", Value(output, "curActivity"));
            Assert.StartsWith("8 [", Value(output, "Items"));
            // Both chests go back to state 1, whether chest 1 was claimed (2) or chest 2 was at 0.
            Assert.Equal("1", game.UserCell("PublicInfoList", "EveryDayTaskActivityAwardStates", 1));
            Assert.Equal("1", game.UserCell("PublicInfoList", "EveryDayTaskActivityAwardStates", 2));
            Assert.Equal("0", game.UserCell("PublicInfoList", "EveryDayTaskTypeCurNum", 5));
            Assert.Equal("5", game.UserCell("GameInfo", "PowerShopBanJiaLeftCount"));
            // The login counter rises to 1 on the new day.
            Assert.Equal("1", game.UserCell("PublicInfoList", "AchievementTypeCurNum", 11));
            // The saved ticks are read back as a local DateTime, and only its date is compared
            // with today's.
            Assert.Equal(DateTime.Now.Date, new DateTime(long.Parse(game.UserCell("GameInfo", "LastRefreshTime"))).Date);
        }
    }

    /* The engine seeds its random numbers anew at each launch: two games on a new day draw their
       own daily tasks and glory-shop day items. */
    [Fact]
    public void EachLaunchDrawsItsOwnDailyTasksAndGloryShopItems()
    {
        // Each run records its daily task list and its glory-shop day items as a single string.
        string[] draws = new string[2];
        for (int i = 0; i < draws.Length; i++)
        {
            using (GameSession game = GameSession.Returning())
            {
                // Each session is set a day back so that it draws fresh tasks and day items at
                // boot.
                game.Seed("GameInfo", "LastRefreshTime", DateTime.Now.AddDays(-1).Ticks.ToString());
                string output = game.Run("tap AchievementUI", "wait 2", "show EveryDayTask", "call Main.IntoWujin", "show GloryShop");
                draws[i] = Value(output, "Items") + " " + Value(output, "DayItems");
            }
        }
        // Two launches must not produce exactly the same tasks and day items.
        Assert.NotEqual(draws[0], draws[1]);
    }
}
