// The rules the jobs rest on: DataMgr, CostAttr, SaveMgr and TimeMgr's state flow.
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a fresh Play with its own temporary data folder, and test parallelization is
/// disabled, so the static managers belong to one game at a time.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Reads DataMgr.Instance on every use, so it always points at the manager of the game started
    /// most recently.
    /// </summary>
    static DataMgr dm => Play.dm;

    /// <summary>
    /// Boots the title scene, taps start and steps frames until GameMgr exists. Most tests drop the
    /// returned Play because they reach game state through the static dm.
    /// </summary>
    static Play game() => new Play().start();

    [Fact]
    public void upgradeCost_isCubicInMoney_cappedAndTakenByDefaultUpgrades()
    {
        game();
        // The expected costs rise by 4, 9, 16 and 25 between levels 0 and 4 (100, 104, 113, 129,
        // 154), so they grow faster than linearly, reaching 605 at level 10.
        Assert.Equal(new long[] { 100, 104, 113, 129, 154, 605 }, new[] { 0, 1, 2, 3, 4, 10 }.Select(dm.tCalcMoneyCost));
        // A very high level returns the fixed cap rather than the formula's value.
        Assert.Equal(DataMgr.maxMoneyCost, dm.tCalcMoneyCost(5000));
        Assert.Equal(104, dm.tBagCapCost(1));
        dm.setStatsLv(UgType.ugHeroMhp, 3);
        // At level 3 the next cost of ugHeroMhp equals tCalcMoneyCost(3) = 129, and no stones are
        // needed.
        CostAttr c = dm.getNextCost(UgType.ugHeroMhp);
        Assert.Equal(129, c.moneyCost);
        Assert.All(c.stoneCost, n => Assert.Equal(0, n));
        dm.setStatsLv(UgType.ugHeroSpd, 2);
        // ugHeroSpd and ugHealSklChargeTime do not follow the default curve. The value 2621440000
        // is larger than int.MaxValue, so moneyCost must hold long values.
        Assert.Equal(80000, dm.getNextCost(UgType.ugHeroSpd).moneyCost);
        dm.setStatsLv(UgType.ugHealSklChargeTime, 18);
        Assert.Equal(2621440000, dm.getNextCost(UgType.ugHealSklChargeTime).moneyCost);
    }

    [Fact]
    public void upgradeLimit_isTheHighestReachableLevel()
    {
        game();
        var limits = new Dictionary<UgType, int>
        {
            { UgType.ugHeroSpd, 10 }, { UgType.ugHeroRegen, 999 }, { UgType.ugHeroCriRate, 50 }, { UgType.ugHeroCriDmg, 85 },
            { UgType.ugMimicCap, 796 }, { UgType.ugMimicSpd, 10 }, { UgType.ugMimicPow, 4 }, { UgType.ugSellRate, 100 },
            { UgType.ugAtkSklChargeTime, 15 }, { UgType.ugAtkSklStoneRate, 15 }, { UgType.ugHealSklChargeTime, 20 },
            { UgType.ugPowSklDuration, 140 }, { UgType.ugHeroAtk, DataMgr.maxUgLv },
        };
        foreach (var l in limits)
        {
            // Writes the level straight into the reactive value, which skips both the cost and the
            // limit. The check is true one level below the limit and false at it.
            dm.heroUgLv[(int)l.Key].Value = l.Value - 1;
            Assert.True(dm.tCheckUpgradeLim(l.Key), l.Key + " below its limit");
            dm.heroUgLv[(int)l.Key].Value = l.Value;
            Assert.False(dm.tCheckUpgradeLim(l.Key), l.Key + " at its limit");
        }
        dm.setMoney(DataMgr.maxMoney);
        // Even with maximum money, an upgrade at its limit is refused, and the level and money
        // stay unchanged.
        Assert.False(dm.incUgLv(UgType.ugMimicPow));
        Assert.Equal(4, dm.getUgLv(UgType.ugMimicPow));
        Assert.Equal(DataMgr.maxMoney, dm.crntMoney.Value);
    }

    [Fact]
    public void stones_spendBoughtOnesFirst_andCheckCountsFreeAndBought()
    {
        game();
        dm.setStone(1, 30);
        dm.setStone(2, 20);
        // checkStone(1, n) counts indexes 1 and 2 together (30 + 20 = 50), while checkStone(2, n)
        // counts index 2 only.
        Assert.True(dm.checkStone(1, 50));
        Assert.False(dm.checkStone(1, 51));
        Assert.False(dm.checkStone(2, 21));
        // Taking 25 drains index 2 first (20), then the remaining 5 come from index 1, which
        // leaves 25.
        dm.consumeStone(StoneType.iap_free, 25);
        Assert.Equal(new[] { 0, 25, 0 }, dm.crntStone.Select(x => x.Value));
        dm.setStone(2, 50);
        dm.consumeStone(StoneType.iap_free, 10);
        // Index 2 now covers the whole 10 (50 becomes 40), and index 1 is untouched.
        Assert.Equal(new[] { 0, 25, 40 }, dm.crntStone.Select(x => x.Value));
        dm.setStone(0, 5);
        dm.consumeStone(StoneType.red, 3);
        Assert.Equal(new[] { 2, 25, 40 }, dm.crntStone.Select(x => x.Value));
    }

    [Fact]
    public void lootBag_refusesWhenFull_andCapsEachKindAtCapacity()
    {
        game();
        // The requested 150 is clamped to the bag capacity of 100, which fills the bag.
        dm.setLoot(0, 150, true);
        Assert.Equal(100, dm.lootQty[0].Value);
        Assert.True(dm.isFull.Value);
        dm.addLoot(1);
        // While the bag is full, adding loot is refused, and kind 1 keeps -1, the value a new game
        // starts with.
        Assert.Equal(-1, dm.lootQty[1].Value);
        Assert.Equal(100, dm.crntCap.Value);
        dm.setLoot(0, 99);
        Assert.False(dm.isFull.Value);
        // Dropping kind 0 to 99 frees one place, so one unit of kind 1 fits and the bag is full
        // again.
        dm.addLoot(1);
        Assert.Equal(1, dm.lootQty[1].Value);
        Assert.True(dm.isFull.Value);
    }

    [Fact]
    public void sales_payQtyTimesUnitPriceAtSellRate_andSkipLockedKinds()
    {
        game();
        dm.setLoot(0, 10, true);
        dm.setLoot(2, 7, true);
        dm.setLoot(3, 4, true);
        // At the base sell rate the unit prices are 20, 60 and 80 for kinds 0, 2 and 3.
        Assert.Equal(10 * 20 + 7 * 60 + 4 * 80, dm.crntPrice.Value);
        dm.lockLoot(3, true);
        Assert.Equal(10 * 20 + 7 * 60, dm.crntPrice.Value);
        // A locked kind is left out of crntPrice, and selling it does nothing.
        dm.sellLoot(3);
        Assert.Equal(4, dm.lootQty[3].Value);
        Assert.Equal(0, dm.crntMoney.Value);

        dm.setStatsLv(UgType.ugSellRate, 2);
        // updateStats recomputes the sell-rate stat from the new level. At level 2 each unit price
        // triples: 60 becomes 180 and 20 becomes 60.
        dm.updateStats(UgType.ugSellRate, StatType.sellRate);
        Assert.Equal(180, dm.lootUnitPrice[2]);
        dm.sellLoot(2);
        Assert.Equal(7 * 180, dm.crntMoney.Value);
        Assert.Equal(0, dm.lootQty[2].Value);
        // sellAllLoot returns what it paid (10 × 60) and skips locked kind 3. The 4 locked units
        // are then all that is left in the bag.
        Assert.Equal(10 * 60, dm.sellAllLoot());
        Assert.Equal(7 * 180 + 10 * 60, dm.crntMoney.Value);
        Assert.Equal(4, dm.lootQty[3].Value);
        Assert.Equal(4, dm.crntCap.Value);
    }

    [Fact]
    public void checkpoint_isTheFirstStageOfItsBlockOfTen()
    {
        game();
        // Each stage maps to the first stage of its block of ten: 27 and 30 both go to 21, 10 goes
        // to 1, and 11 stays at 11.
        foreach (var (from, to) in new[] { (1, 1), (10, 1), (11, 11), (27, 21), (30, 21), (101, 101) })
        {
            dm.setStage(from);
            dm.restartFromCheckPoint();
            Assert.Equal(to, dm.crntStage.Value);
        }
    }

    [Fact]
    public void progress_countsBestStageCompanionsSlotsKeptUpgradesAndRebirths()
    {
        game();
        Assert.Equal(1 + 4, dm.tCalcProg());
        dm.bestStage.Value = 21;
        dm.hireNextCompany();
        Assert.Equal(1 + 2 + 4 + 4, dm.tCalcProg());
        dm.lvUpActor(dm.comAAList[0]);
        dm.addSlot();
        dm.setStatsLv(UgType.ugHeroRegen, 3);
        dm.setStatsLv(UgType.ugHeroAtk, 5);
        dm.setStatsLv(UgType.ugRein, 2);
        Assert.Equal(11 + 4 + 4 + 3 + 16, dm.tCalcProg());
        // The reactive crntProg holds the same total of 38 that tCalcProg computes.
        Assert.Equal(38, dm.crntProg.Value);
    }

    [Fact]
    public void costAttr_checkFailsIfAnyResourceIsShort_andPayIsAllOrNothing()
    {
        game();
        CostAttr c = new CostAttr();
        c.addMoneyCost(100);
        c.addStoneCost(0, 10);
        c.addMatCost(2, 3);
        // In each row exactly one resource is one short. The check must fail, and payCost must
        // then take nothing at all.
        foreach (var (money, red, loot) in new[] { (99, 10, 3), (100, 9, 3), (100, 10, 2) })
        {
            dm.setMoney(money);
            dm.setStone(0, red);
            dm.setLoot(2, loot, true);
            Assert.False(c.checkCost());
            c.payCost();
            Assert.Equal(money, dm.crntMoney.Value);
            Assert.Equal(red, dm.crntStone[0].Value);
            Assert.Equal(loot, dm.lootQty[2].Value);
            // Clears kind 2 so the next row's setLoot starts from an empty kind.
            dm.setLoot(2, 0);
        }
        dm.setMoney(500);
        dm.setStone(0, 50);
        dm.setLoot(2, 3);
        Assert.True(c.checkCost());
        c.payCost();
        // A full payment takes each part once: 500 − 100, 50 − 10 and 3 − 3.
        Assert.Equal(400, dm.crntMoney.Value);
        Assert.Equal(40, dm.crntStone[0].Value);
        Assert.Equal(0, dm.lootQty[2].Value);
    }

    [Fact]
    public void saves_rotateThroughTheThreeSlots_andDropOneStartedMidSave()
    {
        Play p = game();
        TimeMgr.Instance.isWorking = false;
        for (int s = 2; s <= 5; s++)
        {
            dm.setStage(s);
            // The second call starts while the first save is still running and is dropped. Without
            // that, each stage would use two slots.
            SaveMgr.Instance.safeSaveData();
            SaveMgr.Instance.safeSaveData();
            // Gives the save time to finish before the next stage. The slots rotate 2, 3, 1, 2 for
            // stages 2 to 5, which leaves 4, 5 and 3 in slots 1 to 3.
            p.wait(0.5f);
        }
        // A new game loads slot 1, so saving goes on from slot 2.
        Assert.Equal(new[] { 4, 5, 3 }, new[] { 1, 2, 3 }.Select(i => ES2.Load<int>("save0" + i + "?tag=crntStage")));
    }

    [Fact]
    public void load_withoutSave_givesNewGameDefaults()
    {
        game();
        Assert.Equal(1, dm.crntStage.Value);
        Assert.Equal(1, dm.bestStage.Value);
        Assert.Equal(0, dm.crntMoney.Value);
        // Every loot kind starts at -1, not 0.
        Assert.All(dm.lootQty, q => Assert.Equal(-1, q.Value));
        Assert.All(dm.crntStone, q => Assert.Equal(0, q.Value));
        Assert.All(dm.heroUgLv, q => Assert.Equal(0, q.Value));
        Assert.Equal(new[] { 10, 90, 100 }, new[] { StatType.heroAtk, StatType.heroMhp, StatType.mimicCap }.Select(dm.getHeroStatsVal));
        Assert.Equal(1, dm.crntSlotNum.Value);
        Assert.Equal(0, dm.unlockedComNum.Value);
        Assert.True(ViewModel.Instance.shakeCam.Value);
        Assert.Equal(0.5f, AudioMgr.Instance.soundVol);
        Assert.Equal(0.5f, AudioMgr.Instance.bgmVol);
        Assert.Equal(LangType.ja, GameMgr.Instance.crntLang);
    }

    [Fact]
    public void timeMgr_goesInitReadyBattle_thenNextStageOrCheckpoint()
    {
        // The game is not started through start(), so the states set off by the tap can still be
        // recorded.
        Play p = new Play();
        p.cmd("tap Title/startBtn");
        List<TimeMgr.State> seen = new List<TimeMgr.State>();
        TimeMgr.Instance.crntState.Subscribe(seen.Add);
        p.wait(0.5f);
        // The first recorded value is Wait, the state the game is in when the subscription is
        // made.
        Assert.Equal(new[] { TimeMgr.State.Wait, TimeMgr.State.Init, TimeMgr.State.Ready, TimeMgr.State.Battle }, seen);

        seen.Clear();
        // Killing the enemy moves the game on to stage 2 by way of nextBattle.
        p.cmd("hold Canvas/Header/ChestBtn");
        p.cmd("gui dmg Enemy");
        p.wait(4);
        Assert.Equal(new[] { TimeMgr.State.EnemyDead, TimeMgr.State.nextBattle, TimeMgr.State.Ready, TimeMgr.State.Battle }, seen);
        Assert.Equal(2, dm.crntStage.Value);

        seen.Clear();
        dm.setStage(14);
        p.debug("dmgHero");
        // After the hero dies at stage 14, endBattle sends the game back to 11, the checkpoint of
        // that block.
        p.wait(5);
        Assert.Equal(new[] { TimeMgr.State.HeroDead, TimeMgr.State.endBattle, TimeMgr.State.Ready, TimeMgr.State.Battle }, seen);
        Assert.Equal(11, dm.crntStage.Value);
    }
}
