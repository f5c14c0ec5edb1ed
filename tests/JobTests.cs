// One short test a job, played through the host's scenes and typed commands.
using System;
using System.IO;
using System.Linq;
using Billing;
using UnityEngine;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Expression-bodied, so Play.dm is read again on every use; after p.restart() each access gets
    /// whatever Play.dm holds at that moment, not a value kept from before.
    /// </summary>
    static DataMgr dm => Play.dm;
    /// <summary>
    /// Path prefixes of the six menu pages; tests append the control under a page, e.g. Page0 +
    /// "ugHeroAtk/ugBtn".
    /// </summary>
    const string Page0 = "Canvas/Pages/Page0/", Page1 = "Canvas/Pages/Page1/", Page2 = "Canvas/Pages/Page2/";
    const string Page3 = "Canvas/Pages/Page3/", Page4 = "Canvas/Pages/Page4/", Page5 = "Canvas/Pages/Page5/";

    [Fact]
    public void title_savesLanguage_andStartLoadsMain()
    {
        Play p = new Play();
        p.tap("Title/enTgl");
        p.boot();
        string t = p.show("Title");
        // In show output a toggle prints "[x]" when on and "[ ]" when off, so English must be
        // selected and Japanese not.
        Assert.Contains("Title/enTgl: [x]", t);
        Assert.Contains("Title/jaTgl: [ ]", t);
        p.start();
        // After start no object named Title is left, and the main scene's texts come out in
        // English.
        Assert.Null(EngineLoop.find("Title"));
        Assert.Equal(LangType.en, GameMgr.Instance.crntLang);
        Assert.Contains("desTMP: Attack power", p.show(Page0 + "ugHeroAtk"));
        Assert.Contains("Stage 1", p.show("Canvas/Header/stageTMP"));
    }

    [Fact]
    public void startUp_newGameGetsTutorial_savedGameResumesWithout()
    {
        // A fresh start shows the first tutorial page.
        Play p = new Play().start();
        Assert.Contains("Tutorial 1", p.show("Canvas/Tutorial"));
        dm.setStage(15);
        // The 11 s wait outlasts the 10 s autosave period named by the saveLoad test, so stage 15
        // is on disk before the restart.
        p.wait(11);
        p.restart();
        // show returns an empty string for the tutorial, so the resumed game opens without it and
        // still at stage 15.
        Assert.Equal("", p.show("Canvas/Tutorial"));
        Assert.Equal(15, dm.crntStage.Value);
        Assert.Contains("Stage 15", p.show("Canvas/Header/stageTMP"));
    }

    [Fact]
    public void battle_stagesRise()
    {
        Play p = new Play().start();
        p.cmd("hold Canvas/Header/ChestBtn");
        p.wait(20);
        // Only a lower bound of stage 3 is required after 20 s, since how many fights are won in
        // that time is not fixed; the header must name whichever stage was reached.
        Assert.True(dm.crntStage.Value >= 3, "stage " + dm.crntStage.Value);
        Assert.Contains("Stage " + dm.crntStage.Value, p.show("Canvas/Header/stageTMP"));
    }

    [Fact]
    public void battle_bossAtStage10_hasTripleHp_andGivesStones()
    {
        Play p = new Play().start();
        p.cmd("hold Canvas/Header/ChestBtn");
        dm.setStage(9);
        // The first overlay "dmg Enemy" finishes stage 9, and 3 s later the stage-10 boss is up.
        p.cmd("gui dmg Enemy");
        p.wait(3);
        Assert.Equal(10, dm.crntStage.Value);
        // The boss's max HP is expected as 3 × (700 + 10 + 10) = 3 × 720 = 2160, which the HP bar
        // prints with a thousands separator as "2,160 / 2,160".
        Assert.Equal(3 * (700 + 10 + 10), dm.enemyMHP.Value);
        Assert.Contains("2,160 / 2,160", p.show("Canvas/Header/EnemyHP/infoTMP"));
        p.cmd("gui dmg Enemy");
        // The second hit kills the boss and adds 20 to crntStone[1] at once; the "+20" message
        // needs 0.2 s to appear.
        Assert.Equal(20, dm.crntStone[1].Value);
        p.wait(0.2f);
        Assert.Contains("+20", p.show("Canvas/MsgPnl"));
        p.wait(4);
        // Four more seconds must raise crntStone[1] above 20, and the header text after ": " must
        // equal the new count.
        Assert.True(dm.crntStone[1].Value > 20, "glow stones collected");
        Assert.Equal(dm.crntStone[1].Value.ToString(), p.show("Canvas/Header/blueStoneTMP").Split(": ")[1].Trim());
    }

    [Fact]
    public void battle_deadKnight_fallsBackToCheckpoint()
    {
        Play p = new Play().start();
        dm.setStage(27);
        // The overlay's dmgHero takes the knight's HP to 0 at stage 27.
        p.debug("dmgHero");
        Assert.Equal(0, dm.heroCHP.Value);
        p.wait(5);
        // Within 5 s the game is back in battle at stage 21 with HP 90, the full HP the heal test
        // also reads as "90 / 90".
        Assert.Equal(21, dm.crntStage.Value);
        Assert.Equal(90, dm.heroCHP.Value);
        Assert.Equal(TimeMgr.State.Battle, TimeMgr.Instance.crntState.Value);
        Assert.Contains("Stage 21", p.show("Canvas/Header/stageTMP"));
    }

    [Fact]
    public void loot_collectedIntoBag_untilFull()
    {
        Play p = new Play().start();
        p.wait(8);
        int cap = dm.crntCap.Value;
        // Eight seconds of play must put loot in the bag; negative quantities count as 0 in the
        // sum, which must equal crntCap and show against a capacity of 100.
        Assert.True(cap > 0, "nothing collected");
        Assert.Equal(cap, dm.lootQty.Sum(q => Math.Max(0, q.Value)));
        Assert.Contains(cap + " / 100", p.show("Canvas/Header/MimicBar/infoTMP"));
        // Adds 100 − cap of loot 5 to fill the bag exactly (cap 12 gives 88); 0.2 s later the
        // mimicFull message is up.
        dm.setLoot(5, 100 - cap, true);
        p.wait(0.2f);
        Assert.Contains(DBMgr.Instance.getStr("mimicFull"), p.show("Canvas/MimicMsgPnl"));
        // Loot still lying on the field is counted; 6 s later the bag is still at 100 and the
        // field count is unchanged, so nothing more was picked up, and the stage is still 1.
        int onField = EngineLoop.find("World/Entities/Loots").transform.childCount;
        Assert.True(onField > 0);
        p.wait(6);
        Assert.Equal(100, dm.crntCap.Value);
        Assert.Equal(onField, EngineLoop.find("World/Entities/Loots").transform.childCount);
        Assert.Equal(1, dm.crntStage.Value);
    }

    [Fact]
    public void selling_paysUnitPrices_keepsLocked_andNothingToSellHidesAfter2s()
    {
        Play p = new Play().start();
        // Bag holds 10 of loot 0, 5 of loot 1 and 3 of loot 2.
        dm.setLoot(0, 10, true);
        dm.setLoot(1, 5, true);
        dm.setLoot(2, 3, true);
        p.tab(1);
        p.tap(Page1 + "Loots/Loot2/sellBtn");
        // Selling loot 2 alone pays 3 × 60 = 180, so its unit price is 60, and only its quantity
        // drops to 0.
        Assert.Equal(3 * 60, dm.crntMoney.Value);
        Assert.Equal(new[] { 10, 5, 0 }, dm.lootQty.Take(3).Select(q => q.Value));
        // Tapping the Loot1 row itself locks it, shown as "[x]".
        p.tap(Page1 + "Loots/Loot1");
        Assert.Contains("Loot1: [x]", p.show(Page1 + "Loots/Loot1"));
        p.tap(Page1 + "sellAllBtn");
        // Sell all pays loot 0's 10 × 20 = 200 on top of the 180, 380 in all, and leaves the 5 of
        // locked loot 1.
        Assert.Equal(10 * 20 + 3 * 60, dm.crntMoney.Value);
        Assert.Equal(new[] { 0, 5, 0 }, dm.lootQty.Take(3).Select(q => q.Value));
        Assert.Contains("qtyTMP: 5", p.show(Page1 + "Loots/Loot1"));
        // The row's own sell button also leaves a locked row's 5 in place.
        p.tap(Page1 + "Loots/Loot1/sellBtn");
        Assert.Equal(5, dm.lootQty[1].Value);
        p.tap(Page1 + "sellAllBtn");
        // With only locked loot left, sell all pays nothing and money stays at 380.
        Assert.Equal(380, dm.crntMoney.Value);
        string msg = DBMgr.Instance.getStr("nothingToSell");
        // The nothingToSell message is still up 1.5 s after the tap.
        p.wait(1.5f);
        Assert.Contains(msg, p.show("Canvas/MimicMsgPnl"));
        p.wait(0.7f);
        // By now 2.2 s have passed since the first message; a new tap shows it again 0.5 s later,
        // and 2.5 s after that tap it must be gone.
        p.tap(Page1 + "sellAllBtn");
        p.wait(0.5f);
        Assert.Contains(msg, p.show("Canvas/MimicMsgPnl"));
        p.wait(2);
        Assert.DoesNotContain(msg, p.show("Canvas/MimicMsgPnl"));
    }

    [Fact]
    public void upgrades_oneAndTen_refusedWhenShort()
    {
        Play p = new Play().start();
        dm.setMoney(3000);
        string ug = Page0 + "ugHeroAtk/";
        // From 3000 money one level costs 100 (2900 left) and ten more cost 2805 − 100 = 2705,
        // leaving 195 at level 11 with hero attack 230.
        p.tap(ug + "ugBtn");
        Assert.Equal(1, dm.getUgLv(UgType.ugHeroAtk));
        Assert.Equal(2900, dm.crntMoney.Value);
        p.tap(ug + "ug10Btn");
        Assert.Equal(11, dm.getUgLv(UgType.ugHeroAtk));
        Assert.Equal(3000 - 2805, dm.crntMoney.Value);
        Assert.Equal(230, dm.getHeroStatsVal(StatType.heroAtk));
        string s = p.show(ug);
        Assert.Contains(" +11", s);
        // The next level's price, 749, is above the 195 left, so the button prints as disabled and
        // both buy taps below change nothing.
        Assert.Contains("ugBtn: button (disabled)", s);
        Assert.Contains("ugBtn/Label: 749", s);
        p.tap(ug + "ugBtn");
        p.tap(ug + "ug10Btn");
        Assert.Equal(11, dm.getUgLv(UgType.ugHeroAtk));
        Assert.Equal(195, dm.crntMoney.Value);

        // With money and stones maxed, one ugHeroMhpRate level and then eleven ugHeroMhp levels
        // give heroMhp 255, and getHeroMhpWithCom is 306, which is 1.2 × 255.
        p.debug("maxMoney andStone");
        p.tap(Page0 + "ugHeroMhpRate/ugBtn");
        p.tap(Page0 + "ugHeroMhp/ug10Btn");
        p.tap(Page0 + "ugHeroMhp/ugBtn");
        Assert.Contains("desTMP: " + DBMgr.Instance.getUgNameStr(UgType.ugHeroMhp) + " +11 | " + DBMgr.Instance.getStatNameStr(StatType.heroMhp) + " 255", p.show(Page0 + "ugHeroMhp"));
        Assert.Equal(306, dm.getHeroMhpWithCom());
    }

    [Fact]
    public void upgrades_stopAtTheirLimit()
    {
        Play p = new Play().start();
        dm.setMoney(1000000000);
        p.tab(1);
        // A ten-level buy of ugMimicPow stops at level 4 and charges 11,110,000 for the levels it
        // got; mimicPow is then 9 and the label reads "Max Lv".
        p.tap(Page1 + "ugMimicPow/ug10Btn");
        Assert.Equal(4, dm.getUgLv(UgType.ugMimicPow));
        Assert.Equal(1000000000 - 11110000, dm.crntMoney.Value);
        Assert.Equal(9, dm.getHeroStatsVal(StatType.mimicPow));
        string s = p.show(Page1 + "ugMimicPow");
        Assert.Contains("ugBtn/Label: Max Lv", s);
        Assert.Contains("ugBtn: button (disabled)", s);
    }

    [Fact]
    public void skill_heal_fullyHeals()
    {
        Play p = new Play().start();
        p.tab(2);
        // After 50 damage the heal skill puts HP back to 90 of 90.
        dm.dmgPlayer(50);
        p.tap(Page2 + "Skl0");
        Assert.Equal(90, dm.heroCHP.Value);
        Assert.Contains("90 / 90", p.show("Canvas/Header/HeroHP/infoTMP"));
        // The button must still be disabled at 39.8 s and enabled at 40.2 s, which pins the
        // cooldown to about 40 s.
        p.wait(39.8f);
        Assert.Contains("Skl0: button (disabled)", p.show(Page2 + "Skl0"));
        p.wait(0.4f);
        Assert.DoesNotContain("disabled", p.show(Page2 + "Skl0"));
        p.debug("maxMoney andStone");
        // Ten ugHealSklChargeTime levels cut the charge time to 30 s, checked the same way at 29.8
        // s and 30.2 s.
        p.tap(Page2 + "ugHealSklChargeTime/ug10Btn");
        Assert.Contains("30sec", p.show(Page2 + "ugHealSklChargeTime/desTMP"));
        p.tap(Page2 + "Skl0");
        p.wait(29.8f);
        Assert.Contains("Skl0: button (disabled)", p.show(Page2 + "Skl0"));
        p.wait(0.4f);
        Assert.DoesNotContain("disabled", p.show(Page2 + "Skl0"));
    }

    [Fact]
    public void skill_powUp_doublesAttack_untilItsDuration()
    {
        Play p = new Play().start();
        p.tab(2);
        // The power-up doubles getHeroAtk(1) from 10 to 20; the flag must hold at 9.8 s and be off
        // by 10.2 s, when attack is back to 10.
        p.tap(Page2 + "Skl1");
        Assert.Equal(20, PlayerMgr.Instance.getHeroAtk(1));
        p.wait(9.8f);
        Assert.True(dm.heroPowUp.Value);
        p.wait(0.4f);
        Assert.False(dm.heroPowUp.Value);
        Assert.Equal(10, PlayerMgr.Instance.getHeroAtk(1));
    }

    [Fact]
    public void skill_fireball_hitsEnemy_andButtonComesBackAfterCooldown()
    {
        Play p = new Play().start();
        p.tab(2);
        long hp = dm.enemyCHP.Value;
        // The fireball takes 10 from the enemy at once and its popup prints 10 in red rich text;
        // the button comes back between 1.8 s and 2.2 s.
        p.tap(Page2 + "Skl2");
        Assert.Equal(hp - 10, dm.enemyCHP.Value);
        Assert.Contains("<#FF0000>10", p.show("World/Entities/Popups"));
        p.wait(1.8f);
        Assert.Contains("Skl2: button (disabled)", p.show(Page2 + "Skl2"));
        p.wait(0.4f);
        Assert.DoesNotContain("disabled", p.show(Page2 + "Skl2"));
    }

    [Fact]
    public void skill_collect_speedsChest_thenReturns()
    {
        Play p = new Play().start();
        p.tab(2);
        // The collect skill sets the chest timer interval to 0.05 s, compared to three decimals,
        // for about 30 s: still on at 29.5 s, and off at 30.5 s with the interval back at 1.4 s.
        p.tap(Page2 + "Skl3");
        Assert.True(dm.mimicPowUp.Value);
        Assert.Equal(0.05f, TimeMgr.Instance.chestTC.interval, 3);
        p.wait(29.5f);
        Assert.True(dm.mimicPowUp.Value);
        p.wait(1);
        Assert.False(dm.mimicPowUp.Value);
        Assert.Equal(1.4f, TimeMgr.Instance.chestTC.interval, 3);
    }

    [Fact]
    public void skill_zeroCD_completesOtherCooldowns()
    {
        Play p = new Play().start();
        p.tab(2);
        // Skl0 and Skl1 go on cooldown; Skl4 then ends both, while its own button goes disabled.
        p.tap(Page2 + "Skl0");
        p.tap(Page2 + "Skl1");
        Assert.Contains("Skl0: button (disabled)", p.show(Page2 + "Skl0"));
        p.tap(Page2 + "Skl4");
        string s = p.show("Canvas/Pages/Page2");
        Assert.DoesNotContain("Skl0: button (disabled)", s);
        Assert.DoesNotContain("Skl1: button (disabled)", s);
        Assert.Contains("Skl4: button (disabled)", s);
    }

    static void hire(Play p, int n = 1)
    {
        // Each hire opens a confirmation, so every tap of hireBtn is followed by p.ok() to accept
        // it.
        for (int i = 0; i < n; i++)
        {
            p.tap(Page3 + "hireBtn");
            p.ok();
        }
    }

    [Fact]
    public void companions_hireDeployWithdraw_andDeployedOneHits()
    {
        Play p = new Play().start();
        p.debug("maxMoney andStone");
        // A hire costs 100 of crntStone[1]; the first companion is named in the hire message and
        // the book, and comes deployed with its actor active.
        int blue = dm.crntStone[1].Value;
        p.tab(3);
        hire(p);
        Assert.Equal(blue - 100, dm.crntStone[1].Value);
        Assert.Equal(1, dm.unlockedComNum.Value);
        string name = DBMgr.Instance.getComName(0);
        Assert.Contains(name, p.show("Canvas/HireMsgPnl"));
        Assert.Contains(name, p.show(Page3 + "Book/Com0/nameTMP"));
        Assert.Contains("Com0/dplyTgl: [x]", p.show(Page3 + "Book/Com0"));
        Assert.True(EngineLoop.find("World/Actors/Actor0").activeSelf);

        // The deploy toggle withdraws the companion and hides Actor0; a second tap deploys it
        // again.
        p.tap(Page3 + "Book/Com0/dplyTgl");
        Assert.False(dm.comAAList[0].isDeployed);
        Assert.False(EngineLoop.find("World/Actors/Actor0").activeSelf);
        Assert.Contains("Com0/dplyTgl: [ ]", p.show(Page3 + "Book/Com0"));
        p.tap(Page3 + "Book/Com0/dplyTgl");
        Assert.True(EngineLoop.find("World/Actors/Actor0").activeSelf);

        // At stage 12 a companion hit of (10 + 300) × 0.5 = 155 must pop up in size-70% text
        // within the frames popup allows.
        dm.setStage(12);
        p.debug("dmgHero");
        Assert.True(popup(p, "<size=70%>155"), "no companion hit for (10 + 300) x 0.5");
        p.tab(0);
        p.tap(Page0 + "ugHeroAtk/ug10Btn");
        dm.setStage(42);
        p.debug("dmgHero");
        // After ten hero attack levels the expected hit is (heroAtk + 300) / 2 in integer
        // division.
        int dmg = (dm.getHeroStatsVal(StatType.heroAtk) + 300) / 2;
        Assert.True(popup(p, "<size=70%>" + dmg), "no companion hit for " + dmg);
        p.tab(3);
        // Two more hires, 1.7 s apart, bring the third companion, whose name from getComName(2)
        // shows in the hire message.
        hire(p);
        p.wait(1.7f);
        hire(p);
        Assert.Contains(DBMgr.Instance.getComName(2), p.show("Canvas/HireMsgPnl"));
    }

    // Runs frames (at most 12 s) until a popup shows the text.
    static bool popup(Play p, string text)
    {
        // 12 × 24 = 288 frames, 24 being the frame rate the overlay test measures; the popup text
        // is checked after every frame.
        for (int i = 0; i < 12 * 24; i++)
        {
            EngineLoop.step();
            if (p.show("World/Entities/Popups").Contains(text))
            {
                return true;
            }
        }
        return false;
    }

    [Fact]
    public void companions_addSlot_andLevelUp()
    {
        Play p = new Play().start();
        p.debug("maxMoney andStone");
        p.tab(3);
        hire(p, 2);
        int red = dm.crntStone[0].Value;
        // The first hire holds the one deploy slot, so the second companion stays withdrawn and
        // tapping its toggle cannot deploy it.
        Assert.False(dm.comAAList[1].isDeployed);
        p.tap(Page3 + "Book/Com1/dplyTgl");
        Assert.Contains("Com1/dplyTgl: [ ]", p.show(Page3 + "Book/Com1"));

        // Buying a slot raises crntSlotNum to 2, after which Com1 deploys and its actor shows.
        p.tap(Page3 + "slotBtn");
        p.ok();
        Assert.Equal(2, dm.crntSlotNum.Value);
        Assert.Contains(DBMgr.Instance.getStr("deployNum") + " 2", p.show(Page3 + "slotBtn"));
        p.tap(Page3 + "Book/Com1/dplyTgl");
        Assert.Contains("Com1/dplyTgl: [x]", p.show(Page3 + "Book/Com1"));
        Assert.True(EngineLoop.find("World/Actors/Actor1").activeSelf);

        // The level-up sets actor rank 1, printed as "Lv2"; red stones end 50 + 50 below the count
        // read before the slot purchase and the level-up.
        p.tap(Page3 + "Book/Com0/lvupBtn");
        p.ok();
        Assert.Equal(1, dm.comAAList[0].getActorRank());
        Assert.Contains("Lv2", p.show(Page3 + "Book/Com0/nameTMP"));
        Assert.Equal(red - 50 - 50, dm.crntStone[0].Value);
    }

    [Fact]
    public void companions_bookPages()
    {
        Play p = new Play().start();
        p.debug("maxMoney andStone");
        p.tab(3);
        // Six hires fill two book pages; the second page lists Com5 but not Com1, and going back
        // shows Com4 by name.
        hire(p, 6);
        Assert.Contains("pageTMP: 1/2", p.show(Page3 + "pageTMP"));
        p.tap(Page3 + "nextBtn");
        string s = p.show(Page3);
        Assert.Contains("pageTMP: 2/2", s);
        Assert.Contains(DBMgr.Instance.getComName(5), s);
        Assert.DoesNotContain("Book/Com1", s);
        p.tap(Page3 + "prevBtn");
        s = p.show(Page3);
        Assert.Contains("pageTMP: 1/2", s);
        Assert.Contains("Book/Com4/nameTMP: " + DBMgr.Instance.getComName(4), s);
    }

    [Fact]
    public void rebirth_refusedBeforeStage101_thenResetsAndKeeps()
    {
        Play p = new Play().start();
        string rein = Page0 + "ugRein/";
        // Before stage 101 the rebirth button is disabled and tapping it opens no dialog.
        Assert.Contains("ugBtn: button (disabled)", p.show(rein));
        p.tap(rein + "ugBtn");
        Assert.Equal(0, p.dialogs);
        // What the button calls, had it been enabled:
        dm.incUgLv(UgType.ugRein);
        // Raising ugRein directly must bring the reinNG dialog, whose line breaks show prints as "
        // | ", with no cancel button, and leave the level at 0.
        p.wait(0.2f);
        string d = p.show("Canvas/Dialogs/okDialog");
        Assert.Contains(DBMgr.Instance.getStr("reinNG").Replace("\n", " | "), d);
        Assert.DoesNotContain("cancelBtn", d);
        p.ok("okDialog");
        Assert.Equal(0, dm.getUgLv(UgType.ugRein));

        // Money, five attack levels and three regen levels are set, then the overlay's "+100"
        // brings the best stage to 101 so the button reads "Go!".
        dm.setMoney(5000);
        dm.setStatsLv(UgType.ugHeroAtk, 5);
        dm.setStatsLv(UgType.ugHeroRegen, 3);
        p.debug("+100");
        Assert.Contains("ugBtn/Label: Go!", p.show(rein));
        p.tap(rein + "ugBtn");
        p.ok();
        p.restart();
        // After rebirth and restart the game is at stage 1 with no money or attack levels and
        // attack back to 10, while regen stays at 3, best stage at 101, ugRein at 1, and red
        // stones are (1 + 10 + 4 + 3) × 2 = 36.
        Assert.Equal("Canvas/Header/stageTMP: Stage 1", p.show("Canvas/Header/stageTMP").Trim());
        Assert.Contains("redStoneTMP: " + (1 + 10 + 4 + 3) * 2, p.show("Canvas/Header"));
        Assert.Contains("desTMP: " + DBMgr.Instance.getUgNameStr(UgType.ugRein) + " x1", p.show(rein));
        Assert.Equal(1, dm.crntStage.Value);
        Assert.Equal(0, dm.crntMoney.Value);
        Assert.Equal(0, dm.getUgLv(UgType.ugHeroAtk));
        Assert.Equal(10, dm.getHeroStatsVal(StatType.heroAtk));
        Assert.Equal(3, dm.getUgLv(UgType.ugHeroRegen));
        Assert.Equal(101, dm.bestStage.Value);
        Assert.Equal(1, dm.getUgLv(UgType.ugRein));
        Assert.Equal((1 + 10 + 4 + 3) * 2, dm.crntStone[0].Value);
    }

    [Fact]
    public void rebirth_oneTapOnTheRebirthPanel_asksOnce()
    {
        Play p = new Play().start();
        // After "+100", one tap on the rebirth ten-level button must open at most one dialog.
        p.debug("+100");
        p.cmd("tap " + Page0 + "ugRein/ug10Btn");
        Assert.True(p.dialogs <= 1, p.dialogs + " rebirth dialogs");
    }

    [Fact]
    public void adReward_paysAndCountsDown_acrossRestart()
    {
        Play p = new Play().start();
        p.tab(4);
        string ad = Page4 + "AdMoney/";
        // The ad money reward starts at 3,360.
        Assert.Contains("3,360", p.show(ad + "rewardTMP"));
        p.tab(0);
        dm.setMoney(100);
        // The 100 money goes on one attack level, the 100-cost first level of the upgrades test,
        // leaving 0; after two "+10F" overlay presses the payout must exceed 3,360.
        p.tap(Page0 + "ugHeroAtk/ugBtn");
        p.cmd("gui +10F");
        p.cmd("gui +10F");
        p.tab(4);
        long pay = dm.calcAdMoney();
        Assert.True(pay > 3360, "pay " + pay);
        Assert.Contains(pay.ToString("N0"), p.show(ad + "rewardTMP"));
        Assert.Contains(dm.calcAdStone().ToString("N0"), p.show(Page4 + "AdStone/rewardTMP"));
        // Money was 0, so afterwards it equals the payout exactly; the button then counts down
        // from 10:00 and reads 09:57 three seconds later.
        p.tap(ad + "adBtn");
        Assert.Equal(pay, dm.crntMoney.Value);
        string s = p.show(ad + "adBtn");
        Assert.Contains("adBtn: button (disabled)", s);
        Assert.Contains("10:00", s);
        p.wait(3);
        Assert.Contains("09:57", p.show(ad + "adBtn"));
        // Lowers the value stored under save00's adMoney tag by 5 before restarting; the countdown
        // must survive the restart and read 09:54 or 09:55, while the untouched stone ad is ready.
        ES2.Save(ES2.Load<long>("save00?tag=adMoney") - 5, "save00?tag=adMoney");
        p.restart();
        p.tab(4);
        s = p.show(ad + "adBtn");
        Assert.Contains("adBtn: button (disabled)", s);
        Assert.Matches("Label: 09:5[45]", s);
        Assert.Contains("Label: View Ad", p.show(Page4 + "AdStone/adBtn"));
        // The overlay's initAdPnls makes the money ad ready again.
        p.debug("initAdPnls");
        s = p.show(ad + "adBtn");
        Assert.Contains("Label: View Ad", s);
        Assert.DoesNotContain("disabled", s);
    }

    [Fact]
    public void stoneShop_refusedPurchaseChangesNothing_paidOneAddsAndSaves()
    {
        Play p = new Play().start();
        p.tab(4);
        string s = p.show(Page4);
        // Iap0 and Iap2 describe 100 and 1200 stones, and Iap1's button shows $4.99.
        Assert.Contains("Iap0/desTMP: " + DBMgr.Instance.getStr("purchaseStone") + " | 100<", s);
        Assert.Contains("Iap1/iapBtn/Label: $4.99", s);
        Assert.Contains("Iap2/desTMP: " + DBMgr.Instance.getStr("purchaseStone") + " | 1200<", s);
        // Unpaid, the purchase changes no stone count and shows "Purchase failed.".
        p.tap(Page4 + "Iap0/iapBtn");
        Assert.Equal(new[] { 0, 0, 0 }, dm.crntStone.Select(x => x.Value));
        Assert.Contains("Purchase failed.", p.show("Canvas/MsgPnl"));
        // After Store.answerPaidForTest(true), the Iap1 purchase adds 550 to crntStone[2], which
        // the header shows and a restart keeps.
        Store.answerPaidForTest(true);
        p.tap(Page4 + "Iap1/iapBtn");
        Assert.Equal(new[] { 0, 0, 550 }, dm.crntStone.Select(x => x.Value));
        Assert.Contains("550", p.show("Canvas/Header/blueStoneTMP"));
        p.restart();
        Assert.Equal(550, dm.crntStone[2].Value);
    }

    [Fact]
    public void saveLoad_autoSavesEvery10s_andRestartResumesNewestSlot()
    {
        Play p = new Play().start();
        // Money 1000 less one 100-cost level leaves 900, and 7 of loot 3 go into the bag.
        dm.setMoney(1000);
        dm.setLoot(3, 7, true);
        p.tap(Page0 + "ugHeroAtk/ugBtn");
        p.wait(9.5f);
        // At 9.5 s save02 has been written and save03 not; at 11 s save03 holds the newer 111
        // while save02 keeps 900.
        Assert.True(ES2.Exists("save02?tag=timeStamp"), "the enemy's death saves into the slot after the loaded one");
        Assert.False(ES2.Exists("save03?tag=timeStamp"));
        dm.setMoney(111);
        p.wait(1.5f);
        Assert.Equal(111, ES2.Load<long>("save03?tag=crntMoney"));
        Assert.Equal(900, ES2.Load<long>("save02?tag=crntMoney"));
        // Stamps save02 60 s before save03, so save03 is the newest slot and the restart must
        // resume from it.
        ES2.Save(ES2.Load<long>("save03?tag=timeStamp") - 60, "save02?tag=timeStamp");
        int stage = ES2.Load<int>("save03?tag=crntStage");
        p.restart();
        Assert.Equal(111, dm.crntMoney.Value);
        Assert.Equal(1, dm.getUgLv(UgType.ugHeroAtk));
        // The restored attack level 1 gives attack 15.
        Assert.Equal(15, dm.getHeroStatsVal(StatType.heroAtk));
        Assert.Equal(stage, dm.crntStage.Value);
        string h = p.show("Canvas/Header");
        Assert.Contains("moneyTMP: 111", h);
        int bag = dm.lootQty.Sum(q => Math.Max(0, q.Value));
        // The bag holds at least the 7 set plus whatever was collected, and the header's mimic
        // price is the sum of quantity × unit price over all loot kinds, negatives counted as 0.
        Assert.True(bag >= 7, "bag " + bag);
        Assert.Contains("MimicBar/infoTMP: " + bag + " / 100", h);
        Assert.Contains("MimicPrice: " + dm.lootQty.Select((q, i) => (long)Math.Max(0, q.Value) * dm.lootUnitPrice[i]).Sum().ToString("N0"), h);
        // Killing the stage-10 boss and waiting 1 s must leave stage 11 saved, so the restart
        // shows it.
        dm.setStage(10);
        p.cmd("gui dmg Enemy");
        p.wait(1);
        p.restart();
        Assert.Contains("Stage 11", p.show("Canvas/Header/stageTMP"));
    }

    [Fact]
    public void idleReward_paidOnceWhenIdleStampIsOld()
    {
        Play p = new Play().start();
        // Seconds from 1970-01-01 to the local clock's now; an idle stamp 40000 s older than that
        // is written to save00.
        long now = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
        ES2.Save(now - 40000, "save00?tag=idleTime");
        // Within 11 s the idle reward is paid, its dialog shows the amount with thousands
        // separators, and the stamp is moved up to now or later.
        p.wait(11);
        long money = dm.crntMoney.Value;
        Assert.True(money > 0, "no idle reward");
        string d = p.show("Canvas/Dialogs/okDialog");
        Assert.Contains(DBMgr.Instance.getStr("getIdleReward") + " | +" + money.ToString("N0"), d);
        Assert.True(ES2.Load<long>("save00?tag=idleTime") >= now);
        p.ok("okDialog");
        // Once the dialog is closed, 11 more seconds pay nothing and open no dialog.
        p.wait(11);
        Assert.Equal(money, dm.crntMoney.Value);
        Assert.Equal(0, p.dialogs);
    }

    [Fact]
    public void settings_volumesAndShake_savedAndRestored()
    {
        Play p = new Play().start();
        p.tab(5);
        // Sliders print their value to two decimals; sound starts at 0.50.
        Assert.Contains("soundSlider: slider 0.50", p.show(Page5));
        // Sound 0.2, music 0.8 and camera shake off must come back after a restart, both on the
        // page and in AudioMgr's volumes.
        p.cmd("slide " + Page5 + "soundSlider 0.2");
        p.cmd("slide " + Page5 + "bgmSlider 0.8");
        p.tap(Page5 + "shakeTgl");
        Assert.False(ViewModel.Instance.shakeCam.Value);
        p.restart();
        p.tab(5);
        string s = p.show(Page5);
        Assert.Contains("soundSlider: slider 0.20", s);
        Assert.Contains("bgmSlider: slider 0.80", s);
        Assert.Contains("shakeTgl: [ ]", s);
        Assert.Equal(0.2f, AudioMgr.Instance.soundVol, 3);
        Assert.Equal(0.8f, AudioMgr.Instance.bgmVol, 3);
        Assert.False(ViewModel.Instance.shakeCam.Value);
    }

    static void onlyPage(Play p, int i)
    {
        // Splits show's output into non-empty lines; there must be at least one, and every line
        // under Canvas/Pages must lie under Page i.
        string[] lines = p.show("Canvas/Pages").Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.NotEmpty(lines);
        Assert.All(lines, l => Assert.StartsWith("Canvas/Pages/Page" + i + "/", l));
    }

    [Fact]
    public void menuTabs_showTheirPage_andTutorialPagesSelectTabs()
    {
        Play p = new Play().start();
        // Each tab must show its page alone; the loop ends on tab 0.
        foreach (int i in new[] { 1, 2, 3, 4, 5, 0 })
        {
            p.tab(i);
            onlyPage(p, i);
        }
        // Opening tutorial page Page2, labelled 3, also selects Tab2 and menu page 2; its next
        // button goes on to Page3 and tab 3, and closing leaves the tutorial empty.
        p.tap("Canvas/Tutorial/Base/Index/Btn2");
        Assert.Contains("Page2/ja: チュートリアル 3", p.show("Canvas/Tutorial"));
        Assert.Contains("Tab2: [x]", p.show("Canvas/Tabs"));
        onlyPage(p, 2);
        p.tap("Canvas/Tutorial/Base/Page2/nextBtn");
        Assert.Contains("Page3/ja: チュートリアル 4", p.show("Canvas/Tutorial"));
        Assert.Contains("Tab3: [x]", p.show("Canvas/Tabs"));
        onlyPage(p, 3);
        p.tap("Canvas/Tutorial/Base/Page3/closeBtn");
        Assert.Equal("", p.show("Canvas/Tutorial"));
    }

    [Fact]
    public void review_askedOnceAtBossWin_answerSaved()
    {
        Play p = new Play().start();
        // Beating the stage-10 boss brings the review dialog 0.2 s later, its OK button labelled
        // with reviewSure.
        dm.setStage(10);
        p.cmd("gui dmg Enemy");
        p.wait(0.2f);
        Assert.Contains("reviewDialog/Btns/okBtn/Label: " + DBMgr.Instance.getStr("reviewSure"), p.show("Canvas/Dialogs"));
        // Answering with cancelBtn closes it and still sets the review flag, so after a restart
        // the stage-20 boss win shows its "+25" message with no dialog.
        p.ok("reviewDialog", "cancelBtn");
        Assert.Equal(0, p.dialogs);
        Assert.True(SaveMgr.Instance.getReviewFlag());
        p.restart();
        dm.setStage(20);
        p.cmd("gui dmg Enemy");
        p.wait(0.2f);
        Assert.Contains("+25", p.show("Canvas/MsgPnl"));
        Assert.Equal(0, p.dialogs);
    }

    [Fact]
    public void debugOverlay_stageMoneyAndDeleteData()
    {
        Play p = new Play();
        // Starts from the title through a typed command instead of p.start().
        p.cmd("tap Title/startBtn");
        int frames = EngineLoop.frameCount;
        // Ten seconds step 240 frames, i.e. 24 frames per second, which the overlay prints as
        // "GUI: 24FPS".
        p.wait(10);
        Assert.Equal(240, EngineLoop.frameCount - frames);
        Assert.Contains("GUI: 24FPS", p.show(""));
        // An overlay button that does not exist answers "not found: " followed by its name.
        Assert.Contains("not found: nosuchbutton", p.cmd("gui nosuchbutton"));
        int stage = dm.crntStage.Value;
        p.cmd("gui +1F");
        Assert.Equal(stage + 1, dm.crntStage.Value);
        p.cmd("gui \u22121F");
        Assert.Equal(stage, dm.crntStage.Value);
        p.debug("maxMoney andStone");
        Assert.Equal(DataMgr.maxMoney, dm.crntMoney.Value);
        Assert.Equal(DataMgr.maxStone, dm.crntStone[0].Value);
        Assert.Equal(DataMgr.maxStone, dm.crntStone[1].Value);
        // After 4 s the save00 and save02 files exist; delData then quits and removes all four
        // save files.
        p.wait(4);
        Assert.True(File.Exists(p.save("save00")) && File.Exists(p.save("save02")));
        p.debug("delData");
        Assert.True(EngineLoop.quit);
        Assert.All(new[] { "save00", "save01", "save02", "save03" }, f => Assert.False(File.Exists(p.save(f)), f));
    }
}
