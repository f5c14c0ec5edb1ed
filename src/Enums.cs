// Shared enums. StatType and UgType follow LangData's stats0-19 and ug0-18 rows, which the names are read by.
public enum StatType
{
    heroAtk,
    heroMhp,
    heroSpd,
    heroRegen,
    heroAtkRate,
    heroMhpRate,
    heroCriRate,
    heroCriDmg,
    mimicCap,
    mimicSpd,
    mimicPow,
    mimicCapRate,
    sellRate,
    atkSklDmg,
    atkSklChargeTime,
    atkSklStoneRate,
    healSklChargeTime,
    powSklDuration,
    regenRate,
    enemyMhpRate
}

public enum UgType
{
    ugHeroAtk,
    ugHeroMhp,
    ugHeroSpd,
    ugHeroRegen,
    ugHeroAtkRate,
    ugHeroMhpRate,
    ugHeroCriRate,
    ugHeroCriDmg,
    ugMimicCap,
    ugMimicSpd,
    ugMimicPow,
    ugMimicCapRate,
    ugSellRate,
    ugAtkSklDmg,
    ugAtkSklChargeTime,
    ugAtkSklStoneRate,
    ugHealSklChargeTime,
    ugPowSklDuration,
    ugRein
}

// Index 0 is the red stone, 1 the free blue stone, 2 the bought blue stone that consumeStone spends first.
public enum StoneType { red, iap_free, iap_paid }

public enum SklType { heal, powUp, dmg, clct, zeroCD }

public enum CostType { money, loot, stone, rein }

// LangData's name cells hold the languages in this order.
public enum LangType { ja, en }

public enum ActorType { hero, company }

public enum AdType { money, stone }

// The sound indexes that AudioMgr.requestSfx is called with.
public enum SfxType { click, hit, clct, defeat, sell, fire, heal, powUp }
