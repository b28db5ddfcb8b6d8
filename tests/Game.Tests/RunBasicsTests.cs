/*
 * The run itself: a run starts from a level, endless or find gem and
 * the role runs; the level streams in; jump, double jump, the rope and the sling, and glide;
 * attack, combos and drops; treading on a monster; damage from obstacles, pits and over time, and
 * the shield; coins, score, collectables and the magnet; the HUD; the tutorial on level 1; the
 * pause when the app loses focus. Each through the player's commands, as a new or a returning
 * player plays them.
 */
using Xunit;
using static GameSession;

public class RunBasicsTests
{
    private static readonly string[] Endless = { "call Main.IntoWujin", "call GloryShop.ToGo", "call OpenProp.InToGame", "wait 6" };

    [Fact]
    public void AFindGemRunStartsAndTheRoleRuns()
    {
        using (GameSession game = new GameSession())
        {
            Assert.Contains("Loading scene RunScene", game.Run("call Main.IntoFindGem", "call FindGem.Items[0].OnClickBtn", "call OpenProp.InToGame", "wait 6"));
            float start = Role(game.Run("show Player"))[0];
            string hud = game.Run("wait 2", "show Player", Hud);
            Assert.InRange(Role(hud)[0] - start, 10f, 14f);
            Assert.InRange(Shown(hud, "HpPanel/TextHp"), 100, 104);
        }
    }

    [Fact]
    public void ALevelWaitsForTheMissionTipsAndIgnoresKeysTillThen()
    {
        using (GameSession game = new GameSession())
        {
            string tips = game.Run("call Main.IntoGame", "call SelectLevel.ClickLevel 1", "call SelectLevel.ToGo", "wait 6",
                "show Canvas/GameUI/Game/NodeMissionTips", "key Space", "key A", "wait 2", "show Player");
            Assert.Contains("Panel/Text2 = 2." + GameSession.ConfigColumn("TaskInfo", "Dec")[0] + "3", tips);
            Assert.Equal(new[] { 0f, 0f }, Role(tips));
            Assert.True(Role(game.Run(GameSession.MissionTips, "wait 1", "show Player"))[0] > 5f);
        }
    }

