/*
 * The hero and gear pages, each from the start as a returning player (levels 1-3 passed, the guide
 * over) plays them: switching the hero, unlocking and levelling a hero, wearing, unlocking and
 * upgrading costumes, the partner (unlock, level, skill) and skateboards; what the pages show of
 * the bonuses (hero stats, costume and suit bonuses), what is saved, and the offer or tip when the
 * money or pieces fall short.
 */
using Xunit;

public class HeroGearTests
{
    [Fact]
    public void SwitchTheHeroFromTheSelectorTheHeroPageAndThePartnerPage()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            string output = game.Run("call UI.RoleSelects[4].Select", "show Role.Name");
            Assert.Contains("page: RoleUI", output);
            Assert.Contains("Role.Name = Hero 5", output);
            Assert.Contains("Main.Name = Hero 1", game.Run("call Role.SelectRight", "show Main.Name"));
            output = game.Run("call UI.ReturnLastPage", "tap PartnerUI", "wait 3", "call Partner.ScrollPage.NextPage", "show UI.RoleId", "show MainScene/Role/Hero2");
            Assert.Contains("UI.RoleId = 2", output);
            Assert.Contains("MainScene/Role/Hero2: active", output);
            game.Run("quit");
            Assert.Equal("2", game.UserCell("GameInfo", "CurRoleId"));
        }
    }

    /* Hero 2 costs 2000 gold, hero 4 (before account level 5) 150 gems; hero 3 (8000 gold) and
       hero 5 (500 gems) are beyond a new player, who is offered the gold or the gem pack. */
    [Theory]
    [InlineData(2, "Gold", "1000", null)]
    [InlineData(4, "Gem", "50", null)]
    [InlineData(3, "Gold", "3000", "GiftPack11")]
    [InlineData(5, "Gem", "200", "GiftPack14")]
    public void UnlockAHeroWithGoldOrGemsElseTheOffer(int hero, string money, string left, string offer)
    {
        using (GameSession game = GameSession.Returning(3))
        {
            string output = game.Run("call UI.RoleSelects[" + (hero - 1) + "].Select", "call Role.BuyBtn", "show Main.IsBuy", "show Canvas/PopWin/" + (offer ?? "GiftPack11"));
            Assert.Contains("Main.IsBuy = " + (offer != null), output);
            Assert.Contains("Canvas/PopWin/" + (offer ?? "GiftPack11") + ": " + (offer != null ? "active" : "inactive"), output);
            Assert.Equal(left, game.UserCell("GameInfo", money));
            Assert.Equal(offer == null ? "1" : "0", game.UserCell("PublicInfoList", "RoleLevel", hero));
        }
    }

    [Fact]
    public void LevelUpAHeroWithGoldOrAllTheWayWithThePaidPack()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            Assert.Contains("Power1 = 105", game.Run("call UI.SetPage RoleUI", "show Role"));
            string output = game.Run("call Role.UpOne", "show Role");
            Assert.Contains("Level = 2", output);
            Assert.Contains("Life = 4", output);
            Assert.Contains("Power1 = 110", output);
            Assert.Contains("UpCost = 800", output);
            Assert.Equal("2500", game.UserCell("GameInfo", "Gold"));
            Assert.Equal("2", game.UserCell("PublicInfoList", "RoleLevel", 1));

            // The one-key pack: level 30 and the gold paid for levels back.
            game.Run("call Role.UpAll", "call Canvas/PopWin/GiftPack8.ClickGetBtn");
            output = game.SendMessage("PayManage", "CallBack", "2000") + game.Run("show Role.Level");
            Assert.Contains("Role.Level = 30", output);
            Assert.Equal("30", game.UserCell("PublicInfoList", "RoleLevel", 1));
            Assert.Equal("3000", game.UserCell("GameInfo", "Gold"));
        }
    }

    /* The level-up pack pops up on the first visit to the hero page unless the hero is at the top
       level (30). */
    [Theory]
    [InlineData("5", "active")]
    [InlineData("30", "inactive")]
    public void TheHeroPagePopsTheLevelUpPackBelowTheTopLevel(string level, string shown)
    {
        using (GameSession game = GameSession.Returning(3))
        {
            game.Seed("PublicInfoList", "RoleLevel", level, 1);
            string output = game.Run("call Canvas/PopWin/GiftPack3.ClickClose", "call UI.SetPage RoleUI", "show Canvas/PopWin/GiftPack8");
            Assert.Contains("Canvas/PopWin/GiftPack8: " + shown, output);
        }
    }

    /* The free level-up (a watched ad) costs nothing; short of gold, the gold pack is offered. */
    [Theory]
    [InlineData("3000", "UpOneFree", "2", null)]
    [InlineData("400", "UpOne", "1", "GiftPack11")]
    public void HeroLevelUpRules(string gold, string button, string level, string offer)
    {
        using (GameSession game = GameSession.Returning(3))
        {
            game.Seed("GameInfo", "Gold", gold);
            string output = game.Run("call UI.SetPage RoleUI", "call Role." + button, "show Role.Level", "show Canvas/PopWin/GiftPack11");
            Assert.Contains("Role.Level = " + level, output);
            Assert.Contains("GiftPack11: " + (offer != null ? "active" : "inactive"), output);
            Assert.Equal(level, game.UserCell("PublicInfoList", "RoleLevel", 1));
            Assert.Equal(gold, game.UserCell("GameInfo", "Gold"));
        }
    }

    [Fact]
    public void EquipAndRemoveCostumes()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            game.Seed("DressList", "Level", "1", 1);
            game.Seed("DressList", "Level", "1", 5);
            game.Run("tap DressUI", "wait 3", "call Dress.DressItems[0].TapDressItem", "call Dress.TapDress 2", "call Dress.DressItems[0].TapDressItem");
            Assert.Equal("1|5|0|0", game.UserCell("PublicInfoList", "RoleDress", 1));
            string output = game.Run("call Dress.TapDress 1", "call Dress.DressItems[0].TapUnDressItem", "show Dress.DressWears");
            Assert.Contains("Dress.DressWears = 1 [5:Coat 1-1]", output);
            Assert.Equal("0|5|0|0", game.UserCell("PublicInfoList", "RoleDress", 1));
        }
    }

    /* A costume not owned is only tried on: it is not saved and is gone when the page shows again.
       An owned costume of the fourth part stays locked until pack 4 is bought: its pack is offered. */
    [Fact]
    public void ACostumeNotOwnedIsOnlyTriedOnAndTheFourthPartIsLocked()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            game.Seed("DressList", "Level", "1", 13);
            Assert.Contains("Dress.DressWears = 1 [2:Hat 2-1]", game.Run("tap DressUI", "wait 3", "call Dress.DressItems[1].TapDressItem", "show Dress.DressWears"));
            Assert.Equal("0|0|0|0", game.UserCell("PublicInfoList", "RoleDress", 1));
            Assert.Contains("Dress.DressWears = 0 []", game.Run("call UI.ReturnLastPage", "wait 2", "tap DressUI", "wait 3", "show Dress.DressWears"));

            string output = game.Run("call Dress.TapDress 4", "call Dress.DressItems[0].TapDressItem", "show Canvas/PopWin/GiftPack4");
            Assert.Contains("Canvas/PopWin/GiftPack4: active", output);
            Assert.Equal("0|0|0|0", game.UserCell("PublicInfoList", "RoleDress", 1));
        }
    }

    [Fact]
    public void UnlockACostumeWithGoldAndPiecesThenUpgradeItWithUniversalPieces()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            game.Seed("GameInfo", "DressPieceCount", "50");
            string output = game.Run("tap DressUI", "wait 3", "call Dress.DressItems[0].UpLevel", "show Dress.itemContext");
            Assert.Contains("Level = 1", output);
            Assert.Contains("isDress = True", output);
            Assert.Contains("dec = Prop score +<size=19><color=#27A10F>5</color></size>%", output);
            Assert.Equal("2900", game.UserCell("GameInfo", "Gold"));
            Assert.Equal("0", game.UserCell("DressList", "PieceCount", 1));
            Assert.Equal("1|0|0|0", game.UserCell("PublicInfoList", "RoleDress", 1));

            // Level 2, from the costume selected by the unlock, wants 20 hat pieces; none left, so
            // 40 universal pieces are asked for.
            output = game.Run("call Dress.itemContext.UpLevel", "show Canvas/Win/ItemCost");
            Assert.Contains("Count = 40", output);
            output = game.Run("call Canvas/Win/ItemCost.ToGo", "show Dress.itemContext");
            Assert.Contains("Level = 2", output);
            Assert.Contains("<color=#27A10F>6</color>", output);
            Assert.Equal("2", game.UserCell("DressList", "Level", 1));
            Assert.Equal("10", game.UserCell("GameInfo", "DressPieceCount"));
            Assert.Equal("2700", game.UserCell("GameInfo", "Gold"));
        }
    }

    /* Short of gold the gold pack is offered; short of pieces and universal pieces, a tip. */
    [Theory]
    [InlineData("50", "0", "Canvas/PopWin/GiftPack11: active")]
    [InlineData("3000", "0", "Text = 碎片不足！")]
    public void ACostumeUpgradeShortOfGoldOrPiecesIsRefused(string gold, string pieces, string shown)
    {
        using (GameSession game = GameSession.Returning(3))
        {
            game.Seed("GameInfo", "Gold", gold);
            game.Seed("GameInfo", "DressPieceCount", pieces);
            game.Seed("DressList", "Level", "1", 1);
            game.Seed("DressList", "PieceCount", "0", 1);
            string output = game.Run("tap DressUI", "wait 3", "call Dress.DressItems[0].UpLevel", "show Canvas/PopWin/GiftPack11", "show Canvas/Win/Tip");
            Assert.Contains(shown, output);
            Assert.Equal("1", game.UserCell("DressList", "Level", 1));
            Assert.Equal(gold, game.UserCell("GameInfo", "Gold"));
        }
    }

    /* Three worn costumes of one suit type give the suit's bonus; taking one off ends it. */
    [Fact]
    public void ASuitOfThreeCostumesGivesItsBonus()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            foreach (int id in new[] { 1, 5, 9 })
            {
                game.Seed("DressList", "Level", "1", id);
            }
            game.Seed("PublicInfoList", "RoleDress", "1|5|9|0", 1);
            string output = game.Run("tap DressUI", "wait 3", "show Dress.SuitType", "show Dress.SuitText");
            Assert.Contains("Dress.SuitType = 24", output);
            Assert.Contains("Dress.SuitText = Suit: Full Power", output);
            Assert.Contains("Dress.SuitType = 0", game.Run("call Dress.DressItems[0].TapUnDressItem", "show Dress.SuitType"));
        }
    }

    [Fact]
    public void UnlockAPartnerWithGemsLevelItWithGoldAndRaiseItsSkill()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            game.Run("tap PartnerUI", "wait 3", "call Partner.ParterItems[0].UpLevel");
            Assert.Equal("150", game.UserCell("GameInfo", "Gem"));
            Assert.Equal("1", game.UserCell("ItemCount", "Count", 21001));
            string output = game.Run("call Partner.ParterItems[0].UpLevel", "show Partner.ParterItems[0]");
            Assert.Contains("Level = 2", output);
            Assert.Contains("GoldCount = 400", output);
            Assert.Contains("Gift1 = Spear level +2 ", output);
            Assert.Equal("2800", game.UserCell("GameInfo", "Gold"));
            Assert.Equal("2", game.UserCell("ItemCount", "Count", 21001));

            Assert.Contains("Level = 1", game.Run("call Partner.ParterItems[0].SkillNext.UpLevel", "show Partner.ParterItems[0].SkillCur"));
            Assert.Equal("130", game.UserCell("GameInfo", "Gem"));
            Assert.Equal("1", game.UserCell("PublicInfoList", "PartnerSkillLevel", 1));
            game.Run("call Partner.ParterItems[0].SwitchSkillBtn", "quit");
            Assert.Equal("False", game.UserCell("GameInfo", "SkillOpen"));
            using (GameSession next = game.Restart())
            {
                Assert.Contains("Partner.ParterItems[0].Level = 2", next.Run("show Partner.ParterItems[0].Level"));
            }
        }
    }

    /* Partner 5 costs 300 gems: the gem pack is offered. Levelling short of gold: the gold pack. */
    [Theory]
    [InlineData(4, "0", "GiftPack14")]
    [InlineData(0, "1", "GiftPack11")]
    public void APartnerShortOfGemsOrGoldIsNotRaised(int index, string owned, string offer)
    {
        using (GameSession game = GameSession.Returning(3))
        {
            game.Seed("GameInfo", "Gold", "100");
            game.Seed("ItemCount", "Count", owned, 21001 + index);
            string output = game.Run("tap PartnerUI", "wait 3", "call Partner.ParterItems[" + index + "].UpLevel", "show Canvas/PopWin/" + offer);
            Assert.Contains("Canvas/PopWin/" + offer + ": active", output);
            Assert.Equal(owned, game.UserCell("ItemCount", "Count", 21001 + index));
            Assert.Equal("200", game.UserCell("GameInfo", "Gem"));
            Assert.Equal("100", game.UserCell("GameInfo", "Gold"));
        }
    }

    [Fact]
    public void BuyASkateboardWithGemsAndSelectAnother()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            game.Seed("ItemCount", "Count", "1", 40002);
            string output = game.Run("tap SkateUI", "wait 3", "call Skate.SkateItems[0].UpLevel", "show Skate.SkateItems[0].IsOpen", "show UI.Partner");
            Assert.Contains("Skate.SkateItems[0].IsOpen = True", output);
            Assert.Contains("UI.Partner = 40001", output);
            Assert.Equal("150", game.UserCell("GameInfo", "Gem"));
            Assert.Equal("1", game.UserCell("ItemCount", "Count", 40001));

            game.Run("call Skate.SkateItems[1].SelectPartner");
            Assert.Equal("40002", game.UserCell("GameInfo", "Partner"));

            // Board 5 costs 400 gems: the gem pack is offered and nothing is bought.
            Assert.Contains("GiftPack14: active", game.Run("call Skate.SkateItems[4].UpLevel", "show Canvas/PopWin/GiftPack14"));
            Assert.Equal("150", game.UserCell("GameInfo", "Gem"));
            Assert.Equal("0", game.UserCell("ItemCount", "Count", 40005));
        }
    }

    /* The hero page shows its hero's model and flashes its effect for a second on a level-up; the
       partner page shows each partner's model and flashes the effect of the partner bought only. */
    [Fact]
    public void TheHeroAndPartnerPagesShowTheirModelsAndFlashTheirEffects()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            string hero = game.Run("call UI.SetPage RoleUI", "call Role.UpOne", "show Canvas/RoleUI/EffectObj", "show ModelTo2DCamera/Hero1", "wait 1", "show Canvas/RoleUI/EffectObj");
            Assert.Contains("Canvas/RoleUI/EffectObj: active", hero);
            Assert.Contains("ModelTo2DCamera/Hero1: active", hero);
            Assert.Contains("Canvas/RoleUI/EffectObj: inactive", hero);
            string partner = game.Run("call UI.SetPage PartnerUI", "call Partner.ParterItems[1].UpLevel", "show Canvas/PartnerUI/Items/Item1/EffectObj",
                "show Canvas/PartnerUI/Items/Item0/EffectObj", "show Item1To2DCamera/Partner2");
            Assert.Contains("Item1/EffectObj: active", partner);
            Assert.Contains("Item0/EffectObj: inactive", partner);
            Assert.Contains("Item1To2DCamera/Partner2: active", partner);
        }
    }

    /* A second level-up within the second flashes the hero page's effect for a full second again. */
    [Fact]
    public void ASecondLevelUpFlashesTheEffectForAFullSecond()
    {
        using (GameSession game = GameSession.Returning(3))
        {
            string hero = game.Run("call UI.SetPage RoleUI", "call Role.UpOne", "wait 0.5", "call Role.UpOne", "wait 0.7", "show Canvas/RoleUI/EffectObj");
            Assert.Contains("Canvas/RoleUI/EffectObj: active", hero);
            Assert.Contains("Canvas/RoleUI/EffectObj: inactive", game.Run("wait 0.5", "show Canvas/RoleUI/EffectObj"));
        }
    }
}
