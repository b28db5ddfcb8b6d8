/*
 * The ends of a run and the page the player comes back to: a level won (result,
 * stars, top score, rewards), a level lost (again, back), the endless and find-gem results (with
 * the account skills' bonus), and the run's menu (pause, resume, restart), each played from
 * the level-select page or BuyPlayUI by a returning player (the levels before passed with one
 * star) until the run ends by itself (the win prop, or HP run out).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Each test builds a returning player with GameSession.Returning and disposes it at the end of its
/// using block. It drives the game with scripted Run commands and checks two things: the printed
/// output, and the saved cells read through UserCell or seeded with Seed.
/// </summary>
public class RunResultsTests
{
    /// <summary>
    /// Every test whose run ends when HP runs out sends this click after its long wait, and only
    /// then looks for a result panel.
    /// </summary>
    private const string CloseDeath = "click Canvas/GameUI/DeathPanel/BGPanel/ButtonClose";

    /* The number shown after "NAME = " (the first one). */
    private static int Value(string output, string name)
    {
        // IndexOf matches anywhere, so a name can also match the tail of a longer path, and the
        // first hit wins. Adding name.Length + 3 skips the name and " = ", so for "Panel/TextScore
        // = 1234" the read starts at the 1.
        int at = output.IndexOf(name + " = ", StringComparison.Ordinal) + name.Length + 3;
        // Only the leading digits are read, so "TextPercent = 2%" gives 2. A value that starts
        // with a non-digit leaves an empty string, and int.Parse throws on it.
        return int.Parse(new string(output.Skip(at).TakeWhile(char.IsDigit).ToArray()));
    }

    /* The count of an item in a ResultReward cell ("2_20|1_800"). */
    private static int Reward(string column, int level, int item)
    {
        // Config rows are indexed from zero, so level 6 reads row 5. For the cell "2_20|1_800",
        // item 1 sums to 800 and item 2 to 20. An item absent from the cell sums to 0.
        return GameSession.ConfigColumn("ResultReward", column)[level - 1].Split('|').Select(r => r.Split('_'))
            .Where(r => r[0] == item.ToString()).Sum(r => int.Parse(r[1]));
    }

    [Fact]
    public void WinningALevelSavesItsResultAndGrantsItsRewards()
    {
        using (GameSession game = GameSession.Returning(5, 1))
        {
            // The 80-second wait lets level 6 run until it ends on its own. The show commands then
            // print the collect layout, the win panel and the third star.
            string result = game.Run(GameSession.Level(6, "wait 80", "show Canvas/GameUI/Game/RightPanel/LayoutCollect",
                "show Canvas/GameUI/ResultWinPanel", "show Canvas/GameUI/ResultWinPanel/Panel/LayoutStar/Star3"));
            Assert.Contains("Canvas/GameUI/ResultWinPanel: active", result);
            // Whether the third star shows decides two things: the expected saved star count (3,
            // else 1) and which pass-reward column adds to gold and gems.
            bool crown = result.Contains("Star3: active");
            int collected = Value(result, "1010/Text");
            Assert.True(collected > 0);
            // The win panel's button leads to the reward panel. Receiving there returns to the
            // level-select page.
            string back = game.Run("click Canvas/GameUI/ResultWinPanel/Panel/Button", "show Canvas/GameUI/RewardPanel",
                "click Canvas/GameUI/RewardPanel/Panel/ButtonReceive", "wait 6", "show SelectLevel");
            Assert.Contains("Canvas/GameUI/RewardPanel: active", back);
            Assert.Contains("page: SelectLevelUI", back);
            // After passing level 6, the current level moves on to 7.
            Assert.Contains("CurLevel = 7", back);
            Assert.Equal(crown ? "3" : "1", game.UserCell("PublicInfoList", "AllLevelData", 6));
            Assert.Equal(Value(result, "Panel/TextScore").ToString(), game.UserCell("PublicInfoList", "LevelTopScore", 6));
            string pass = crown ? "RewardThreeId" : "RewardOneId";
            // The expected gold is 3000 plus the run's gold plus the first-pass and pass rewards.
            // For example, a run with 150 gold and rewards of 800 and 200 expects 4150.
            Assert.Equal((3000 + Value(result, "Panel/TextGold") + Reward("FirstRewardId", 6, 1) + Reward(pass, 6, 1)).ToString(), game.UserCell("GameInfo", "Gold"));
            Assert.Equal((200 + Reward("FirstRewardId", 6, 2) + Reward(pass, 6, 2)).ToString(), game.UserCell("GameInfo", "Gem"));
            Assert.Equal(collected.ToString(), game.UserCell("ItemCount", "Count", 1010));
        }
    }

    [Fact]
    public void WinningALevelAgainKeepsTheBetterResultAndGivesNoFirstPassReward()
    {
        using (GameSession game = GameSession.Returning(2, 1))
        {
            // Level 2 is seeded as already won with three stars and a top score of 5000. So this
            // run can neither raise the saved result nor earn the first-pass reward.
            game.Seed("PublicInfoList", "AllLevelData", "3", 2);
            game.Seed("PublicInfoList", "LevelTopScore", "5000", 2);
            string result = game.Run(GameSession.Level(2, "wait 70", "show Canvas/GameUI/ResultWinPanel",
                "show Canvas/GameUI/ResultWinPanel/Panel/LayoutStar/Star3", "click Canvas/GameUI/ResultWinPanel/Panel/Button",
                "click Canvas/GameUI/RewardPanel/Panel/ButtonBack", "wait 6"));
            // The board ranks the saved best, above every NPC of the level, who move down a place.
            Assert.Contains("Item1/TextName = <color=#12FF00>我</color>", result);
            // The board shows the seeded 5000 as the player's best, not this run's score.
            Assert.Contains("Item1/TextScore = 5000", result);
            Assert.Contains("Item2/TextName = Mia", result);
            Assert.Contains("page: SelectLevelUI", result);
            Assert.Equal("3", game.UserCell("PublicInfoList", "AllLevelData", 2));
            Assert.Equal("5000", game.UserCell("PublicInfoList", "LevelTopScore", 2));
            // The pass reward still follows this run's stars, even though the saved stars stay at
            // 3.
            string pass = result.Contains("Star3: active") ? "RewardThreeId" : "RewardOneId";
            // Unlike the first win, there is no FirstRewardId term here.
            Assert.Equal((3000 + Value(result, "Panel/TextGold") + Reward(pass, 2, 1)).ToString(), game.UserCell("GameInfo", "Gold"));
            Assert.Equal((200 + Reward(pass, 2, 2)).ToString(), game.UserCell("GameInfo", "Gem"));
        }
    }

    [Fact]
    public void LosingALevelOffersAgainAndBack()
    {
        using (GameSession game = GameSession.Returning(8, 1))
        {
            string lost = game.Run(GameSession.Level(9, "wait 70", CloseDeath, "show Canvas/GameUI/ResultLosePanel",
                "show Canvas/GameUI/ResultLosePanel/BGPanel/ButtonQSX", "click Canvas/GameUI/ResultLosePanel/BGPanel/ButtonAgain", "wait 6"));
            Assert.Contains("失败关卡：9", lost);
            Assert.Contains("Canvas/GameUI/ResultLosePanel: active", lost);
            Assert.Contains("ButtonQSX: active", lost);
            // Again plays the level once more without taking its power a second time.
            Assert.Contains("开始关卡：9", lost.Substring(lost.IndexOf("失败关卡", StringComparison.Ordinal)));
            // Row index 8 is level 9's power cost, taken from a starting 10. If the cost is 2, the
            // saved power must be 8, which shows Again took nothing more.
            int power = 10 - int.Parse(GameSession.ConfigColumn("SelectLevel", "Power")[8]);
            Assert.Equal(power.ToString(), game.UserCell("GameInfo", "Power"));
            // The second run is lost too, and then Back is pressed.
            string back = game.Run(GameSession.MissionTips, "wait 70", CloseDeath, "click Canvas/GameUI/ResultLosePanel/BGPanel/ButtonBack", "wait 6");
            Assert.Contains("page: SelectLevelUI", back);
            // After two losses, level 9 stays saved at 0 stars.
            Assert.Equal("0", game.UserCell("PublicInfoList", "AllLevelData", 9));
        }
    }

    [Fact]
    public void EndlessResultSavesBestsGoldGloryAndExperienceOnce()
    {
        using (GameSession game = GameSession.Returning(10, 1))
        {
            // Starting experience is 100, so the level check below counts from a known total.
            game.Seed("GameInfo", "GameExp", "100");
            // The seeded distance is beyond what the run reaches, so the saved best distance must
            // stay unchanged.
            game.Seed("GameInfo", "HighestWuJinDistance", "99999");
            string result = game.Run("call Main.IntoWujin", "call GloryShop.ToGo", "call OpenProp.InToGame", "wait 180", CloseDeath,
                "show Canvas/GameUI/ResultEndlessPanel", "wait 4", "click Canvas/GameUI/ResultEndlessPanel/Panel/Button", "wait 6");
            Assert.Contains("Canvas/GameUI/ResultEndlessPanel: active", result);
            Assert.Contains("page: BuyPlayUI", result);
            // No best score is seeded, so this run's score becomes the saved best.
            Assert.Equal(Value(result, "TextScore").ToString(), game.UserCell("GameInfo", "HighestWuJinScore"));
            Assert.Equal("99999", game.UserCell("GameInfo", "HighestWuJinDistance"));
            Assert.Equal((3000 + Value(result, "ItemGold/Text")).ToString(), game.UserCell("GameInfo", "Gold"));
            Assert.Equal((100 + Value(result, "ItemTrophy/Text")).ToString(), game.UserCell("GameInfo", "Glory"));
            int exp = 100 + Value(result, "ItemExp/Text");
            Assert.Equal(exp.ToString(), game.UserCell("GameInfo", "GameExp"));
            List<string> levels = GameSession.ConfigColumn("AccountLevel", "Exp");
            // The account level is the number of Exp thresholds at or below the total. With
            // thresholds 0, 300 and 800 and an exp of 473, the level is 2.
            Assert.Equal(levels.Count(e => int.Parse(e) <= exp).ToString(), game.UserCell("GameInfo", "GameLevel"));
        }
    }

    /* An account skill raised on BuyPlayUI (gold, level 2: +2%) raises the next run's gold. */
    [Fact]
    public void AnAccountSkillRaisedRaisesTheRunsResult()
    {
        using (GameSession game = GameSession.Returning(10, 1))
        {
            // The gold skill is raised once on BuyPlayUI before the run starts.
            string result = game.Run("tap BuyPlayUI", "wait 2", "call BuyPlayAccountSkill.AccountSkillContext.ClickUpGradeBtn", "call OpenProp.InToGame",
                "wait 180", GameSession.Hud, CloseDeath, "show Canvas/GameUI/ResultEndlessPanel");
            Assert.Contains("ItemGold/TextPercent = 2%", result);
            Assert.Contains("ItemExp/TextPercent = 1%", result);
            // Gold is the HUD's count times 1.02, truncated by the int cast. For example, 99
            // becomes 100.98, which truncates to 100.
            Assert.Equal((int)(Value(result, "BGGold/Text") * 1.02f), Value(result, "ItemGold/Text"));
        }
    }

    [Fact]
    public void FindGemResultShowsWhatTheRunEarnedAndGoesBackToBuyPlayUI()
    {
        using (GameSession game = GameSession.Returning(10, 1))
        {
            // Seed 0 fixes the run, so the exact values below are the same each time.
            game.InitRandom(0);
            string result = game.Run("call Main.IntoFindGem", "call FindGem.Items[0].OnClickBtn", "call OpenProp.InToGame", "wait 180",
                GameSession.Hud, CloseDeath, "show Canvas/GameUI/ResultXunBaoPanel", "click Canvas/GameUI/ResultXunBaoPanel/Panel/Button", "wait 6");
            Assert.DoesNotContain("Endless_Exit", result);
            Assert.Contains("Canvas/GameUI/ResultXunBaoPanel: active", result);
            // Seed 0's run: the 99 gold the HUD counted and experience by distance ((3600 / 10 +
            // 10) * 1.01 = 373), each with the account skills' 1% at level 1, and glory by score
            // (300 / 100 + 10 = 13).
            Assert.Equal(99, Value(result, "ItemGold/Text"));
            Assert.Equal(373, Value(result, "ItemExp/Text"));
            Assert.Equal(13, Value(result, "ItemTrophy/Text"));
            Assert.Equal(1, Value(result, "ItemGold/TextPercent"));
            Assert.Equal(1, Value(result, "ItemExp/TextPercent"));
            Assert.Contains("page: BuyPlayUI", result);
        }
    }

    [Fact]
    public void MenuPausesResumesAndRestartsForPower()
    {
        using (GameSession game = GameSession.Returning(1, 1))
        {
            // The player is shown twice, three seconds apart, while the menu is open.
            string paused = game.Run(GameSession.Level(2, "wait 3", GameSession.Menu, "show Canvas/GameUI/MenuPanel", "show Player", "wait 3", "show Player"));
            Assert.Contains("Canvas/GameUI/MenuPanel: active", paused);
            float[][] at = GameSession.Positions(paused);
            // Equal first coordinates mean the role did not move while paused.
            Assert.Equal(at[0][0], at[1][0]);
            // After Resume, the role must be more than 5 units further on three seconds later.
            Assert.True(GameSession.Role(game.Run("click Canvas/GameUI/MenuPanel/BGPanel/ButtonResume", "wait 3", "show Player"))[0] > at[1][0] + 5f);
            string restarted = game.Run(GameSession.Menu, "click Canvas/GameUI/MenuPanel/BGPanel/ButtonRestart", "wait 6");
            Assert.Contains("开始关卡：2", restarted);
            // Against the starting 10, a value of 8 means the first start and the restart together
            // took 2.
            Assert.Equal("8", game.UserCell("GameInfo", "Power"));
        }
    }

    [Fact]
    public void RestartShortOfPowerTellsSoAndStaysPaused()
    {
        using (GameSession game = GameSession.Returning(1, 1))
        {
            // One power is enough to start level 2 but leaves nothing for the restart.
            game.Seed("GameInfo", "Power", "1");
            // The last power gain is stamped at the current time.
            game.Seed("GameInfo", "PowerLastAddTime", DateTime.Now.Ticks.ToString());
            string output = game.Run(GameSession.Level(2, "wait 3", GameSession.Menu, "click Canvas/GameUI/MenuPanel/BGPanel/ButtonRestart", "wait 0.5",
                "show Canvas/Win/Tip", "show Canvas/GameUI/MenuPanel"));
            Assert.Contains("Text = 体力不足", output);
            Assert.Contains("Canvas/GameUI/MenuPanel: active", output);
            // Splitting on the start line and skipping the first piece leaves one piece per start.
            // Exactly one piece means the restart never started the level.
            Assert.Single(output.Split("开始关卡：2").Skip(1));
            // The one start spent the seeded power, leaving 0.
            Assert.Equal("0", game.UserCell("GameInfo", "Power"));
        }
    }
}