    [Fact]
    public void TheLevelStreamsInSectionBySectionToItsEnd()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            game.Run(GameSession.Level(1));
            // Sections 1, 8, 2 and 9 of LevelRoadData: two coin lines, then coins and score, then
            // the last coin line and the win; the spikes' coins hang out of reach, the bears are
            // left alone.
            string end = game.Run("wait 40", Hud);
            Assert.Contains("完成关卡：1", end);
            Assert.Equal(20, Shown(end, "BGGold/Text"));
            Assert.Equal(50, Shown(end, "BGScore/Text"));
        }
    }

    [Fact]
    public void SpaceJumpsTwiceButNotThreeTimesAndTheButtonJumps()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            game.Run(GameSession.Level(1));
            float single = Role(game.Run("wait 1", "key Space", "wait 0.3", "show Player"))[1];
            Assert.InRange(single, 1.5f, 2.4f);
            Assert.Equal(0f, Role(game.Run("wait 1", "show Player"))[1]);
            float twice = Role(game.Run("key Space", "wait 0.2", "key Space", "wait 0.3", "show Player"))[1];
            Assert.True(twice > 3.5f, "double jump at " + twice);
            // A third press in the air does not lift the role again: it falls as after two.
            Assert.True(Role(game.Run("key Space", "wait 0.3", "show Player"))[1] < twice);
            Assert.Equal(0f, Role(game.Run("wait 1", "show Player"))[1]);
            Assert.True(Role(game.Run("click Canvas/GameUI/Game/BottomPanel/ButtonJump", "wait 0.2", "show Player"))[1] > 1f);
        }
    }

    /* Level 13 lays a rope over the road and then a sling (SectionData 38). A jump reaches the
       rope and the role hangs, held at its height, till a jump takes it off; the role that runs
       into the sling is taken up and held till a jump flings it ahead onto the road. */
    [Fact]
    public void TheRopeHoldsTheJumpingRoleAndTheSlingFlingsIt()
    {
        using (GameSession game = GameSession.Returning(19))
        {
            game.Run(GameSession.Level(13));
            float caught = Role(game.Run("wait 31.6", "key Space", "wait 0.4", "show Player"))[1];
            Assert.InRange(Role(game.Run("wait 0.2", "show Player"))[1], 2f, caught + 0.1f);
            Assert.True(Role(game.Run("key Space", "wait 0.6", "show Player"))[1] > 5f);
            Assert.InRange(Role(game.Run("wait 2", "show Player"))[1], 0f, 0.1f);
            float[] sling = Role(game.Run("wait 4", "show Player"));
            Assert.Equal(1f, sling[1]);
            Assert.Equal(sling, Role(game.Run("wait 2", "show Player")));
            float[] landed = Role(game.Run("key Space", "wait 2.5", "show Player"));
            Assert.Equal(0f, landed[1]);
            Assert.True(landed[0] > sling[0] + 10f);
        }
    }

    /* Holding jump on a worn board (40001, the first skateboard: GameInfo.Partner holds the board,
       SkateModel.GetCurSkate) glides while MP lasts; without a board it does not glide. */
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HoldingJumpGlidesOnABoardWhileMpLasts(bool board)
    {
        using (GameSession game = board ? GameSession.Returning(0) : new GameSession())
        {
            if (board)
            {
                game.Seed("ItemCount", "Count", "1", 40001);
                game.Seed("GameInfo", "Partner", "40001");
            }
            game.Run(Endless);
            string held = game.Run("hold Space", "wait 0.2", "release Space", "wait 0.2", "hold Space", "wait 1.5", "show Player", Hud);
            if (board)
            {
                Assert.True(Role(held)[1] > 3f);
                Assert.Matches(@"MpPanel/ImageMp fill = 0\.[0-6]", held);
                // With MP spent the glide ends and the role comes down, though jump is still held.
                Assert.Equal(0f, Role(game.Run("wait 4", "show Player"))[1]);
            }
            else
            {
                Assert.Equal(0f, Role(held)[1]);
                Assert.DoesNotContain("ImageMp fill", held);
            }
        }
    }

    [Fact]
    public void AttackKillsTheBearsInReachWithCombosAndDrops()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            game.Run(GameSession.Level(1));
            // The three black bears of the second section, each struck as it comes in reach; the
            // second and third in the close (perfect) zone, a combo of two.
            string kills = game.Run("wait 13.3", "key A", "wait 0.8", "key A", "wait 0.8", "key A",
                "show Canvas/GameUI/Game/NodeAttackEffect", Hud);
            Assert.Contains("TextNum = 2", kills);
            Assert.Contains("BGTarget/Panel1/Text = 3/3", kills);
            // Five coins picked up, eleven dropped by each bear.
            Assert.Equal(5 + 3 * 11, Shown(kills, "BGGold/Text"));
        }
    }

    [Fact]
    public void AnAttackOutOfReachMissesAndTheBearHurts()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            game.Run(GameSession.Level(1));
            // The second bear, three steps ahead (the first went by while the spikes' hurt still
            // guarded the role).
            float hp = Shown(game.Run("wait 13.9", Hud), "HpPanel/TextHp");
            string missed = game.Run("key A", "wait 0.8", Hud);
            Assert.Contains("BGTarget/Panel1/Text = 0/3", missed);
            Assert.True(Shown(missed, "HpPanel/TextHp") < hp - 5);
        }
    }

    [Fact]
    public void JumpingOntoAMonsterTreadsOnIt()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            game.Run(GameSession.Level(2));
            // Level 2 ends with monsters to tread on; the jump comes down on the first one and
            // bounces the role on.
            string tread = game.Run("wait 40.2", "key Space", "wait 1.6", Hud);
            Assert.Contains("BGTarget/Panel1/Text = 1/3", tread);
            Assert.Equal(150, Shown(tread, "BGScore/Text"));
        }
    }

    [Fact]
    public void RunningIntoAMonsterHurtsInsteadOfTreading()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            game.Run(GameSession.Level(2));
            float hp = Shown(game.Run("wait 40", Hud), "HpPanel/TextHp");
            string hit = game.Run("wait 1.5", Hud);
            Assert.Contains("BGTarget/Panel1/Text = 0/3", hit);
            Assert.True(Shown(hit, "HpPanel/TextHp") < hp - 5);
        }
    }

    [Fact]
    public void HpDrainsOverTimeAndAPitHurts()
    {
        using (GameSession game = GameSession.Returning(4))
        {
            game.Run(GameSession.Level(5));
            int start = Shown(game.Run(Hud), "HpPanel/TextHp");
            // About one HP a second as the role runs.
            int drained = Shown(game.Run("wait 5", Hud), "HpPanel/TextHp");
            Assert.InRange(start - drained, 4, 6);
            // The pit of the second section: the role falls, loses HP and is set back on the road.
            string fell = game.Run("wait 7.5", Hud, "wait 2", "show Player", Hud);
            Assert.True(Shown(fell, "HpPanel/TextHp") < drained - 15);
            Assert.Equal(0f, Role(fell)[1]);
            Assert.True(Role(fell)[0] > 88f);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheSpikesHurtUnlessAShieldTakesTheHit(bool shield)
    {
        // 2000: a shield in stock, raised as the run starts (RoleController.FisrtStartRun).
        using (GameSession game = GameSession.Returning(1))
        {
            if (shield)
            {
                game.Seed("ItemCount", "Count", "1", 2000);
            }
            game.Run(GameSession.Level(1));
            if (shield)
            {
                Assert.Contains("ButtonShield/TextNum = 0", game.Run("show Canvas/GameUI/Game/LeftPanel"));
                Assert.Equal("0", game.UserCell("ItemCount", "Count", 2000));
            }
            int before = Shown(game.Run("wait 9", Hud), "HpPanel/TextHp");
            // Over the spikes of the second section: they take 15 HP, or break on the shield,
            // which is gone then; HP drains meanwhile.
            int after = Shown(game.Run("wait 4", Hud), "HpPanel/TextHp");
            Assert.InRange(before - after, shield ? 3 : 18, shield ? 5 : 20);
        }
    }

    [Fact]
    public void CoinsScoreAndCollectablesAreCountedAndTheMagnetPullsThemIn()
    {
        // 2001: a magnet in stock, used from the HUD's magnet button.
        using (GameSession game = GameSession.Returning(5))
        {
            game.Seed("ItemCount", "Count", "1", 2001);
            game.Run(GameSession.Level(1));
            Assert.Equal(5, Shown(game.Run("wait 9", Hud), "BGGold/Text"));
            // The magnet pulls in the three coins hanging over the spikes, out of reach on foot.
            string pulled = game.Run("click Canvas/GameUI/Game/LeftPanel/ButtonMagnet", "wait 3", Hud, "show Canvas/GameUI/Game/LeftPanel");
            Assert.Equal(8, Shown(pulled, "BGGold/Text"));
            Assert.Contains("ButtonMagnet/TextNum = 0", pulled);
            Assert.Equal(50, Shown(game.Run("wait 12", Hud), "BGScore/Text"));
        }
        // Level 6's third section holds a basketball, one of the part's collectables (1010).
        using (GameSession game = GameSession.Returning(5))
        {
            game.Run(GameSession.Level(6));
            Assert.Contains("LayoutCollect/1010/Text = 1", game.Run("wait 25", "show Canvas/GameUI/Game/RightPanel"));
        }
        // Level 5's mission counts the colorful stars of its last sections (its gift bag closed).
        using (GameSession game = GameSession.Returning(4))
        {
            game.Run(GameSession.Level(5));
            game.Run("wait 34", "call Canvas/PopWin/GiftPack9.ClickClose");
            Assert.Contains("BGTarget/Panel1/Text = 6/4", game.Run("wait 37", Hud));
        }
    }

    [Fact]
    public void TheHudFollowsDistanceHpAndCoins()
    {
        using (GameSession game = new GameSession())
        {
            game.Run(Endless);
            string first = game.Run(Hud);
            string later = game.Run("wait 3", Hud);
            Assert.InRange(Shown(later, "BGTarget/Panel2/Text") - Shown(first, "BGTarget/Panel2/Text"), 80, 100);
            Assert.InRange(Shown(first, "HpPanel/TextHp") - Shown(later, "HpPanel/TextHp"), 2, 4);
            Assert.True(Shown(later, "BGGold/Text") > Shown(first, "BGGold/Text"));
            Assert.Matches(@"HpPanel/ImageHp fill = 0\.9", later);
        }
    }

    [Fact]
    public void TheTutorialStopsForJumpAndAttackThenEnds()
    {
        using (GameSession game = new GameSession())
        {
            // A first launch starts level 1 by itself.
            Assert.Contains("Loading scene RunScene", game.Run("wait 14"));
            string stop = game.Run(GameSession.MissionTips, "wait 12", "show Canvas/GameUI/Game/GuideMask",
                "show Player", "wait 1", "show Player");
            Assert.Contains("GuideMask: active", stop);
            float x = Role(stop)[0];
            Assert.Equal(x, Role(game.Run("wait 1", "show Player"))[0]);
            // The jump stop's button (moved in over a second) jumps over the spikes.
            int hp = Shown(game.Run(Hud), "HpPanel/TextHp");
            string jumped = game.Run("click Canvas/GameUI/Game/GuideButton", "wait 2", Hud);
            Assert.InRange(hp - Shown(jumped, "HpPanel/TextHp"), 1, 3);
            // The attack stop: its button strikes the first bear.
            string attacked = game.Run("wait 2.5", "show Canvas/GameUI/Game/GuideMask", "click Canvas/GameUI/Game/GuideButton", "wait 0.3", Hud);
            Assert.Contains("GuideMask: active", attacked);
            Assert.Contains("BGTarget/Panel1/Text = 1/3", attacked);
            // The end stop gives the buttons back.
            Assert.Contains("ButtonAtt: active", game.Run("wait 4", "show Canvas/GameUI/Game/BottomPanel/ButtonAtt"));
        }
    }

    [Fact]
    public void TheTutorialIgnoresOtherButtonsAndIsGoneOnceLevelOneIsPassed()
    {
        using (GameSession game = new GameSession())
        {
            float x = Role(game.Run("wait 14", GameSession.MissionTips, "wait 13", "show Player"))[0];
            // The menu button and the keys do nothing while the jump stop waits for its button.
            string stop = game.Run(GameSession.Menu, "key Space", "key A", "wait 1", "show Player",
                "show Canvas/GameUI/MenuPanel");
            Assert.Equal(x, Role(stop)[0]);
            Assert.Contains("MenuPanel: inactive", stop);
        }
        using (GameSession game = GameSession.Returning(1))
        {
            game.Run(GameSession.Level(1));
            string passed = game.Run("wait 14", "show Canvas/GameUI/Game/GuideMask", "show Player");
            Assert.Contains("GuideMask: inactive", passed);
            Assert.True(Role(passed)[0] > 80f);
        }
    }

    [Fact]
    public void LosingFocusDuringARunPausesItWithTheMenu()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            game.Run(GameSession.Level(1));
            string paused = game.Run("wait 2", "pause", "show Canvas/GameUI/MenuPanel", "show Player");
            Assert.Contains("MenuPanel: active", paused);
            Assert.Equal(Role(paused)[0], Role(game.Run("wait 2", "resume", "show Player"))[0]);
        }
    }

    /* Before the mission tips' tap the run has not begun: losing focus then shows no menu, and
       the run starts on the tap. */
    [Fact]
    public void LosingFocusBeforeTheRunStartsShowsNoMenu()
    {
        using (GameSession game = GameSession.Returning(1))
        {
            string tips = game.Run("call Main.IntoGame", "call SelectLevel.ClickLevel 1", "call SelectLevel.ToGo", "wait 6",
                "pause", "resume", "show Canvas/GameUI/MenuPanel");
            Assert.Contains("MenuPanel: inactive", tips);
            string run = game.Run(MissionTips, "wait 2", "show Canvas/GameUI/MenuPanel", "show Player");
            Assert.Contains("MenuPanel: inactive", run);
            Assert.True(Role(run)[0] > 10f);
        }
    }

    [Fact]
    public void LosingFocusAtATutorialStopShowsNoMenu()
    {
        using (GameSession game = new GameSession())
        {
            string stop = game.Run("wait 14", GameSession.MissionTips, "wait 13", "pause", "resume",
                "show Canvas/GameUI/MenuPanel", "show Canvas/GameUI/Game/GuideMask");
            Assert.Contains("MenuPanel: inactive", stop);
            Assert.Contains("GuideMask: active", stop);
        }
    }
}
