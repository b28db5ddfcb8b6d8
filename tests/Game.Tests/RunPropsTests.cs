/*
 * The run's power-ups and skills: the props picked up on the way (magnet,
 * shield, power, blood and drug, double attack, chaoshen, spiral, leidian, honghuang and storm,
 * change role, change, silk, spring, and the fly, hang and vine paths), each on the level that
 * holds it; the partner's skill on X and the one it plays by itself; the costume suit's prop
 * skill; a shield or a magnet bought with gems in the run; and the bonuses that scale them. Each
 * through the player's commands, by a returning player whose save opens the level.
 */
using System.Globalization;
using System.Linq;
using Xunit;
using static GameSession;

public class RunPropsTests
{
    private const string Bottom = "show Canvas/GameUI/Game/BottomPanel";
    private const string Left = "show Canvas/GameUI/Game/LeftPanel";
    private const string Skill = "show Canvas/GameUI/Game/BottomPanel/RoleSkill/Image";
    private const string PropSkill = "Canvas/GameUI/Game/BottomPanel/icontlcp";

    /* Into level 2 wearing these costumes (of Hat, Coat and Shoes 1, all owned), once the dress
       page has worked the suit out. */
    private static void Wearing(GameSession game, string worn)
    {
        game.Seed("PublicInfoList", "RoleDress", worn, 1);
        foreach (int dress in new[] { 1, 5, 9 })
        {
            game.Seed("DressList", "Level", "1", dress);
        }
        game.Run("tap DressUI", "wait 3", "call UI.ReturnLastPage", "wait 2");
        game.Run(GameSession.Level(2));
    }

    /* The magnet prop pulls for ten seconds with its time shown; the worn costume's "Prop time"
       (RoleDress 13: 5% and 1% a level, at level 31 35%) lengthens them. */
    [Theory]
    [InlineData(0, "10", "inactive")]
    [InlineData(31, "10.5", "active")]
    public void TheMagnetPropPullsForTenSecondsOrForItsPropTime(int costumeLevel, string later, string state)
    {
        using (GameSession game = GameSession.Returning(19))
        {
            if (costumeLevel > 0)
            {
                game.Seed("PublicInfoList", "RoleDress", "0|0|0|13", 1);
                game.Seed("DressList", "Level", costumeLevel.ToString(), 13);
            }
            game.Run(GameSession.Level(2));
            string on = game.Run("wait 23", "show Player/XiFu", Bottom);
            Assert.Contains("Player/XiFu: active", on);
            Assert.Contains("Duration/Viewport/Content/2001/Icon/Mask fill", on);
            string after = game.Run("wait " + later, "show Player/XiFu", Bottom);
            Assert.Contains("Player/XiFu: " + state, after);
            Assert.Equal(state == "active", after.Contains("Content/2001"));
        }
    }

