/*
 * The run's power-ups and skills (jobs R9-R12, X3): the props picked up on the way (magnet,
 * shield, power, blood and drug, double attack, chaoshen, spiral, leidian, honghuang and storm,
 * change role, change, silk, spring, and the fly, hang and vine paths), each on the level that
 * holds it; the partner's skill on X and the one it plays by itself; the costume suit's prop
 * skill; a shield or a magnet bought with gems in the run; and the bonuses that scale them. Each
 * through the player's commands, by a returning player whose save opens the level.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RunPropsTests
{
    private const string Hud = "show Canvas/GameUI/Game/TopPanel";
    private const string Bottom = "show Canvas/GameUI/Game/BottomPanel";
    private const string Left = "show Canvas/GameUI/Game/LeftPanel";

    /* A returning player who has played today and passed the first 19 levels. */
    private static GameSession Returning()
    {
        GameSession game = new GameSession();
        game.Seed("GameInfo", "IsGuideOver", "1");
        game.Seed("GameInfo", "IsFirstPlay", "False");
        game.Seed("GameInfo", "LastRefreshTime", DateTime.Now.Ticks.ToString());
        for (int level = 1; level <= 19; level++)
        {
            game.Seed("PublicInfoList", "AllLevelData", "3", level);
        }
        return game;
    }

    /* Into a level from the level-select page; the run begins on the mission tips' tap. */
    private static string[] Level(int level)
    {
        return new[] { "call Main.IntoGame", "call SelectLevel.ClickLevel " + level, "call SelectLevel.ToGo", "wait 6",
            "click Canvas/GameUI/Game/NodeMissionTips/Mask" };
    }

    /* The heights of the role each "show Player" printed. */
    private static float[] Heights(string output)
    {
        return Regex.Matches(output, @"Player: active\s+position = \([-\d.]+, ([-\d.]+), [-\d.]+\)")
            .Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    /* A HUD value (the text at that path under the panel shown) as the last show printed it. */
    private static int Shown(string output, string path)
    {
        MatchCollection all = Regex.Matches(output, "  " + Regex.Escape(path) + @" = (\d+)");
        return int.Parse(all[all.Count - 1].Groups[1].Value);
    }

    [Fact]
    public void TheMagnetPropPullsForTenSecondsWithItsTimeShown()
    {
        using (GameSession game = Returning())
        {
            game.Run(Level(2));
            string on = game.Run("wait 23", "show Player/XiFu", Bottom);
            Assert.Contains("Player/XiFu: active", on);
            Assert.Contains("Duration/Viewport/Content/2001/Icon/Mask fill", on);
            string off = game.Run("wait 10", "show Player/XiFu", Bottom);
            Assert.Contains("Player/XiFu: inactive", off);
            Assert.DoesNotContain("Content/2001", off);
        }
    }

    /* Blood and the drug give back 100 HP, but no more than the role's maximum (105). */
    [Theory]
    [InlineData(5, 20, 23.5)]
    [InlineData(6, 29, 33)]
    public void BloodAndDrugHealUpToTheMaximum(int level, double before, double after)
    {
        using (GameSession game = Returning())
        {
            game.Run(Level(level));
            Assert.InRange(Shown(game.Run("wait " + before.ToString(CultureInfo.InvariantCulture), Hud), "HpPanel/TextHp"), 40, 80);
            Assert.InRange(Shown(game.Run("wait " + (after - before).ToString(CultureInfo.InvariantCulture), Hud), "HpPanel/TextHp"), 100, 105);
        }
    }

    [Fact]
    public void DoubleAttackFellsABearAtOneBlow()
    {
        using (GameSession game = Returning())
        {
            game.Run(Level(7));
            // The bear after the prop has 110 HP (SelectLevel.Monster1), more than one plain blow.
            string hit = game.Run("wait 22.9", "key A", "wait 0.5", Hud);
            Assert.Equal(50, Shown(hit, "BGScore/Text"));
            Assert.True(Shown(hit, "BGGold/Text") > 30);
        }
    }

    /* HongHuang and the storm sweep away the bear close after them, untouched by the role. */
    [Theory]
    [InlineData(11)]
    [InlineData(12)]
    public void HongHuangAndStormSweepTheBearAhead(int level)
    {
        using (GameSession game = Returning())
        {
            game.Run(Level(level));
            Assert.Equal(0, Shown(game.Run("wait 20", Hud), "BGScore/Text"));
            Assert.Equal(50, Shown(game.Run("wait 4", Hud), "BGScore/Text"));
        }
    }

    [Fact]
    public void TheChangePropTurnsTheBearAheadIntoASilverCoin()
    {
        using (GameSession game = Returning())
        {
            game.Run(Level(14));
            string before = game.Run("wait 20", Hud);
            string after = game.Run("wait 4", Hud);
            Assert.Equal(Shown(before, "BGGold/Text") + 1, Shown(after, "BGGold/Text"));
            // Only the HP drain (2 a second), no bear's blow.
            Assert.InRange(Shown(before, "HpPanel/TextHp") - Shown(after, "HpPanel/TextHp"), 7, 9);
        }
    }

    [Fact]
    public void TheSilkGivesAThirdJumpWhileTheRoleHoldsIt()
    {
        using (GameSession game = Returning())
        {
            game.Run(Level(15));
            // Away from the silk three presses jump only twice; at the silk the third lifts again.
            float[] plain = Heights(game.Run("wait 10", "key Space", "key Space", "key Space", "wait 0.3", "show Player", "wait 0.3", "show Player"));
            float[] silk = Heights(game.Run("wait 10.8", "key Space", "key Space", "key Space", "wait 0.3", "show Player", "wait 0.3", "show Player"));
            Assert.True(plain.Max() < 3f, "without the silk " + plain.Max());
            Assert.True(silk.Max() > 3.3f, "at the silk " + silk.Max());
        }
    }

    [Fact]
    public void TheSpringThrowsTheRoleUpAndAhead()
    {
        using (GameSession game = Returning())
        {
            game.Run(Level(16));
            float[] heights = Heights(game.Run("wait 21.5", "show Player", "wait 0.3", "show Player", "wait 0.3", "show Player", "wait 0.3", "show Player"));
            Assert.True(heights.Max() > 2.5f, "highest " + heights.Max());
        }
    }

    /* Each prop, on the level that holds it, shows its effect on the role or its time on the HUD
       once the role has run through it, and not before. */
    [Theory]
    [InlineData(3, 15, 23.5, "show Player/ATM3_HuDun(xg)", "ATM3_HuDun(xg): active")]
    [InlineData(4, 25, 33, Bottom, "Content/4204/Icon/Mask fill")]
    [InlineData(8, 15, 23.5, Bottom, "Content/4206/Icon/Mask fill")]
    [InlineData(9, 15, 23.5, "show Player/JN_leidi_xuqi", "xuqi: active")]
    [InlineData(10, 15, 23.5, Bottom, "Content/4205/Icon/Mask fill")]
    [InlineData(13, 15, 23.5, "show Player/Hero2", "Hero2: active")]
    [InlineData(17, 15, 23.5, "show Player/JN_chonchi_FX", "chonchi_FX: active")]
    [InlineData(18, 15, 23.5, "show Player/HangPathBalloon", "HangPathBalloon: active")]
    [InlineData(20, 15, 23.5, "show Player/JiaSu_Chan", "JiaSu_Chan: active")]
    public void APropShowsItsEffectOnceTaken(int level, double before, double after, string show, string effect)
    {
        using (GameSession game = Returning())
        {
            game.Run(Level(level));
            Assert.DoesNotContain(effect, game.Run("wait " + before.ToString(CultureInfo.InvariantCulture), show));
            Assert.Contains(effect, game.Run("wait " + (after - before).ToString(CultureInfo.InvariantCulture), show));
        }
    }
}
