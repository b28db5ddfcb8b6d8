/*
 * The run's special spaces, death and in-run gift packs, each from the level-select
 * page as a returning player (the guide over, levels passed) plays it: the boss space entered by
 * its prop or B, its boss knocked down by perfectly killed monsters or its time running out; the
 * enlarge space's ice broken by attacks; the reward space opened by three seeds with a flying
 * board, or by C; the death panel's free, gem and paid revives; the gift bag's packs, shown while
 * the run waits. Key presses are timed to the frame, as the loop runs the same each time.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class RunSpacesTests
{
    private const string Hud = "Canvas/GameUI/Game/";
    private const string Gold = Hud + "TopPanel/BGGold";
    private const string BossHp = Hud + "BottomPanel/BossHp";
    private const string Distance = Hud + "TopPanel/BGTarget/Panel2";
    private const string SpaceTimer = Hud + "TopPanel/BGTarget/PanelBoss";
    private const string Hp = Hud + "TopPanel/HpPanel";
    private const string Death = "Canvas/GameUI/DeathPanel";
    private const string Reborn = Death + "/BGPanel/ButtonReborn";

    /* The number that a HUD text shows in the output of `show PATH` ("Text = 37", "Text = X15"). */
    private static int Number(string shown, string path, string text = "Text")
    {
        Match m = Regex.Match(shown, Regex.Escape(path) + @": \w+\r?\n(?:  .*\r?\n)*?  " + text + @" = X?(\d+)");
        Assert.True(m.Success, path + " shows no " + text);
        return int.Parse(m.Groups[1].Value);
    }

    /* A key pressed `times` times, once for each monster of the boss space's run (every 121
       frames: a wait, its settling and the press). */
    private static string Presses(GameSession game, string key, int times)
    {
        string output = game.Run("key " + key);
        for (int i = 1; i < times; i++)
        {
            output += game.Run("wait 3.8", "key " + key);
        }
        return output;
    }

    /* Level 4's boss space prop opens the boss space: the boss, its health bar and the
       space's timer come. Each monster attacked in the perfect zone flies into the boss; ten
       knock it down, it drops its coins and the space closes. */
    [Fact]
    public void BossSpacePropOpensTheBossAndPerfectKillsKnockItDown()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(4));
            Assert.Contains(SpaceTimer + ": inactive", game.Run("wait 39", "show " + SpaceTimer));
            string boss = game.Run("wait 5.16", "show " + BossHp, "show BossSpace/Background", "show " + SpaceTimer, "show " + Gold);
            Assert.Equal(15, Number(boss, BossHp));
            Assert.Contains("BossSpace/Background: active", boss);
            Assert.Contains(SpaceTimer + ": active", boss);
            Presses(game, "A", 10);
            string exit = game.Run("wait 5", "show " + BossHp, "show " + SpaceTimer, "show BossSpace/Background", "show " + Gold);
            Assert.Contains("BossHp: inactive", exit);
            Assert.Contains(SpaceTimer + ": inactive", exit);
            Assert.Contains("BossSpace/Background: inactive", exit);
            Assert.True(Number(exit, Gold) >= Number(boss, Gold) + 70);
        }
    }

    /* B opens the boss space at once. A role that jumps over every monster hurts no one;
       when the space's time is up it closes with the boss unhurt. */
    [Fact]
    public void BossSpaceByBClosesWhenItsTimeIsUp()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(2, "wait 3", "key B", "wait 1.7"));
            Presses(game, "Space", 20);
            string boss = game.Run("show " + BossHp, "show " + SpaceTimer);
            Assert.Equal(15, Number(boss, BossHp));
            Assert.Contains(SpaceTimer + ": active", boss);
            string exit = game.Run("wait 5", "show " + SpaceTimer, "show BossSpace/Background", "show " + BossHp);
            Assert.Contains(SpaceTimer + ": inactive", exit);
            Assert.Contains("BossSpace/Background: inactive", exit);
            Assert.Contains(BossHp + ": inactive", exit);
        }
    }

    /* Level 12's storm sweeps its bear away perfectly, and the pool brings that bear back as
       the boss space's first monster. Felled in the normal zone (two blows: the level's bears
       have 120 HP), it is a plain kill: it flies aside, scores nothing and leaves the boss
       unhurt. */
    [Fact]
    public void ABearTheStormSweptComesBackToTheBossSpaceAsAPlainMonster()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(12));
            string felled = game.Run("wait 35", "key A", "wait 0.2", "key A", "wait 1", "show " + BossHp, "show " + Hud + "TopPanel/BGScore");
            Assert.Equal(18, Number(felled, BossHp));
            Assert.Equal(50, Number(felled, Hud + "TopPanel/BGScore"));
        }
    }

    /* Level 7's enlarge prop opens the enlarge space: the role, grown, runs through ice
       blocks. Running into one only cracks it (a coin); attacks break it and its coins spill.
       When the space's time is up it closes and the run goes on. */
    [Fact]
    public void EnlargeSpaceIceBreaksUnderAttacksAndTheSpaceClosesInTime()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(7));
            string enter = game.Run("wait 34", "show " + SpaceTimer, "show EnlargeSpace/Background", "show " + Gold);
            Assert.Contains(SpaceTimer + ": active", enter);
            Assert.Contains("EnlargeSpace/Background: active", enter);
            int touched = Number(game.Run("wait 6", "show " + Gold), Gold) - Number(enter, Gold);
            for (int i = 0; i < 10; i++)
            {
                game.Run("key A", "wait 0.4");
            }
            int attacked = Number(game.Run("show " + Gold), Gold) - touched - Number(enter, Gold);
            Assert.True(touched > 0 && attacked >= 3 * touched, touched + " coins touching, " + attacked + " attacking");
            string exit = game.Run("wait 70", "show " + SpaceTimer, "show EnlargeSpace/Background", "show " + Distance);
            Assert.Contains(SpaceTimer + ": inactive", exit);
            Assert.Contains("EnlargeSpace/Background: inactive", exit);
            Assert.True(Number(game.Run("wait 2", "show " + Distance), Distance) > Number(exit, Distance));
        }
    }

    /* With a flying board (Fly II: three seeds), level 9's three reward seeds bring the
       reward space's trigger, which takes the role into the reward space. Holding jump flies it
       over the road, its magnet pulling the coins in. */
    [Fact]
    public void ThreeSeedsWithAFlyingBoardOpenTheRewardSpace()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Seed("GameInfo", "Partner", "40003");
            game.Seed("ItemCount", "Count", "1", 40003);
            game.Run(GameSession.Level(9));
            string enter = game.Run("wait 36", "show " + SpaceTimer, "show RewardSpace/Background", "show " + Gold);
            Assert.Contains(SpaceTimer + ": active", enter);
            Assert.Contains("RewardSpace/Background: active", enter);
            string flying = game.Run("hold Space", "wait 3", "show " + Gold, "release Space");
            Assert.True(Number(flying, Gold) > Number(enter, Gold));
        }
    }

    /* C opens the reward space at once; when its time is up it closes and the run goes on.
       Without a flying board, the level's seeds bring nothing. */
    [Fact]
    public void COpensTheRewardSpaceUntilItsTimeIsUpAndSeedsAloneOpenNothing()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(9));
            string enter = game.Run("wait 3", "key C", "wait 2", "show " + SpaceTimer, "show RewardSpace/Background");
            Assert.Contains(SpaceTimer + ": active", enter);
            Assert.Contains("RewardSpace/Background: active", enter);
            string exit = game.Run("wait 80", "show " + SpaceTimer, "show RewardSpace/Background");
            Assert.Contains(SpaceTimer + ": inactive", exit);
            Assert.Contains("RewardSpace/Background: inactive", exit);
            Assert.Contains("RewardSpace/Background: inactive", game.Run("wait 36", "show RewardSpace/Background"));
        }
    }

    /* On level 19 the role dies; the death panel offers the first revive free: the role
       comes back with full health, the free revive is counted, and so are the day's revive task
       and the revive achievement. Dying again, the revive costs 40 gems. B does nothing while the
       role is dead. */
    [Fact]
    public void DeathOffersAFreeReviveThenOneForGems()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(19));
            string dead = game.Run("wait 33", "show " + Death, "key B", "show BossSpace/Background");
            Assert.Contains(Death + ": active", dead);
            Assert.Contains("ButtonReborn/Text = Free revive", dead);
            Assert.Contains("BossSpace/Background: inactive", dead);
            string reborn = game.Run("click " + Reborn, "show " + Death, "show " + Hp);
            Assert.Contains(Death + ": inactive", reborn);
            Assert.True(Number(reborn, Hp, "TextHp") >= 100);
            Assert.Equal("1", game.UserCell("GameInfo", "FreeRebornCount"));
            Assert.Equal("False", game.UserCell("GameInfo", "IsFirstFreeReborn"));
            Assert.Equal("1", game.UserCell("PublicInfoList", "EveryDayTaskTypeCurNum", 10));
            Assert.Equal("1", game.UserCell("PublicInfoList", "AchievementTypeCurNum", 19));

            dead = game.Run("wait 40", "show " + Death);
            Assert.Contains(Death + ": active", dead);
            Assert.Contains("ButtonReborn/Text = Revive for", dead);
            Assert.Contains(Death + ": inactive", game.Run("click " + Reborn, "show " + Death));
            Assert.Equal("160", game.UserCell("GameInfo", "Gem"));
        }
    }

    /* Short of gems, the revive offers the gem pack and the role stays dead; unpaid, the pack
       grants nothing. Closing the death panel ends the run with the lose result. */
    [Fact]
    public void ShortOfGemsTheReviveOffersTheGemPackAndClosingEndsTheRun()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Seed("GameInfo", "FreeRebornCount", "1");
            game.Seed("GameInfo", "IsFirstFreeReborn", "False");
            game.Seed("GameInfo", "Gem", "10");
            game.Run(GameSession.Level(19));
            string offer = game.Run("wait 33", "click " + Reborn, "show " + Death, "show Canvas/PopWin/GiftPack14");
            Assert.Contains(Death + ": active", offer);
            Assert.Contains("Canvas/PopWin/GiftPack14: active", offer);
            Assert.Contains("pay result: Fail", game.Run("call Canvas/PopWin/GiftPack14.ClickGetBtn", "wait 2", "call Canvas/PopWin/GiftPack14.ClickClose"));
            Assert.Equal("10", game.UserCell("GameInfo", "Gem"));
            string end = game.Run("click " + Death + "/BGPanel/ButtonClose", "wait 2", "show " + Death, "show Canvas/GameUI/ResultLosePanel");
            Assert.Contains(Death + ": inactive", end);
            Assert.Contains("Canvas/GameUI/ResultLosePanel: active", end);
        }
    }

    /* Where the operator's pay settings (sent by the phone) make the revive a purchase, it
       goes through the billing SDK: unpaid, the role stays dead; paid (only a test answers so),
       it comes back with full health. */
    [Fact]
    public void APaidReviveRevivesOnlyWhenPaid()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Seed("GameInfo", "FreeRebornCount", "1");
            game.Seed("GameInfo", "IsFirstFreeReborn", "False");
            game.Boot();
            string settings = File.ReadAllText(Path.Combine(GameSession.AssetsPath(), "Resources", "PayControl.txt"));
            game.SendMessage("PayManage", "PayControlCallBack", settings.Replace("\"chargeType\": 2", "\"chargeType\": 1"));
            game.Run(GameSession.Level(19));
            string unpaid = game.Run("wait 33", "click " + Reborn, "wait 2", "show " + Death);
            Assert.Contains("pay result: Fail", unpaid);
            Assert.Contains(Death + ": active", unpaid);
            game.Run("click " + Reborn);
            string paid = game.SendMessage("PayManage", "CallBack", "2000") + game.Run("show " + Death, "show " + Hp);
            Assert.Contains(Death + ": inactive", paid);
            Assert.True(Number(paid, Hp, "TextHp") >= 100);
            Assert.Equal("200", game.UserCell("GameInfo", "Gem"));
        }
    }

    /* Level 3's gift bag offers the free LeiShen pack: the run waits while it shows; taking
       it shows and grants its magnet and shield, saves that the level's free pack was taken, and
       the run goes on. */
    [Fact]
    public void TheGiftBagOffersAFreePackWhileTheRunWaits()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(3));
            string shown = game.Run("wait 34", "show Canvas/PopWin/GiftPack9", "show " + Distance);
            Assert.Contains("Canvas/PopWin/GiftPack9: active", shown);
            Assert.Contains("getBtnText = Get it free", shown);
            Assert.Equal(Number(shown, Distance), Number(game.Run("wait 2", "show " + Distance), Distance));
            string taken = game.Run("call Canvas/PopWin/GiftPack9.ClickGetBtn", "wait 1", "show Canvas/PopWin/Awards", "wait 5", "show Canvas/PopWin/GiftPack9", "show " + Distance);
            Assert.Contains("Desc = Magnetx1", taken);
            Assert.Contains("Canvas/PopWin/GiftPack9: inactive", taken);
            Assert.True(Number(game.Run("wait 2", "show " + Distance), Distance) > Number(taken, Distance));
            Assert.Equal("1", game.UserCell("ItemCount", "Count", 2001));
            Assert.Equal("1", game.UserCell("ItemCount", "Count", 2000));
            Assert.Equal("True", game.UserCell("PublicInfoList", "LeiShenFreeGetted", 3));
        }
    }

    /* A level's free pack once taken is not offered again. */
    [Fact]
    public void AFreePackTakenIsNotOfferedAgain()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Seed("PublicInfoList", "LeiShenFreeGetted", "True", 3);
            game.Run(GameSession.Level(3));
            Assert.Contains("Canvas/PopWin/GiftPack9: inactive", game.Run("wait 36", "show Canvas/PopWin/GiftPack9"));
        }
    }

    /* Level 5's gift bag offers the LeiShen pack for money: unpaid, nothing is granted and
       the offer stays; paid (only a test answers so), its magnets and shields are granted and the
       purchase is counted, and the run goes on. */
    [Fact]
    public void TheGiftBagsPaidPackGrantsOnlyWhenPaid()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(5));
            string unpaid = game.Run("wait 34", "call Canvas/PopWin/GiftPack9.ClickGetBtn", "wait 2", "show Canvas/PopWin/GiftPack9");
            Assert.Contains("pay result: Fail", unpaid);
            Assert.Contains("Canvas/PopWin/GiftPack9: active", unpaid);
            Assert.Equal("0", game.UserCell("ItemCount", "Count", 2001));
            game.Run("call Canvas/PopWin/GiftPack9.ClickGetBtn");
            string paid = game.SendMessage("PayManage", "CallBack", "2000") + game.Run("wait 6", "show Canvas/PopWin/GiftPack9", "show " + Distance);
            Assert.Contains("Canvas/PopWin/GiftPack9: inactive", paid);
            Assert.Equal("3", game.UserCell("ItemCount", "Count", 2001));
            Assert.Equal("3", game.UserCell("ItemCount", "Count", 2000));
            Assert.Equal("1", game.UserCell("PublicInfoList", "GiftBuyTimes", 6));
            Assert.True(Number(game.Run("wait 2", "show " + Distance), Distance) > Number(paid, Distance));
        }
    }

    /* Halfway through the boss space's time on level 4 the HongHuang pack is offered: the
       space's timer waits while it shows and goes on once it is closed. */
    [Fact]
    public void TheBossSpacesHalfTimePackHoldsItsTimer()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(4, "wait 3", "key B", "wait 1.7"));
            Presses(game, "Space", 10);
            string shown = game.Run("wait 4", "show Canvas/PopWin/GiftPack9", "show " + SpaceTimer);
            Assert.Contains("Canvas/PopWin/GiftPack9: active", shown);
            Assert.Contains("title = HongHuang Pack", shown);
            int left = Number(shown, SpaceTimer, "Text1");
            Assert.Equal(left, Number(game.Run("wait 2", "show " + SpaceTimer), SpaceTimer, "Text1"));
            game.Run("call Canvas/PopWin/GiftPack9.ClickClose");
            Assert.True(Number(game.Run("wait 2", "show " + SpaceTimer), SpaceTimer, "Text1") < left);
            Assert.Equal("True", game.UserCell("PublicInfoList", "HongHuangShowed", 4));
        }
    }
}