    /* Blood and the drug give back 100 HP, but no more than the role's maximum (105). */
    [Theory]
    [InlineData(5, 20, 23.5)]
    [InlineData(6, 29, 33)]
    public void BloodAndDrugHealUpToTheMaximum(int level, double before, double after)
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(level));
            Assert.InRange(Shown(game.Run("wait " + before.ToString(CultureInfo.InvariantCulture), Hud), "HpPanel/TextHp"), 40, 80);
            Assert.InRange(Shown(game.Run("wait " + (after - before).ToString(CultureInfo.InvariantCulture), Hud), "HpPanel/TextHp"), 100, 105);
        }
    }

    [Fact]
    public void DoubleAttackFellsABearAtOneBlow()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(7));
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
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(level));
            Assert.Equal(0, Shown(game.Run("wait 20", Hud), "BGScore/Text"));
            Assert.Equal(50, Shown(game.Run("wait 4", Hud), "BGScore/Text"));
        }
    }

    [Fact]
    public void TheChangePropTurnsTheBearAheadIntoASilverCoin()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(14));
            string before = game.Run("wait 21", Hud);
            string after = game.Run("wait 3", Hud);
            Assert.Equal(Shown(before, "BGGold/Text") + 1, Shown(after, "BGGold/Text"));
            // Only the HP drain (2 a second), no bear's blow.
            Assert.InRange(Shown(before, "HpPanel/TextHp") - Shown(after, "HpPanel/TextHp"), 5, 7);
        }
    }

    [Fact]
    public void TheSilkGivesAThirdJumpWhileTheRoleHoldsIt()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(15));
            // Away from the silk three presses jump only twice; at the silk the third lifts again.
            float plain = Positions(game.Run("wait 10", "key Space", "key Space", "key Space", "wait 0.3", "show Player", "wait 0.3", "show Player")).Max(p => p[1]);
            float silk = Positions(game.Run("wait 10.8", "key Space", "key Space", "key Space", "wait 0.3", "show Player", "wait 0.3", "show Player")).Max(p => p[1]);
            Assert.True(plain < 3f, "without the silk " + plain);
            Assert.True(silk > 3.3f, "at the silk " + silk);
        }
    }

    [Fact]
    public void TheSpringThrowsTheRoleUpAndAhead()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(16));
            float highest = Positions(game.Run("wait 21.5", "show Player", "wait 0.3", "show Player", "wait 0.3", "show Player", "wait 0.3", "show Player")).Max(p => p[1]);
            Assert.True(highest > 2.5f, "highest " + highest);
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
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(level));
            Assert.DoesNotContain(effect, game.Run("wait " + before.ToString(CultureInfo.InvariantCulture), show));
            Assert.Contains(effect, game.Run("wait " + (after - before).ToString(CultureInfo.InvariantCulture), show));
        }
    }

    /* Level 13's change-role prop turns the first hero into hero 2, whose attack effects take
       the place of the first hero's under the role: those go back to their pool. */
    [Fact]
    public void TheChangedHeroTakesItsOwnAttackEffects()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(13));
            Assert.Contains("Player/Hero1_Attack1: inactive", game.Run("wait 15", "show Player/Hero1_Attack1"));
            string changed = game.Run("wait 8.5", "show Player/Hero2", "show Player/Hero2_Attack1", "show Player/Hero1_Attack1");
            Assert.Contains("Player/Hero2: active", changed);
            Assert.Contains("Player/Hero2_Attack1: inactive", changed);
            Assert.Contains("no context or object Player/Hero1_Attack1", changed);
        }
    }

    [Fact]
    public void XPlaysThePartnerSkillThenItCoolsDown()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            // The first hero's partner at level 1.
            game.Seed("ItemCount", "Count", "1", 21001);
            game.Run(GameSession.Level(2));
            string ready = game.Run("wait 3", Skill, Hud);
            Assert.Contains("RoleSkill/Image: inactive", ready);
            // The partner's blow stops the run a while and rains coins; then the skill cools down.
            string blow = game.Run("key X", "show Player", "wait 2", "show Player", "wait 2", "show Player", Skill, Hud);
            float[][] at = Positions(blow);
            Assert.Equal(at[0][0], at[1][0]);
            Assert.True(at[2][0] > at[1][0]);
            Assert.True(Shown(blow, "BGGold/Text") > Shown(ready, "BGGold/Text") + 20);
            // At hero level 1 no level bonus adds to the skill's score.
            Assert.Equal(0, Shown(blow, "BGScore/Text"));
            Assert.Contains("RoleSkill/Image: active", blow);
            // X again while it cools: the run goes on, nothing is thrown.
            string again = game.Run("key X", "show Player", "wait 1", "show Player", Skill);
            Assert.True(Positions(again)[1][0] > Positions(again)[0][0]);
            Assert.Contains("RoleSkill/Image: active", again);
        }
    }

    [Fact]
    public void WithoutAPartnerThereIsNoSkill()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(2));
            string x = game.Run("wait 3", "show Canvas/GameUI/Game/BottomPanel/ButtonSkill", "key X", "show Player", "wait 1", "show Player");
            Assert.Contains("ButtonSkill: inactive", x);
            Assert.True(Positions(x)[1][0] > Positions(x)[0][0]);
        }
    }

    /* The partner plays its own skill too: the first hero's throws its spear at the bear ahead,
       which falls before it reaches the role. */
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ThePartnerThrowsItsSpearAtTheBearAhead(bool partner)
    {
        using (GameSession game = GameSession.Returning(19))
        {
            if (partner)
            {
                game.Seed("ItemCount", "Count", "1", 21001);
            }
            game.Run(GameSession.Level(2));
            int hp = Shown(game.Run("wait 30", Hud), "HpPanel/TextHp");
            int lost = hp - Shown(game.Run("wait 5", Hud), "HpPanel/TextHp");
            // The HP drain alone, or with the bear's blow (10).
            Assert.True(partner ? lost < 8 : lost > 12, "HP lost " + lost);
        }
    }

    /* Three pieces of one suit worn (Hat, Coat and Shoes 1, RoleDress.Type 24) give the prop
       skill button; two do not. The dress page works the suit out. */
    [Theory]
    [InlineData("1|5|9|0", true)]
    [InlineData("1|5|0|0", false)]
    public void AFullSuitGivesItsPropSkillButton(string worn, bool suit)
    {
        using (GameSession game = GameSession.Returning(19))
        {
            Wearing(game, worn);
            string button = game.Run("wait 3", "show " + PropSkill);
            Assert.Contains(suit ? "icontlcp: active" : "no context or object", button);
        }
    }

    [Fact]
    public void ThePropSkillHoldsHpForItsTimeThenCoolsDown()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            Wearing(game, "1|5|9|0");
            // The suit's Full Power: no HP drain for 10 seconds, shown on the HUD.
            string used = game.Run("wait 3", "click " + PropSkill, "wait 1", Bottom, Hud);
            Assert.Contains("Content/4204/Icon/Mask fill", used);
            Assert.Equal(Shown(used, "HpPanel/TextHp"), Shown(game.Run("wait 3", Hud), "HpPanel/TextHp"));
            // A second tap before it is ready again does nothing; it cools down after its time.
            string again = game.Run("click " + PropSkill, "wait 5.5", "show " + PropSkill + "/Image/Image");
            Assert.Contains("Image/Image: active", again);
            Assert.Contains("Image/Image: inactive", game.Run("wait 1.5", "show " + PropSkill + "/Image/Image"));
        }
    }

    [Fact]
    public void AShieldAndAMagnetBoughtWithGemsInTheRun()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(2));
            string shield = game.Run("wait 3", "click Canvas/GameUI/Game/LeftPanel/ButtonShield", "show Player/ATM3_HuDun(xg)", Left);
            Assert.Contains("ATM3_HuDun(xg): active", shield);
            Assert.Equal("190", game.UserCell("GameInfo", "Gem"));
            Assert.Contains("Player/XiFu: active", game.Run("click Canvas/GameUI/Game/LeftPanel/ButtonMagnet", "show Player/XiFu"));
            Assert.Equal("180", game.UserCell("GameInfo", "Gem"));
            // A shield bought while one is up waits in stock for the next one, and is saved.
            Assert.Equal(1, Shown(game.Run("click Canvas/GameUI/Game/LeftPanel/ButtonShield", Left), "ButtonShield/TextNum"));
            Assert.Equal("170", game.UserCell("GameInfo", "Gem"));
            Assert.Equal("1", game.UserCell("ItemCount", "Count", 2000));
        }
    }

    [Fact]
    public void AMagnetInStockCostsNoGems()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Seed("ItemCount", "Count", "2", 2001);
            game.Run(GameSession.Level(2));
            Assert.Equal(2, Shown(game.Run("wait 3", Left), "ButtonMagnet/TextNum"));
            string used = game.Run("click Canvas/GameUI/Game/LeftPanel/ButtonMagnet", "show Player/XiFu", Left);
            Assert.Contains("Player/XiFu: active", used);
            Assert.Equal(1, Shown(used, "ButtonMagnet/TextNum"));
            Assert.Equal("200", game.UserCell("GameInfo", "Gem"));
            Assert.Equal("1", game.UserCell("ItemCount", "Count", 2001));
        }
    }

    [Fact]
    public void ShortOfGemsTheRunPausesOnAnOffer()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Seed("GameInfo", "Gem", "5");
            game.Run(GameSession.Level(2));
            string offer = game.Run("wait 3", "click Canvas/GameUI/Game/LeftPanel/ButtonShield", "show Player", "wait 1", "show Player",
                "show Player/ATM3_HuDun(xg)", "show Canvas/PopWin/GiftPack14");
            Assert.Equal(Positions(offer)[0][0], Positions(offer)[1][0]);
            Assert.Contains("ATM3_HuDun(xg): inactive", offer);
            Assert.Contains("Canvas/PopWin/GiftPack14: active", offer);
            Assert.Contains("title = " + GameSession.ConfigColumn("GiftPack", "Title")[13], offer);
            Assert.Equal("5", game.UserCell("GameInfo", "Gem"));
            // Closing the offer lets the run go on.
            string on = game.Run("call Canvas/PopWin/GiftPack14.ClickClose", "show Player", "wait 1", "show Player");
            Assert.True(Positions(on)[1][0] > Positions(on)[0][0]);
        }
    }

    /* The hero's own bonus at level 10 (RoleData.Gift4: RoleSkill_score_add 10) adds to what the
       partner's skill scores (nothing at level 1: XPlaysThePartnerSkillThenItCoolsDown). */
    [Fact]
    public void TheHerosLevelBonusAddsToThePartnerSkill()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Seed("PublicInfoList", "RoleLevel", "10", 1);
            game.Seed("ItemCount", "Count", "1", 21001);
            game.Run(GameSession.Level(2));
            Assert.Equal(10, Shown(game.Run("wait 3", "key X", "wait 4", Hud), "BGScore/Text"));
        }
    }

    /* Hero 2's own bonus at level 10 (RoleData.Gift4: Addition_hp 10) adds to its own HP (160). */
    [Fact]
    public void HeroTwosLevelBonusRaisesTheRunsHp()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            game.Seed("GameInfo", "CurRoleId", "2");
            game.Seed("PublicInfoList", "RoleLevel", "10", 2);
            Assert.InRange(Shown(game.Run(GameSession.Level(2, Hud)), "HpPanel/TextHp"), 168, 170);
        }
    }
}
