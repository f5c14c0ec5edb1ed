/*
 * Keeps the game's shared state in one scene-wide instance: money, stones, loot counts, upgrade
 * levels, derived stats, companions, stage and both combatants' HP, mostly as UniRx reactive
 * properties that other code observes. Upgrade levels in heroUgLv turn into stats through
 * calcStats. Deployed companions add a separate bonus in comStatsVal, and the "WithCom" getters
 * sum the two. Loot counts change through tSetLootQty, and checkLootTotal then recomputes crntCap
 * and crntPrice; the crntCap subscription made in Start keeps isFull in step. Awake must run
 * before any access through Instance, and every element of the reactive arrays must be assigned
 * before the indexing methods here read `.Value`.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

// アイテム名("us", "id" 等々)や、コスト( "円", "回数" 等々)や単位("/sec"とか)の文字列は、すべてDataMgrが制御するべきもの
// 他のクラスなどは、DataMgrから文字列を参照させること
public class DataMgr : MonoBehaviour
{
    //static DataMgr
    private static DataMgr instance = null;
    /// <summary>
    /// Returns the instance kept by Awake; it is null until the first DataMgr has woken.
    /// </summary>
    public static DataMgr Instance 
    {
        get { return instance; }
    }
    
    // maxNums
    public static int maxStatsTyp = System.Enum.GetNames( typeof( StatType ) ).Length;
    /// <summary>
    /// Array sizes come from the count of enum names, and arrays are indexed by casting an enum
    /// value to int, so each enum's values must run 0..n-1 without gaps.
    /// </summary>
    public static int maxUgTyp = System.Enum.GetNames( typeof( UgType ) ).Length;
    public static int maxStoneTyp = System.Enum.GetNames(typeof(StoneType)).Length;
    /// <summary>
    /// Must equal the 20 entries of dropLootRate, because getRandomLootIndex takes up to this many
    /// rates from that list.
    /// </summary>
    public static int maxLootTyp = 20;
    public static int maxLootQty = 9999;
    /// <summary>
    /// maxMoney caps crntMoney and the loot price totals; maxMoneyCost caps what tCubicFormula
    /// returns.
    /// </summary>
    public static long maxMoney = 999999999999;
    public static long maxMoneyCost = 999999999;
    public static int maxStone = 999999999;
    public static int maxMatQty = 999999999;

    /// <summary>
    /// maxStage bounds setStage; maxUgLv bounds setStatsLv and is the default ceiling in
    /// tCheckUpgradeLim.
    /// </summary>
    public static int maxStage = 99999;
    public static int maxUgLv = 9999;
    public static int maxStatsVal = 999999999;

    /// <summary>
    /// maxDmgNum caps skill damage, maxHeroHp caps getHeroMhpWithCom, and maxEnemyHp caps setEnemy.
    /// </summary>
    public static int maxDmgNum = 999999999;
    public static int maxHeroHp = 999999999;
    public static long maxEnemyHp = 999999999999;

    /// <summary>
    /// maxComNum sizes the companion persistence arrays and limits both slots and hires;
    /// maxActorRank stops lvUpActor.
    /// </summary>
    public static int maxComNum = 10;
    public static int maxActorLv = 8;
    public static int maxActorRank = 7;
    
    //現在の所持金
    public LongReactiveProperty crntMoney;

    //プレイヤーと敵のHP
    [HideInInspector]
    public IntReactiveProperty heroCHP;//current
    /// <summary>
    /// Enemy HP pair: setEnemy sets the maximum and refills the current value, dmgEnemy lowers the
    /// current value, and reaching zero reports enemyDied.
    /// </summary>
    [HideInInspector]
    public LongReactiveProperty enemyMHP;
    [HideInInspector]
    public LongReactiveProperty enemyCHP;

    //概要：Mimicの現在の荷物
    [HideInInspector]
    public IntReactiveProperty crntCap;
    /// <summary>
    /// crntPrice is the sale value of unlocked loot only, while crntCap counts locked items too;
    /// both are written only by checkLootTotal.
    /// </summary>
    [HideInInspector]
    public LongReactiveProperty crntPrice;
    /// <summary>
    /// Written only by the crntCap subscription in Start.
    /// </summary>
    [HideInInspector]
    public BoolReactiveProperty isFull;    

    //概要：敵の攻撃力
    public int enemyAtk;

    //概要：ドロップアイテムごとの出現比率
    private static List<int> dropLootRate = new List<int>() { 9,9,9,8,8,7,7,6,6,5,5,4,4,3,3,2,2,1,1,1};// dropLootRate.count = 20

    //概要：リインカネで0に戻る強化項目
    private static List<UgType> reinResetUgs = new List<UgType>()
    {
        UgType.ugHeroAtk,
        UgType.ugHeroMhp,
        UgType.ugHeroSpd,
        UgType.ugHeroCriRate,
        UgType.ugHeroCriDmg,
        UgType.ugMimicCap,
        UgType.ugMimicSpd,
        UgType.ugMimicPow,
        UgType.ugMimicCapRate,
        UgType.ugSellRate,
        UgType.ugHealSklChargeTime,
        UgType.ugPowSklDuration
    };

    //概要：リインカネで維持される強化項目
    private static List<UgType> reinKeepUgs = new List<UgType>()
    {
        UgType.ugHeroRegen,
        UgType.ugHeroAtkRate,
        UgType.ugHeroMhpRate,
        UgType.ugAtkSklDmg,
        UgType.ugAtkSklChargeTime,
        UgType.ugAtkSklStoneRate
    };

    //ドロップ抽選用のインデックス表
    private List<int> dropLootRandomIndex = new List<int>();

    //概要：所持ストーン
    public IntReactiveProperty[] crntStone = new IntReactiveProperty[ maxStoneTyp ];

    //概要：現在のステージ
    public IntReactiveProperty crntStage = new IntReactiveProperty(1);

    //概要：各強化項目のレベル
    public IntReactiveProperty[] heroUgLv = new IntReactiveProperty[ maxUgTyp ];

    //概要：各強化項目のレベルから計算で算出する現在のステータス
    public IntReactiveProperty[] heroStatsVal = new IntReactiveProperty[ maxStatsTyp ];

    //概要：コンパニオンによるステータス加算値
    public IntReactiveProperty[] comStatsVal = new IntReactiveProperty[ maxStatsTyp ];

    //概要：パワーアップスキルの発動状態
    [HideInInspector]
    public BoolReactiveProperty heroPowUp = new BoolReactiveProperty(false);

    //概要：ミミックパワーアップスキルの発動状態
    [HideInInspector]
    public BoolReactiveProperty mimicPowUp = new BoolReactiveProperty(false);

    //概要：パワーアップスキルの長さ
    [HideInInspector]
    public float heroPowUpDur = 10f;

    //概要：ミミックパワーアップスキルの長さ
    [HideInInspector]
    public float mimicPowUpDur = 30f;
    
    //概要：最高到達ステージ　注意：リインカネ時にはリセットされないこと
    [HideInInspector]
    public IntReactiveProperty bestStage = new IntReactiveProperty(1);

    // 現在までの累積進捗経過
    public IntReactiveProperty crntProg = new IntReactiveProperty(0);

    //概要：装備スロット数
    [HideInInspector]
    public IntReactiveProperty crntSlotNum = new IntReactiveProperty(1);

    //概要：雇われているコンパニオンが何番目まで（0:未だ誰も雇っていない、1:0番のコンパニオンは雇われている、というふうにインデックスを数えた形で）
    [HideInInspector]
    public IntReactiveProperty unlockedComNum = new IntReactiveProperty(0);
    
    //概要：各アイテムの所持数
    [HideInInspector]
    public IntReactiveProperty[] lootQty = new IntReactiveProperty[maxLootTyp];

    //概要：各アイテムのロック状態 true=ロック
    [HideInInspector]
    public bool[] lootLockFlg = new bool[maxLootTyp];

    //概要：各アイテムの単価
    [HideInInspector]
    public int[] lootUnitPrice = new int[maxLootTyp];

    //概要：雇用済みコンパニオンのリスト
    [HideInInspector]
    public List<ActorAttr> comAAList = new List<ActorAttr>();

    //概要：コンパニオンのランクのリスト
    public int[] comLvList = new int[ maxComNum ];
   
    //概要：コンパニオンの出動状態のリスト
    [HideInInspector]
    public bool[] comDplyFlgList = new bool[maxComNum];

    /// <summary>
    /// Singleton setup: the first DataMgr to wake claims the instance, and any later one destroys
    /// its whole GameObject, not just the component.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    void Start()
    {
        // ReactiveProperty emits its current value on subscribe and again on each change, so
        // isFull is recalculated immediately and after every checkLootTotal. While capacity is
        // zero or negative the update is skipped and isFull keeps its last value.
        crntCap.Subscribe(x =>
        {
            if (getHeroStatsValWithCom(StatType.mimicCap) > 0)
                isFull.Value = (x >= getHeroStatsValWithCom(StatType.mimicCap));
        });

        // getRandomLootIndex draws an index below the sum of the first few rates (at most 100 for
        // all 20) and uses it to index this list, so the list must hold at least that many
        // entries.
        dropLootRandomIndex = GameMgr.Instance.tGetRandomIndex(dropLootRate, 0);
    }

    //概要：リインカネ時のパラメータのリセット
    public void reinParams()
    {
        // The stage is assigned directly rather than through setStage, so bestStage keeps its
        // value across reincarnation.
        crntStage.Value = 1;
        crntMoney.Value = 0;
        // Each setLoot call clears one slot and recomputes the totals, leaving crntCap at 0 after
        // the loop.
        for ( int i = 0; i < maxLootTyp; ++i )
        {
            setLoot(i, 0);
        }
        //増える引継ぎ資源数はtGetReinReward内で設定しているので変更したければそちらを編集 
        setStone((int)StoneType.red, tGetReinReward(), true);

        // Runs after the red-stone reward, which reads tCalcProg. Neither this reset nor the
        // following ugRein increment has happened yet, so the reward counts the previous
        // reincarnation total.
        tReinUpgrades();
        //+1補正
        heroUgLv[(int)UgType.ugRein].Value += 1;

        // The reincarnation panel is refreshed only after the ugRein level has been raised, so it
        // shows the new count.
        ViewModel.Instance.updateReinUgPnl();
        TimeMgr.Instance.initForBattle();
    }

    /// <summary>
    /// Used after a defeat: it moves back to the stage checkpoint, refills HP and removes loot
    /// objects still in the scene.
    /// </summary>
    public void resetTempParams()
    {
        restartFromCheckPoint();
        fullHealHero();
        EntityMgr.Instance.clearLootList();
    }

    //ゲッタ系
    //----------------------------------------------------------

    public int getUgLv( UgType ugType )
    {
        return heroUgLv[ (int)ugType ].Value;
    }

    public string getUgLvStr( UgType ugType )
    {
        return tGetUgLvWithUnit( ugType );
    }

    public int getHeroStatsVal( StatType sType )
    {
        // Hero-only value without the companion bonus; getStatsValStr and several skills read
        // stats this way.
        int num = heroStatsVal[ (int)sType ].Value;

        return num;
    }
    
    public int getHeroStatsValWithCom( StatType sType )
    {
        // Plain int addition, with no cap or overflow check.
        int num = heroStatsVal[ (int)sType ].Value + comStatsVal[(int)sType].Value;

        return num;
    }

    // とりあえず主人公だけで良い
    public int getHeroMhpWithCom()
    {
        // Max HP is base plus companion bonus, raised by a percentage. For example, 200 HP and a
        // combined rate of 50 give 200 * 0.5 = 100 more, so 300.
        int num = heroStatsVal[ (int)StatType.heroMhp ].Value;
        num += comStatsVal[ (int)StatType.heroMhp ].Value;

        int mhpRate = heroStatsVal[ (int)StatType.heroMhpRate ].Value;
        mhpRate += comStatsVal[ (int)StatType.heroMhpRate ].Value;
        // Rates of zero or below skip the scaling entirely, so a negative rate never lowers max
        // HP.
        if( mhpRate > 0 )
        {
            // The double-to-int cast and the addition both sit inside checked, so either one
            // overflowing throws, and the catch pins the result to maxHeroHp.
            try
            {
                double f = mhpRate * 0.01;
                double num2 = num * f;
                num = checked( num + (int)num2 );
                if(num > maxHeroHp)
                {
                    num = maxHeroHp;
                }
            }
            catch
            {
                num = maxHeroHp;
            }
        }

        return num;
    }

    // とりあえず主人公だけで良い
    public int getHeroRegenWithCom()
    {
        // Base regen comes from the hero stat only, while the percentage combines hero and
        // companion regenRate. For example, regen 7 with rate 10 adds CeilToInt(0.7) = 1, so the
        // result is 8.
        int num = heroStatsVal[ (int)StatType.heroRegen ].Value;
        int regenRate = heroStatsVal[ (int)StatType.regenRate ].Value;
        regenRate += comStatsVal[ (int)StatType.regenRate ].Value;
        if( regenRate > 0 )
        {
            float f = regenRate * 0.01f;
            num += Mathf.CeilToInt( num * f );
        }

        return num;
    }

    //備考：ステータスの値を単位付きの文字列で返す
    public string getStatsValStr( StatType sType )
    {
        // Formats the hero-only value, without the companion bonus, through tParamToStr and then
        // appends the unit.
        string str = tParamToStr( sType, getHeroStatsVal(sType) );
        
        str += tGetStatsUnit( sType );

        return str;
    }

    public int getComStatsVal( StatType sType )
    {
        int crntVal = comStatsVal[ (int)sType ].Value;

        return crntVal;
    }

    //備考：強化項目のレベルを直接設定する
    public void setStatsLv( UgType ugType, int num )
    {
        // The condition also catches num == maxUgLv, but Clamp's upper bound is inclusive, so that
        // value is logged and then stored unchanged. Only the level is written; the matching
        // heroStatsVal entry stays stale until updateStats or updateAllStats runs.
        if( num < 0 || maxUgLv <= num )
        {
            Debug.Log( "stats " + ugType + " is out of range:" + num );
            num = Mathf.Clamp( num, 0, maxUgLv );
        }
        heroUgLv[ (int)ugType ].Value = num;
    }

    /// <summary>
    /// 次のコストを算出して表示用の文字列にする
    /// </summary>
    public string getNextCostStr( UgType ugType )
    {
        // Reincarnation has no cost. The label depends only on the stage passing 100, the same
        // test incUgLv uses.
        if(ugType == UgType.ugRein)
        {
            //101で露出
            if(crntStage.Value > 100)
            {
                return "Go!";
            }
            return "Available\nfrom Stage 101";
        }

        // The limit is checked first, so a maxed item shows a label and no cost is ever computed
        // for it.
        if(!( tCheckUpgradeLim( ugType ) ))
            return "Max Lv";

        return getNextCost( ugType ).getCostStr();
    }

    /// <summary>
    /// 次のコストを算出
    /// </summary>
    public CostAttr getNextCost(UgType ugType)
    {
        // Each branch adds its own cost mix to a fresh CostAttr. ugHeroSpd, for example, doubles
        // per level: level 0 costs 2^1 * 10000 = 20000, and level 3 costs 160000.
        CostAttr costAt = new CostAttr();
        int lv = heroUgLv[(int)ugType].Value;

        // The cubic money cost from tCalcMoneyCost is used only by the default branch.
        long moneyCost = tCalcMoneyCost(lv);
        // The stone cost is 50 + 25 * lv, for example 150 at level 4. Every stone-priced branch
        // charges it in iap_free stones.
        int stoneCost = tCalcStoneCost(lv);

        //強化項目ごとに加算
        switch (ugType)
        {
            //主人公パラメータ(money)
            case UgType.ugHeroSpd:
                //指数関数倍
                costAt.addMoneyCost(Mathf.RoundToInt(Mathf.Pow(2, (lv + 1)) * 10000));
                break;
            //主人公パラメータ(stone)
            case UgType.ugHeroRegen:
                //動的に消耗一種
                costAt.addStoneCost( (int)StoneType.iap_free, stoneCost );
                //終盤は静的にもストーン２つ
                if(lv >= 100)
                {
                    // From level 100 a red-stone charge is added on top: 1 at level 100 and 51 at
                    // level 150.
                    costAt.addStoneCost( (int)StoneType.red, ( lv - 99 ) );
                }
                break;

            // Both critical upgrades take material indices and quantities from paired DB lists.
            // The loop length follows the index list, so the quantity list must be at least as
            // long.
            case UgType.ugHeroCriRate:
                List<int> idxL1 = DBMgr.Instance.getCriCostIndex(lv);
                List<int> qtyL1 = DBMgr.Instance.getCriCostQty(lv);
                for (int i = 0; i < idxL1.Count; ++i)
                {
                    costAt.addMatCost(idxL1[i], qtyL1[i]);
                }
                break;

            case UgType.ugHeroCriDmg:
                List<int> idxL2 = DBMgr.Instance.getCriCostIndex(lv);
                List<int> qtyL2 = DBMgr.Instance.getCriCostQty(lv);
                for (int i = 0; i < idxL2.Count; ++i)
                {
                    costAt.addMatCost(idxL2[i], qtyL2[i]);
                }
                break;

            // Uses the same cubic formula as the default money cost.
            case UgType.ugMimicCap:
                costAt.addMoneyCost(tBagCapCost(lv));
                break;
                
            case UgType.ugMimicPow:
                // 10^(lv+4) coins: 10000 at level 0. The limit of 4 stops paying at level 3, which
                // costs 10^7.
                costAt.addMoneyCost(tBagPowCost(lv));
                break;

            // 2^(lv+1) * 2500: 5000 at level 0 and 2,560,000 at level 9, the last level below the
            // limit of 10.
            case UgType.ugMimicSpd:
                //指数関数倍
                costAt.addMoneyCost( Mathf.RoundToInt( Mathf.Pow( 2, ( lv + 1 ) ) * 2500 ) );

                break;

            // Sell rate is paid in loot materials, the same way as the critical upgrades but from
            // separate DB tables.
            case UgType.ugSellRate:
                List<int> idxL = DBMgr.Instance.getSellRateCostIndex(lv);
                List<int> qtyL = DBMgr.Instance.getSellRateCostQty(lv);
                for (int i = 0; i < idxL.Count; ++i)
                {
                    costAt.addMatCost( idxL[i], qtyL[i] );
                }
                break;
                
            case UgType.ugHeroAtkRate:
                //動的に消耗一種
                costAt.addStoneCost( (int)StoneType.iap_free, stoneCost );

                //終盤は静的にもストーン２つ
                if(lv >= 100)
                {
                    // Same late red-stone surcharge as regen: lv - 99 stones from level 100.
                    costAt.addStoneCost( (int)StoneType.red, ( lv - 99 ) );
                }

                break;

            case UgType.ugHeroMhpRate:
                //動的に消耗一種
                costAt.addStoneCost( (int)StoneType.iap_free, stoneCost );

                //終盤は静的にもストーン２つ
                if(lv >= 100)
                {
                    // Same late red-stone surcharge as regen: lv - 99 stones from level 100.
                    costAt.addStoneCost( (int)StoneType.red, ( lv - 99 ) );
                }
                break;


            //スキルパラメータ(Heal Spd)
            case UgType.ugHealSklChargeTime:
                //指数関数倍
                costAt.addMoneyCost( (long)Mathf.Pow( 2, ( lv + 1 ) ) * 5000 );
                // The float power is cast to long before multiplying, so the result is computed as
                // a long. For example, level 19, the last payable level, costs 2^20 * 5000 =
                // 5,242,880,000.
                break;

            //スキルパラメータ(Atk dmg)
            case UgType.ugAtkSklDmg:
                //動的に消耗一種
                costAt.addStoneCost( (int)StoneType.iap_free, stoneCost );

                //終盤は静的にもストーン２つ
                if(lv >= 20)
                {
                    // From level 20 the red stones grow in steps of 10: 10 at level 20 and 60 at
                    // level 25.
                    costAt.addStoneCost( (int)StoneType.red, ( lv - 19 ) * 10 );
                }
                break;

            //スキルパラメータ(Atk Spd)
            case UgType.ugAtkSklChargeTime:
                //動的に消耗一種
                costAt.addStoneCost( (int)StoneType.iap_free, stoneCost );

                //終盤は静的にもストーン２つ
                if(lv >= 10)
                {
                    // From level 10 the red stones grow in steps of 20: 20 at level 10 and 100 at
                    // level 14, the last level below the limit of 15.
                    costAt.addStoneCost( (int)StoneType.red, ( lv - 9 ) * 20 );
                }
                break;

            //スキルパラメータ(Atk Stone rate)
            case UgType.ugAtkSklStoneRate:
                //動的に消耗一種
                costAt.addStoneCost( (int)StoneType.iap_free, stoneCost );

                //終盤は静的にもストーン２つ
                if(lv >= 10)
                {
                    // Same schedule as the skill charge time: 20 red stones at level 10, growing
                    // by 20 per level.
                    costAt.addStoneCost( (int)StoneType.red, ( lv - 9 ) * 20 );
                }
                break;

            // Every UgType not listed above, including ugHeroAtk and ugHeroMhp, is priced with the
            // cubic money cost; calcAtkAndMhpCost depends on those two landing here.
            default:
                costAt.addMoneyCost(moneyCost);
                break;
            
        }

        return costAt;
    }
    
    /// <summary>
    /// Any call that leaves HP at or below zero reports heroDied, including a call made while HP is
    /// already zero.
    /// </summary>
    public void dmgPlayer( int dmg )
    {
        heroCHP.Value -= dmg;
        if ( 0 >= heroCHP.Value )
        {
            heroCHP.Value = 0;
            TimeMgr.Instance.heroDied();
        }
    }

    /// <summary>
    /// Loot spawns in proportion to the share of max HP the hit removes, and this happens before HP
    /// is reduced. For example, at stage 20 dropNum is 30 and max HP is 5630, so a hit of 563 gives
    /// a rate of 0.1 and 3 loot. Clamp01 limits an overkill hit to the full 30.
    /// </summary>
    public void dmgEnemy( int dmg )
    {
        int dropNum = tCalcDropLootNum();
        float rate = Mathf.Clamp01( (float)dmg / enemyMHP.Value );
        int num = Mathf.CeilToInt( dropNum * rate );

        EntityMgr.Instance.createLootObj( num );

        enemyCHP.Value -= dmg;
        if( 0 >= enemyCHP.Value )
        {
            enemyCHP.Value = 0;
            TimeMgr.Instance.enemyDied();
        }
    }

    //回復
    public void healPlayer( int num )
    {
        // The result is clamped to zero, then to max HP including companions, then to maxStatsVal,
        // in that order.
        heroCHP.Value += num;
        if(0 >= heroCHP.Value)
        {
            heroCHP.Value = 0;
        }
        if(getHeroMhpWithCom() < heroCHP.Value)
        {
            heroCHP.Value = getHeroMhpWithCom();
        }
        if(maxStatsVal < heroCHP.Value)
        {
            heroCHP.Value = maxStatsVal;
        }
    }

    public float getHpRate()
    {
        return ( (float)heroCHP.Value / getHeroMhpWithCom() );
    }

    /// <summary>
    /// Uses capacity including companions, the same test addLoot applies.
    /// </summary>
    public bool checkBagHasSpace()
    {
        return ( crntCap.Value < getHeroStatsValWithCom( StatType.mimicCap ) );
    }

    //概要：ドロップアイテムを所持品に追加
    public void addLoot( int index, int num = 1 )
    {
        //容量が一杯なら追加しない
        if(crntCap.Value >= getHeroStatsValWithCom( StatType.mimicCap ))
        {
            return;
        }

        // The full check runs only before adding, so a multi-item add can push the total past
        // capacity. For example, capacity 100 with 99 held plus 5 added gives 104. tSetLootQty
        // caps only the single item's count.
        tSetLootQty( index, num, true );

        // Recomputes crntCap, which in turn refreshes isFull through the subscription made in
        // Start.
        checkLootTotal();
    }

    //備考：個数指定は１個ずつにして回数分のランダム取得とする
    public void addRandomLoot( int qty = 1 )
    {
        // Each draw goes through addLoot separately, so later draws are dropped once the bag
        // fills.
        for ( int i = 0; i < qty; ++i )
        {
            addLoot( getRandomLootIndex(), 1 );
        }
    }

    //備考：ロック状態をboolで変更
    public void lockLoot( int index, bool isLocked )
    {
        // Locking changes crntPrice only. Locked items still count toward crntCap.
        if ( index < 0 || lootLockFlg.Length <= index )
        {
            Debug.Log( "wrong index:" + index );
            return;
        }
        lootLockFlg[ index ] = isLocked;
        checkLootTotal();
    }

    public bool getlockFlg( int index )
    {
        if ( index < 0 || lootLockFlg.Length <= index )
        {
            Debug.Log( "wrong index:" + index );
            return false;
        }

        return lootLockFlg[ index ];
    }

    //備考：特定アイテムの売却
    public void sellLoot( int index )
    {
        // An out-of-range index is logged and then clamped, so the nearest valid item is sold: -1
        // sells item 0 and 25 sells item 19.
        if ( index < 0 || lootQty.Length <= index )
        {
            Debug.Log( "wrong index:" + index );
            index = Mathf.Clamp( index, 0, lootQty.Length - 1 );
        }

        // Locked items are left untouched. The long product of quantity and unit price goes to
        // setMoney, which caps the balance at maxMoney.
        if( !(lootLockFlg[ index ]) )
        {
            //在庫数×単価を売却額として加算
            setMoney( (long)lootQty[ index ].Value * lootUnitPrice[ index ], true );

            //売り払ったアイテムは0個にする
            tSetLootQty( index, 0 );

            //合計数を更新
            checkLootTotal();
        }
    }

    //概要：アイテムの所有数取得
    public int getLootQty( int index )
    {
        // Same clamping as sellLoot, so a bad index returns the count of the nearest valid item.
        if ( index < 0 || lootQty.Length <= index )
        {
            Debug.Log( "wrong index:" + index );
            index = Mathf.Clamp( index, 0, lootQty.Length - 1 );
        }

        return lootQty[index].Value;
    }

    //概要：ロックされていないアイテムの価額の合計算出＆ロック/ロック解除したアイテムの数量も含めた合計数更新
    public void checkLootTotal()
    {
        // Negative quantities are skipped for both totals.
        int lootTotal = 0;
        long price = 0;
        for ( int i = 0; i < lootQty.Length; ++i )
        {
            if ( 0 > lootQty[ i ].Value )
            {
                continue;
            }

            if ( !( lootLockFlg[ i ] ) )
            {
                // オーバーフロー対策
                try
                {
                    // The int product is inside checked too, so either the product or the sum
                    // overflowing sets the price to maxMoney.
                    price = checked( price + ( lootQty[ i ].Value * lootUnitPrice[ i ] ) );
                }
                catch
                {
                    price = maxMoney;
                }
            }

            // Counted whether locked or not, so locked items keep taking up bag space.
            lootTotal = lootTotal + lootQty[ i ].Value;
        }

        crntCap.Value = lootTotal;
        crntPrice.Value = price;
    }

    //備考：空き容量
    public int getBagSpace()
    {
        // Becomes negative when a multi-item addLoot has pushed the bag past capacity.
        return ( getHeroStatsValWithCom( StatType.mimicCap ) - crntCap.Value );
    }

    //備考：アイテムの売却
    public long sellAllLoot()
    {
        // Each unlocked item is set to 0 through tSetLootQty, which leaves negative counts as they
        // are. If the sum overflows, outMoney becomes maxMoney and that item's reset is skipped
        // because the throw comes first.
        long outMoney = 0;
        //備考：ロックされていないアイテムの数と価額を取得＆売却
        for ( int i = 0; i < lootQty.Length; ++i )
        {
            if( !( lootLockFlg[ i ] ) )
            {
                // オーバーフロー対策
                try
                {
                    //売却対象のアイテムの単価と所持数から売却額算出
                    if(lootQty[ i ].Value > 0)
                    {
                        outMoney = checked( outMoney + ( lootUnitPrice[ i ] * lootQty[ i ].Value ) );
                    }

                    //売り払ったアイテムは0個にする
                    tSetLootQty( i, 0 );
                }
                catch
                {
                    outMoney = maxMoney;
                }
            }
        }

        //現在の所持金に算出した売却額を加算＆表示更新
        setMoney( outMoney, true );

        //ごっそり売り払ったので在庫0表示＆売却UI非表示
        checkLootTotal();
        // Returns the computed sum, which setMoney may have capped when adding it to the balance.
        return outMoney;
    }

    //備考：スロット数拡張
    public void addSlot()
    {
        //最大値チェック
        if(crntSlotNum.Value >= maxComNum)
        {
            return;
        }

        //スロット拡張の処理
        crntSlotNum.Value += 1;

        // No cost is taken here; getSlotCost supplies the price. Each slot adds 4 to progress, so
        // crntProg is refreshed.
        tCalcProg();
    }

    //備考：コンパニオン登用
    public void hireNextCompany()
    {
        //最大値チェック MAXだと登用そのもの不可
        if(unlockedComNum.Value >= maxComNum)
        {
            return;
        }

        // Called before the increment, so the message receives the new companion's index.
        ViewModel.Instance.showHireMsg(unlockedComNum.Value);

        //コンパニオン登録
        ActorAttr aa = new ActorAttr();
        // The new companion starts with 0 as its second value; loadCompany fills that same
        // argument from comLvList.
        aa.setActorAttr(unlockedComNum.Value, 0);
        comAAList.Add(aa);

        ViewModel.Instance.updateComBook();

        //コンパニオン数更新
        unlockedComNum.Value += 1;


        //スロットに空きがあるなら勝手に出動状態にさせる
        if(checkSlotHasSpace())
        {
            // Auto-deploys only when a slot is free; deployActor records the flag for persistence.
            deployActor(aa);
        }

        ViewModel.Instance.updateComBook();

        // Each hire adds 4 to progress.
        tCalcProg();
    }

    //備考：コンパニオンの取得
    public ActorAttr getReservedActor(int index)
    {
        // Returns null for a bad index, so callers must check.
        if( index < 0 || comAAList.Count <= index )
        {
            Debug.Log( "wrong index:" + index );
            return null;
        }
        return comAAList[ index ];
    }

    public string getComName( int index )
    {
        if ( index < 0 || comAAList.Count <= index )
        {
            Debug.Log( "wrong index:" + index );
            return string.Empty;
        }
        return comAAList[ index ].actorName;
    }

    //備考：コンパニオンの出動
    public bool deployActor(ActorAttr aa)
    {
        // Returns false without changes when every slot is in use.
        if (!checkSlotHasSpace())
        {
            return false;
        }

        aa.isDeployed = true;
        // The flag is set before the stats are recomputed, because updateComStat reads isDeployed
        // across comAAList. aa must already be in that list for its bonus to count.
        TimeMgr.Instance.activateActor(aa, true);

        //永続化用
        tSetComDeployFlg(aa);

        //備考：出動状態が変わったのでコンパニオンのステを更新
        updateComStat();

        return true;
    }

    //備考：コンパニオンの非出動
    public void removeActor(ActorAttr aa)
    {
        // Removing needs no slot check. The flag and the stats are updated the same way as in
        // deployActor.
        aa.isDeployed = false;
        TimeMgr.Instance.activateActor(aa, false);

        //永続化用
        tSetComDeployFlg(aa);

        //備考：出動状態が変わったのでコンパニオンのステを更新
        updateComStat();
    }

    //備考：コンパニオンの強化
    public void lvUpActor(ActorAttr aa)
    {
        // The rank rises only below maxActorRank and no cost is taken here. The rank is saved to
        // comLvList either way.
        if(aa.actorRank < maxActorRank)
        {
            aa.rankUpActor();
        }
        
        //永続化用
        tSetComLv(aa);

        //備考：ステータスが変わるので、コンパニオンのステを更新
        updateComStat();
    }

    //備考：強化項目のレベルを１上げる。成功したらtrue
    public bool incUgLv(UgType ugType)
    {
        // Reincarnation only opens a dialog and returns true whether or not the stage allows it;
        // the reset itself starts from the doReincarnation callback.
        if(ugType == UgType.ugRein)
        {
            if(crntStage.Value > 100)
            {
                EntityMgr.Instance.createOkCancelDialog( DBMgr.Instance.getStr( "reinCheck" ), doReincarnation );
            }
            else
            {
                EntityMgr.Instance.createOkDialog( DBMgr.Instance.getStr( "reinNG" ) );
            }
            return true;
        }

        // A false result from the limit or cost checks leaves the level, resources and stats
        // unchanged.
        if(!( tCheckUpgradeLim( ugType ) ))
        {
            return false;
        }

        // The cost is computed from the current level, before the increment below.
        CostAttr costAt = getNextCost(ugType);

        //取得した素材と数量のチェック
        if(!( costAt.checkCost( false ) ))
        {
            // Affordability is checked before payCost, so a failed check never charges a partial
            // cost.
            return false;
        }

        //コストの支払い
        costAt.payCost();

        //チェック終了後は強化項目のLvを１上げて
        heroUgLv[(int)ugType].Value += 1;
        //上がった強化項目から、効果を算出して数値を更新する
        List<StatType> statL = getStatsFromUg( ugType );
        for ( int i = 0; i < statL.Count; ++i )
        {
            Instance.updateStats( ugType, statL[i] );
        }

        //備考：コストの変化をUIに通知
        ViewModel.Instance.updateUgPnls();

        //強化エフェクト
        EntityMgr.Instance.createFxObj( 4, ViewMgr.Instance.getHeroPos(true), 0 );

        // Refreshes crntProg, since kept upgrade levels count toward progress.
        tCalcProg();
        return true;

    }

    public void updateStats(UgType ugType, StatType sType)
    {
        // Overwrites the stat with the formula value for the current level; any earlier value is
        // discarded.
        int lv = heroUgLv[ (int)ugType ].Value;
        int val = calcStats( lv, sType );
        heroStatsVal[ (int)sType ].Value = val;
    }

    //全ステータスの再計算
    public void updateAllStats()
    {
        // Only UgTypes in the two reincarnation lists are recomputed. Entries that map to no stat,
        // such as ugMimicCapRate, change nothing. updateUgPnls runs once per entry, 18 times in
        // all.
        Debug.Log( "updateAllStats called" );
        List<UgType> l = new List<UgType>();
        l.AddRange( reinResetUgs );
        l.AddRange( reinKeepUgs );
        for ( int i = 0; i < l.Count; ++i )
        {
            List<StatType> statL = getStatsFromUg( l[ i ] );
            for ( int j = 0; j < statL.Count; ++j )
            {
                Instance.updateStats( l[ i ], statL[ j ] );
            }
            ViewModel.Instance.updateUgPnls();
        }
    }

    //概要：コンパニオンのステータスを更新
    public void updateComStat()
    {
        //初期化
        for ( int i = 0; i < maxStatsTyp; ++i )
        {
            // All companion bonuses are zeroed before summing, so removed companions stop
            // counting. Companions sharing a stat type add together.
            comStatsVal[ i ].Value = 0;
        }

        // updateATCs runs once, after every deployed companion's stat is added.
        for ( int i = 0; i < comAAList.Count; ++i )
        {
            //備考：出動中のコンパニオンのステを加算
            if ( comAAList[ i ].isDeployed )
            {
                StatType statType = comAAList[ i ].getStatType();
                comStatsVal[ (int)statType ].Value += comAAList[ i ].getStatVal();
            }
        }
        TimeMgr.Instance.updateATCs();
    }

    /// <summary>
    /// Returns an empty string at the upgrade limit. Otherwise it returns the next level's
    /// formatted value and unit wrapped in a rich-text colour tag.
    /// </summary>
    public string referNextStatVal( UgType ugType, StatType sType )
    {
        string tempVal = string.Empty;
        
        //上限に達していなければ次のレベルの値を表示
        if( tCheckUpgradeLim( ugType ) )
        {
            tempVal = tParamToStr( sType, calcStats( getUgLv(ugType ) + 1, sType ) );
            tempVal = "<#00ff66> -> " + tempVal + tGetStatsUnit(sType) + "</color>";
        }

        return tempVal;
    }

    //注意：Lv, 計算式を書き換えるときは、合わせてgetInitStatsValの数値も書き換わっているか確認してください
    public int calcStats( int lv, StatType sType )
    {
        // A pure function of the level, with no reads of game state. This lets referNextStatVal
        // preview lv + 1 and getInitStatsVal compute level 0.
        int outNum = 0;
        // Examples: heroAtk at level 4 is 10 + tSum(4, 5, 3) = 10 + 38 = 48. heroMhp at level 10
        // is 90 + 145 = 235. heroRegen at level 4 is tSum(4, 5, 0.5) = 23.
        switch ( sType )
        {
            //主人公パラメータ(atk)
            case StatType.heroAtk:
                //等差数列の和で算出した場合の計算式
                outNum = 10 + tSum( lv, 5, 3 );
                break;
                
            //主人公パラメータ(mhp)
            case StatType.heroMhp:
                //等差数列の和で算出した場合の計算式
                outNum = 90 + tSum( lv, 10, 1 );
                break;

            //主人公パラメータ(atk up rate)
            case StatType.heroAtkRate:
                // Percentages: level 3 gives 300.
                outNum = lv * 100;
                break;

            //主人公パラメータ(mhp up rate)
            case StatType.heroMhpRate:
                // Percentages: level 5 gives 100.
                outNum = lv * 20;
                break;

            //主人公パラメータ(speed)
            case StatType.heroSpd:
                outNum = lv;
                break;

            //主人公パラメータ(regen)
            case StatType.heroRegen:
                //等差数列の和で算出した場合の計算式
                outNum = tSum( lv, 5, 0.5f );
                break;

            //主人公パラメータ(critical rete)
            case StatType.heroCriRate:
                outNum = lv;
                break;

            //主人公パラメータ(critical damage)
            case StatType.heroCriDmg:
                // Starts at 150, and the level-85 cap gives 1000.
                outNum = 150 + ( lv * 10 );
                break;

            //ミミックパラメータ(cap)
            case StatType.mimicCap:
                // Starts at 100, and the level-796 cap gives 20000.
                outNum = 100 + ( lv * 25 );
                break;

            //ミミックパラメータ(spd)
            case StatType.mimicSpd:
                // This clamp at 10 matches the upgrade limit of 10.
                outNum = lv;
                if(outNum > 10)
                {
                    outNum = 10;
                }
                break;

            //ミミックパラメータ(pow)
            case StatType.mimicPow:
                // Level 0 gives 1 and the level-4 cap gives 9.
                outNum = 1 + ( lv * 2 );
                break;

            //ミミックパラメータ(sell rate)
            case StatType.sellRate:
                // A percentage multiplier used by setLootUnitPrice: 100 at level 0 leaves prices
                // unchanged.
                outNum = 100 + ( lv * 100 );
                break;

            //スキルパラメータ(atk dmg)
            case StatType.atkSklDmg:
                outNum = 100 + lv * 50;
                break;

            //スキルパラメータ(atk spd)
            case StatType.atkSklChargeTime:
                // Stored in tenths of a second: level 0 is 20 (2.0 s), and the level-15 cap gives
                // 5 (0.5 s).
                outNum = 20 - lv;
                break;

            //スキルパラメータ(atk skl stone rate)
            case StatType.atkSklStoneRate:
                outNum = 0 + ( lv );
                break;

            //スキルパラメータ(Heal Spd)
            case StatType.healSklChargeTime:
                // Seconds: 40 at level 0, and the level-20 cap gives 20.
                outNum = 40 - lv;
                break;

            //スキルパラメータ(Pow Duration)
            case StatType.powSklDuration:
                // Seconds: 10 at level 0, and the level-140 cap gives 150.
                outNum = 10 + ( lv );
                break;

            //強化項目に存在しないStatType
            default:
                // Stats with no formula here, such as regenRate and mimicCapRate, always compute
                // to 0.
                outNum = 0;
                break;
        }

        //数値があり得ない時に0を返すためのガード
        if(outNum < 0)
        {
            // Keeps decreasing formulas such as 20 - lv from going below zero at high levels.
            outNum = 0;
        }

        return outNum;
    }

    /// <summary>
    /// 素のStatsセットの返却
    /// </summary>
    public int[]getInitStatsVal()
    {
        // Each StatType's level-0 value, produced by casting array indices back to the enum.
        int[] initStatsVal = new int[maxStatsTyp];
        for ( int i = 0; i < initStatsVal.Length; ++i )
        {
            initStatsVal[ i ] = calcStats( 0, (StatType)i );
        }

        return initStatsVal;
    }

    /// <summary>
    /// 強化項目から対応するステータス項目を取得
    /// </summary>
    public List<StatType> getStatsFromUg( UgType ugType )
    {
        // Maps each UgType to at most one stat. ugRein, ugMimicCapRate and any other unlisted type
        // return an empty list, so callers' update loops do nothing for them.
        List<StatType> cnstL = new List<StatType>();

        //対象の項目から各パラメータ項目を算出する処理
        switch (ugType)
        {
            case UgType.ugHeroAtk:
                cnstL.Add(StatType.heroAtk);
                break;
            case UgType.ugHeroMhp:
                cnstL.Add(StatType.heroMhp);
                break;
            case UgType.ugHeroSpd:
                cnstL.Add(StatType.heroSpd);
                break;
            case UgType.ugHeroRegen:
                cnstL.Add(StatType.heroRegen);
                break;
            case UgType.ugHeroCriRate:
                cnstL.Add(StatType.heroCriRate);
                break;
            case UgType.ugHeroCriDmg:
                cnstL.Add(StatType.heroCriDmg);
                break;

            case UgType.ugAtkSklDmg:
                cnstL.Add(StatType.atkSklDmg);
                break;

            case UgType.ugMimicCap:
                cnstL.Add(StatType.mimicCap);
                break;
            case UgType.ugMimicSpd:
                cnstL.Add(StatType.mimicSpd);
                break;
            case UgType.ugMimicPow:
                cnstL.Add(StatType.mimicPow);
                break;
            case UgType.ugSellRate:
                cnstL.Add(StatType.sellRate);
                break;

            case UgType.ugHeroAtkRate:
                cnstL.Add(StatType.heroAtkRate);
                break;
                
            case UgType.ugHeroMhpRate:
                cnstL.Add(StatType.heroMhpRate);
                break;
            
            case UgType.ugHealSklChargeTime:
                cnstL.Add(StatType.healSklChargeTime);
                break;

            case UgType.ugAtkSklChargeTime:
                cnstL.Add(StatType.atkSklChargeTime);
                break;

            case UgType.ugAtkSklStoneRate:
                cnstL.Add(StatType.atkSklStoneRate);
                break;

            case UgType.ugPowSklDuration:
                cnstL.Add(StatType.powSklDuration);
                break;
        }

        return cnstL;
    }

    public CostType getCostTypeFromUg(UgType ugType)
    {
        // Anything not listed counts as money, matching the money branches of getNextCost.
        CostType cnst = CostType.money;

        switch (ugType)
        {
            case UgType.ugHeroCriRate: cnst = CostType.loot; break;
            case UgType.ugHeroCriDmg: cnst = CostType.loot; break;

            case UgType.ugHeroSpd: cnst = CostType.money; break;

            case UgType.ugHeroRegen: cnst = CostType.stone; break;

            case UgType.ugSellRate: cnst = CostType.loot; break;

            case UgType.ugHeroAtkRate: cnst = CostType.stone; break;

            case UgType.ugHeroMhpRate: cnst = CostType.stone; break;

            case UgType.ugAtkSklChargeTime: cnst = CostType.stone; break;

            case UgType.ugAtkSklDmg: cnst = CostType.stone; break;

            case UgType.ugAtkSklStoneRate: cnst = CostType.stone; break;

            case UgType.ugRein: cnst = CostType.rein; break;

        }

        return cnst;
    }

    //備考：stg開始時に呼び出す
    public void fullHealHero()
    {
        // Only raises HP; a value already above max HP is left as it is.
        if ( heroCHP.Value < getHeroMhpWithCom() )
        {
            heroCHP.Value = getHeroMhpWithCom();
        }
    }

    public void setEnemy()
    {
        bool isBossEnemy = false;

        // HP grows with the cube of the stage, computed in float and truncated. Stage 1 gives 0 +
        // 1 + 10 = 11, and stage 10 gives 700 + 10 + 10 = 720.
        enemyMHP.Value = (long)( Mathf.Pow( crntStage.Value, 3 ) * 0.7f ) + crntStage.Value + 10;

        //10ステージごとにボス
        if ( crntStage.Value % 10 == 0 )
        {
            // Every tenth stage is a boss with triple HP, so stage 10 has 2160. Boss music starts
            // here.
            enemyMHP.Value *= 3;
            isBossEnemy = true;
            AudioMgr.Instance.playBGM( ViewModel.Instance.getBossBgmIndex(), false );
        }

        //最大値チェック
        if(( enemyMHP.Value < 0 ) || maxEnemyHp <= enemyMHP.Value )
        {
            // Very large stages exceed maxEnemyHp, and this check pins the value there; a negative
            // result is also replaced.
            enemyMHP.Value = maxEnemyHp;
        }

        // Each new enemy starts at full HP.
        enemyCHP.Value = enemyMHP.Value;

        //攻撃力
        enemyAtk = tSum( crntStage.Value, 3, 0.1f );

        //描画
        ViewMgr.Instance.startEnemyIdle( isBossEnemy );
    }

    //備考：addNumなら加算、そうでなければ代入
    public void setMoney( long num , bool addNum = false)
    {
        //所持金に足し算
        if ( addNum )
        {
            // Adding or assigning both go through the same clamp to the range [0, maxMoney].
            crntMoney.Value += num;
        }
        else
        {
            crntMoney.Value = num;
        }

        //下限値チェック
        if ( crntMoney.Value < 0 )
        {
            crntMoney.Value = 0;
        }

        //上限値チェック
        if ( maxMoney < crntMoney.Value )
        {
            crntMoney.Value = maxMoney;
        }
    }

    //備考：addNumなら加算、そうでなければ代入
    public void setStone( int index, int num, bool addNum = false )
    {
        // An invalid index is ignored here, while loot methods clamp to the nearest item instead.
        if ( index < 0 || maxStoneTyp <= index )
        {
            Debug.Log( "wrong index:" + index );
            return;
        }

        //所持石に足し算
        if ( addNum )
        {
            crntStone[ index ].Value += num;
        }
        else
        {
            crntStone[ index ].Value = num;
        }

        //下限値チェック
        if ( crntStone[ index ].Value < 0 )
        {
            crntStone[ index ].Value = 0;
        }

        //上限値チェック
        if ( maxStone < crntStone[ index ].Value )
        {
            crntStone[ index ].Value = maxStone;
        }
    }

    //概要：ストーンの消費
    public void consumeStone( StoneType sType, int num )
    {
        // Charges for iap_free draw on iap_paid stones first, matching checkStone, which counts
        // both. For example, paid 30, free 100 and a cost of 50 leave paid 0 and free 80.
        if(sType == StoneType.iap_free)
        {
            int paidIndex = (int)StoneType.iap_paid;
            //先にindex 2 のストーンから消費
            if(crntStone[ paidIndex ].Value > 0)
            {
                if(num <= crntStone[ paidIndex ].Value)
                {
                    crntStone[ paidIndex ].Value -= num;
                    num = 0;
                }
                else
                {
                    num -= crntStone[ paidIndex ].Value;
                    crntStone[ paidIndex ].Value = 0;
                }
            }
        }//指定アイテムで消費
        // There is no index check, so sType must be a valid stone type.
        crntStone[ (int)sType ].Value -= num;

        //下限値チェック
        if(crntStone[ (int)sType ].Value < 0)
        {
            crntStone[ (int)sType ].Value = 0;
        }

        //上限値チェック
        if(maxStone < crntStone[ (int)sType ].Value)
        {
            crntStone[ (int)sType ].Value = maxStone;
        }
    }

    //概要：所持ストーン数の取得
    public int getStone( StoneType sType )
    {
        return crntStone[ (int)sType ].Value;
    }
    
    public void setLoot( int index, int num, bool addNum = false )
    {
        // Changes the quantity and then refreshes crntCap and crntPrice.
        tSetLootQty( index, num, addNum );
        checkLootTotal();
    }

    //概要：アイテムの単価をセットする
    public void setLootUnitPrice()
    {
        // The base price is 20 * (i + 1), scaled by sellRate percent. For example, item 2 has base
        // 60, and a sellRate of 150 makes it 90. This must be rerun after the sell rate changes,
        // and it ends by refreshing crntPrice.
        for ( int i = 0; i < lootUnitPrice.Length; ++i )
        {
            //１つ前のアイテムより20高い
            lootUnitPrice[ i ] = 20 + ( i * 20 );
            //売却レートを反映
            int statsVal = getHeroStatsValWithCom( StatType.sellRate );
            float rate = statsVal * 0.01f;
            lootUnitPrice[ i ] = Mathf.RoundToInt( lootUnitPrice[ i ] * rate );
        }

        checkLootTotal();
    }

    //概要：ドロップアイテムを{9,9,9,8,8,7,7,6,6,5,5,4,4,3,3,2,2,1,1,1}の割合でランダム決定
    public int getRandomLootIndex()
    {
        //最高到達ステージに応じて抽選対象のアイテム数を決める（最大20）
        int max = ( bestStage.Value - 1 ) / 50 + 3;
        // The item pool grows by one item per 50 best stages: best stage 1 allows 3 items, 151
        // allows 6, and 851 or more allows all 20. The integer Range excludes its upper bound, so
        // with 3 items the draw falls in 0..26, the sum of 9 + 9 + 9.
        if(max > maxLootTyp)
        {
            max = maxLootTyp;
        }

        //確率リストのボディを決める
        int maxArrayNum = dropLootRate.Take(max).Sum();

        //確率リストから乱数を取る
        return dropLootRandomIndex[UnityEngine.Random.Range(0, maxArrayNum)];
    }

    //備考：表示するコインエフェクトの数
    public int getCoinObjNum()
    {
        // Uses hero-only capacity without the companion bonus. For example, 45 items in a capacity
        // of 100 give CeilToInt(4.5) = 5 coins.
        float current = Instance.crntCap.Value;
        // A full bag shows 10 coins. A capacity of 0 divides by zero and gives Infinity or NaN.
        float capacity = Instance.heroStatsVal[ (int)StatType.mimicCap ].Value;
        float coinNum = current / capacity * 10;
        return Mathf.CeilToInt( coinNum );
    }

    //備考：crntStage番号の増減
    public void setStage( int num, bool addNum = false )
    {
        //ステージ番号に足し算
        if(addNum)
        {
            crntStage.Value += num;
        }
        else//ステージ番号に代入
        {
            crntStage.Value = num;
        }

        //最大値チェック
        if(crntStage.Value < 1 || maxStage <= crntStage.Value)
        {
            // Stages outside 1..maxStage are pulled back into range.
            crntStage.Value = Mathf.Clamp(crntStage.Value, 1, maxStage);
        }
        if (crntStage.Value > bestStage.Value)
        {
            // bestStage only ever rises. reinParams writes crntStage directly, so best is kept.
            bestStage.Value = crntStage.Value;
        }
    }

    //概要：敗北した際にステージ最初からではなく１０の位で切って再開
    public void restartFromCheckPoint( )
    {
        // Returns to the first stage of the current block of ten. Stage 37 goes to 31, stage 31
        // stays, and a defeat at boss stage 30 goes back to 21.
        int goBack = 1 + ( ( crntStage.Value - 1 ) / 10 * 10 );
        setStage( goBack );
    }


    /// <summary>
    /// 概要：スキル発動処理：返り値はクールダウン時間
    /// </summary>
    public float useSkl(SklType sType)
    {
        // A skill that cannot fire returns 0 as its cooldown.
        float defaultCd = 0;
        float dur = 0;

        switch (sType)
        {
            case SklType.heal:

                //死体にヒールは掛けられない
                if(instance.heroIsAlive())
                {
                    // The cooldown comes from the hero-only heal stat, without the companion
                    // bonus.
                    defaultCd = getHeroStatsVal( StatType.healSklChargeTime );

                    fullHealHero();
                    AudioMgr.Instance.requestSfx( (int)SfxType.heal, false );
                    EntityMgr.Instance.createFxObj( 2, ViewMgr.Instance.getHeroPos( true ), 0 );
                }
                else
                {
                    ViewModel.Instance.showTips("いまは使えない");
                }
                break;

            case SklType.powUp:

                //死体には掛けられない
                if(instance.heroIsAlive())
                {
                    defaultCd = 180;

                    // ReactiveProperty skips a value equal to the current one, so setting false
                    // first makes subscribers see a new true when the skill is recast while still
                    // active.
                    if(heroPowUp.Value)
                    {
                        heroPowUp.Value = false;
                    }

                    heroPowUp.Value = true;

                    AudioMgr.Instance.requestSfx( (int)SfxType.powUp, false );
                    //持続時間取得
                    dur = getHeroStatsVal( StatType.powSklDuration );
                    EntityMgr.Instance.createPowUpFxObj( ViewMgr.Instance.getHeroPos( true ), dur );
                }
                else
                {
                    ViewModel.Instance.showTips("いまは使えない");
                }
                break;

            case SklType.dmg:

                //死体にダメージは与えられない
                if(instance.enemyIsAlive())
                {
                    TimeMgr.Instance.resetFireTimer();

                    ViewMgr.Instance.animFireBall();
                    EntityMgr.Instance.createFxObj( 1, ViewMgr.Instance.getEnemyPos(true), 0 );


                    //クールダウン
                    defaultCd = getHeroStatsVal( StatType.atkSklChargeTime ) * 0.1f;
                    dur = defaultCd;

                    //ダメージ計算
                    int baseDmg;
                    try
                    {
                        // Damage is attack times atkSklDmg percent, including the companion bonus.
                        // For example, attack 200 at 150% gives 300. The checked cast throws on
                        // out-of-range values, and the catch uses maxDmgNum.
                        float baseDmgF = PlayerMgr.Instance.getHeroAtk(1);
                        float overAllDmgF = baseDmgF * getHeroStatsValWithCom( StatType.atkSklDmg ) * 0.01f;
                        baseDmg = checked( (int)overAllDmgF );
                        if(baseDmg > maxDmgNum)
                        {
                            baseDmg = maxDmgNum;
                        }
                        baseDmg = GameMgr.calcRandomParam( baseDmg );

                    }
                    catch
                    {
                        baseDmg = maxDmgNum;
                    }
                    // Goes through dmgEnemy, so the skill also spawns loot in proportion to the
                    // damage.
                    dmgEnemy( baseDmg );

                    AudioMgr.Instance.requestSfx( (int)SfxType.fire, false );
                    EntityMgr.Instance.createPopupText( "<#FF0000>" + baseDmg, ViewMgr.Instance.getEnemyPos(true) + Vector3.up * -0.2f );

                    //低確率でストーン
                    //Atk Skl Stn Rate
                    if(getHeroStatsValWithCom( StatType.atkSklStoneRate ) >= tDice( 100 ))
                    {
                        // tDice returns 1..100, so a stone rate of 5 succeeds 5 times in 100. The
                        // integer Range gives an argument from 1 to 5.
                        EntityMgr.Instance.createStoneObj( UnityEngine.Random.Range( 1, 6 ) );
                    }

                }
                else
                {
                    ViewModel.Instance.showMsg(DBMgr.Instance.getStr("noEnemy")); 
                }

                
                break;

            case SklType.clct:
                //クールタイム
                defaultCd = mimicPowUpDur;

                // The cooldown equals the fixed 30-second mimicPowUpDur rather than an upgraded
                // stat.
                TimeMgr.Instance.changeChestSpd( 14, 0.25f );

                // Same false-then-true step as powUp, so a recast notifies subscribers again.
                if(mimicPowUp.Value)
                {
                    mimicPowUp.Value = false;
                }

                mimicPowUp.Value = true;

                AudioMgr.Instance.requestSfx( (int)SfxType.powUp, false );

                dur = mimicPowUpDur;
                EntityMgr.Instance.createMimicFxObj( ViewMgr.Instance.getChestPos(false) + Vector3.down * 2.5f, dur );
                break;

            case SklType.zeroCD:
                // Uses a fixed 240-second cooldown and resets every skill through ViewModel.
                defaultCd = 240;
                ViewModel.Instance.completeAllSkl();
                break;
        }

        return defaultCd;
    }

    /// <summary>
    /// リインカネ確認ダイアログのコールバック
    /// </summary>
    public bool doReincarnation( bool isOk )
    {
        // Returns true whether confirmed or cancelled. Only on OK does it start the flash
        // coroutine, which runs on this MonoBehaviour.
        bool isFlow = true;
        if(isOk)
        {
            StartCoroutine( ViewModel.Instance.doReinFlash() );
            return isFlow;
        }

        return isFlow;
    }

    //概要：【広告】MONEYを取得
    public long calcAdMoney()
    {
        // Base 2000, plus six times half the next attack and HP costs, plus four times the money
        // cost at the current progress. For example, both at level 0 give 100 + 100 → 100 * 6 =
        // 600, and progress 10 gives 605 * 4 = 2420, so the total is 5020.
        long outMoney = 2000;
        //備考：攻撃力と体力の強化コストが高くなるので重みづけ
        outMoney += calcAtkAndMhpCost() * 6;
        //備考：プレイ進行度に応じたお金コストで重みづけ
        outMoney += tCalcMoneyCost( tCalcProg() ) * 4;
        //備考：オーバーフロー対策
        if(outMoney > maxMoney)
        {
            outMoney = maxMoney;
        }
        return outMoney;
    }

    //備考：攻撃力と体力の強化コストの合計
    private long calcAtkAndMhpCost()
    {
        long outCost = 0;
        outCost = outCost + getNextCost( UgType.ugHeroAtk ).moneyCost;
        outCost = outCost + getNextCost( UgType.ugHeroMhp ).moneyCost;
        //備考：半分
        outCost = outCost / 2;

        return outCost;
    }

    //概要：【広告】STONEを取得
    public int calcAdStone()
    {
        // 80 plus progress, capped at 250, so progress 170 or more reaches the cap. tCalcProg also
        // refreshes crntProg.
        int outStone = 80 + tCalcProg();
        //備考：上限250
        if(outStone > 250)
        {
            outStone = 250;
        }

        return outStone;
    }
    //概要：【広告】MONEYを取得
    public void getAdMoney()
    {
        // Adds to the balance through setMoney, so maxMoney still applies.
        instance.setMoney( calcAdMoney(), true );
    }
    //概要：【広告】STONEを取得
    public void getAdStone()
    {
        // Ad stones go into iap_free, which consumeStone spends after iap_paid.
        instance.setStone( (int)StoneType.iap_free, calcAdStone(), true );
    }

    public void updateProg() {
    }

    //概要：限定数量以上の持ち物ならbool返す
    public bool checkMoney( long num )
    {
        //判定するまでもない制限なら判定しない
        if (num == 0)
        {
            // A zero requirement always passes.
            return true;
        }

        //在庫数が使用数量以上か
        return ( crntMoney.Value >= num );
    }

    //概要：限定数量以上の持ち物ならbool返す
    public bool checkStone( int index, int num )
    {
        if ( index < 0 || maxStoneTyp <= index )
        {
            Debug.Log( "wrong index:" + index );
            return false;
        }

        int qty = crntStone[ index ].Value;
        //index 1 の時は index 2 の分も合わせて判定する
        if( index == (int)StoneType.iap_free )
        {
            // The free-stone check counts paid stones too, matching consumeStone's spending order.
            // For example, 30 paid plus 100 free count as 130.
            qty = crntStone[ (int)StoneType.iap_free ].Value + crntStone[ (int)StoneType.iap_paid ].Value;
        }

        //判定するまでもない制限なら判定しない
        if ( num == 0 )
        {
            return true;
        }

        //在庫数が使用数量以上か
        return ( qty >= num );
    }

    //概要：限定数量以上の持ち物ならbool返す
    public bool checkMat( int index, int num )
    {
        // Invalid material indices fail the check instead of being clamped.
        if ( index < 0 || maxLootTyp <= index )
        {
            Debug.Log( "wrong index:" + index );
            return false;
        }

        //判定するまでもない制限なら判定しない
        if ( num == 0 )
        {
            return true;
        }

        //在庫数が使用数量以上か
        return ( lootQty[ index ].Value >= num );
    }

  //概要：存命確認
  public bool heroIsAlive()
  {
    return ( heroCHP.Value > 0 );
  }

  //概要：存命確認
  public bool enemyIsAlive()
  {
    return ( enemyCHP.Value > 0 );
  }

  //概要：出動中コンパニオンの数がスロット数を下回るかチェック
  public bool checkSlotHasSpace()
  {
    //出動させているコンパニオンの数の取得
    var numOfDeployedActor = comAAList.Count( x => x.isDeployed );
       
    //出動数より多ければスロットに空きありのフラグを返す
    return ( crntSlotNum.Value > numOfDeployedActor );
  }

  //備考：スロット拡張に必要なコスト取得
  public CostAttr getSlotCost()
  {
    // Every extra slot costs a flat 50 red stones.
    var costAt = new CostAttr();
    //スロット数
    costAt.addStoneCost((int)StoneType.red, 50);
    
    return costAt;
  }

  //備考：コンパニオン登用に必要なコスト取得
  public CostAttr getHireCost()
  {
    // The first hire costs 100 iap_free stones. After that the cost is 50 + 10 * hired in red
    // stones: 60 for the second hire and 80 for the fourth.
    var costAt = new CostAttr();

    //登用が0(登用はじめて)ならindex 1 のストーンが必要
    if ( unlockedComNum.Value == 0 ) costAt.addStoneCost( (int)StoneType.iap_free, 100 );

    //2人目以降は人数に応じて増加
    else                      costAt.addStoneCost( (int)StoneType.red, 50 + 10 * unlockedComNum.Value );

    return costAt;
  }

  //備考：コンパニオンをロード
  public void loadCompany()
  {
    // Rebuilds companions from the saved count, ranks and deploy flags. It appends without
    // clearing comAAList, so it belongs on an empty list. When more saved flags are set than
    // crntSlotNum allows, deployActor refuses the later ones.
    for(int i = 0; i < unlockedComNum.Value; ++i)
    {
        var aa = new ActorAttr();
        aa.setActorAttr(i, comLvList[i]);
        comAAList.Add(aa);
        if(comDplyFlgList[i])
        {
            deployActor(aa);
        }
    }

    ViewModel.Instance.updateComBook();
  }

  //備考：アイテム所持数の設定
  private void tSetLootQty( int index, int num, bool addNum = false )
  {
    // Same clamping as sellLoot: a bad index changes the nearest valid item.
    if ( index < 0 || lootQty.Length <= index )
    {
        Debug.Log( "wrong index:" + index );
        index = Mathf.Clamp( index, 0, lootQty.Length - 1 );
    }
    // A negative count is left alone on assignment and on a zero add. Otherwise it is reset to 0
    // before adding, so -3 plus 5 gives 5.
    if ( lootQty[ index ].Value < 0 )
    {
        //負の所持数は加算時にだけ0に戻す
        if ( !addNum )
        {
            return;
        }

        if ( num == 0 )
        {
            return;
        }
        lootQty[ index ].Value = 0;
    }

    //所持数に足し算
    if ( addNum )
    {
        lootQty[ index ].Value += num;
    }
    else
    {//所持数を変更
        lootQty[ index ].Value = num;
    }
    //最大値
    if( lootQty[index].Value > getHeroStatsValWithCom( StatType.mimicCap ) )
    {
      // The cap is per item at the bag capacity including companions, so assigning 150 with
      // capacity 100 stores 100. The bag total is not capped here.
      lootQty[ index ].Value = getHeroStatsValWithCom( StatType.mimicCap );
    }
  }

    /// <summary>
    /// 概要：ドロップ系の計算式まとめ
    /// </summary>
    public int tCalcDropLootNum()
    {
        // 10 plus the stage, capped at 180 from stage 170 on; dmgEnemy scales this by each hit's
        // share of max HP.
        int outInt = 10 + crntStage.Value;

        //生成数オーバーフロー対策
        if(outInt > 180)
        {
            outInt = 180;
        }

        return outInt;
    }
    
    private void tSetComLv( ActorAttr aa )
    {
        // The actor's UID indexes the persistence arrays; an out-of-range UID is logged and
        // nothing is saved.
        int index = aa.getUID();
        if ( index < 0 || maxComNum <= index )
        {
            Debug.Log( "wrong UID:" + index );
            return;
        }
        comLvList[ index ] = aa.getActorRank();
    }

    private void tSetComDeployFlg( ActorAttr aa )
    {
        int index = aa.getUID();
        if ( index < 0 || maxComNum <= index )
        {
            Debug.Log( "wrong index:" + index );
            return;
        }
        // Saves the deploy flag that loadCompany reads back.
        comDplyFlgList[ index ] = aa.isDeployed;
    }

    //概要：容量強化のコスト（三次式）
    public long tBagCapCost(int lv)
    {
        // Identical to tCalcMoneyCost: 100 at level 0 and 605 at level 10.
        return tCubicFormula(lv, 2, 99, 2, -3, 1, 6);
    }
    
    //概要：パワー強化のコスト
    public int tBagPowCost(int lv)
    {
        //指数倍
        return (int)Mathf.Pow( 10, lv + 4 );
    }

    //概要：素材コスト
    public int tCalcMatCost(int lv)
    {
        // A linear material count: level 3 needs 30.
        return lv * 10;
    }

    //概要：ストーンコスト
    public int tCalcStoneCost(int lv)
    {
        // Shared by every stone-priced upgrade in getNextCost: 50 at level 0 and 150 at level 4.
        return 50 + (lv * 25);
    }

    //概要：お金コスト（三次式）
    public long tCalcMoneyCost(int lv)
    {
        return tCubicFormula(lv, 2, 99, 2, -3, 1, 6);
    }

    //概要：プレイ進行度の高さ　高いほどクリア難易度の高さ 現在は、Stgと各Ugをそのまま足してるけど、
    //今後はそれぞれに予め倍を掛けておいた方が、ユーザに迎合して理解しやすくなると思う
    public int tCalcProg()
    {
        // Progress is 1 + (best - 1) / 10, plus 4 per hire, 4 per companion rank point, 4 per
        // slot, the kept upgrade levels, and 8 per reincarnation. For example, best 55, 2 hires
        // with ranks 1 and 0, 1 slot, kept levels 12 and 1 reincarnation give 1 + 5 + 8 + 4 + 4 +
        // 12 + 8 = 42.
        int outInt = 1;
        outInt = outInt + ( ( bestStage.Value - 1 ) / 10 );
        
        outInt = outInt + ( unlockedComNum.Value * 4 );
        for(int i = 0; i < unlockedComNum.Value; ++i)
        {
            outInt = outInt + ( comLvList[ i ] * 4 );
        }

        outInt = outInt + ( crntSlotNum.Value * 4 );

        outInt = outInt + tGetUgProg();

        outInt = outInt + ( heroUgLv[ (int)UgType.ugRein ].Value * 8 );

        //進行度を保持
        crntProg.Value = outInt;
        
        return outInt;
    }

    //概要：コンパニオンのLvUpのコストを返す
    public string tGetActorLvupCostStr( ActorAttr aa )
    {
        // The limit test reads getActorRank while the cost uses getActorLv. A maxed actor's text
        // drops the "LvUp" prefix entirely.
        string str = "LvUp\n";

        //次の段階が存在するなら
        if(aa.getActorRank() < maxActorRank)
        {
            CostAttr costAt = tGetActorLvupCost( aa.getActorLv() );
            str = str + costAt.getCostStr();
        }
        else
        {
            str = "Max Lv";
        }

        return str;
    }

    public CostAttr tGetActorLvupCost( int crntLv )
    {
        CostAttr costAt = new CostAttr();

        // 50 red stones per current level: level 3 costs 150.
        costAt.addStoneCost( (int)StoneType.red, crntLv * 50 );

        return costAt;
    }

    /// <summary>
    /// 以下、都度記載したくない処理
    /// </summary>



    //概要：三次式の計算
    private long tCubicFormula( int lv, int lvOffset, double init, double a , double b, double c, double deno )
    {
        // x = lv + offset, and the cost is init + (a*x^3 + b*x^2 + c*x) / deno. The call used here
        // at level 0 gives x = 2 and (16 - 12 + 2) / 6 = 1, so 100; level 1 gives 104. The powers
        // are multiplied as long before conversion to double.
        long pow3Lv = lv + lvOffset;
        double num1 =  pow3Lv * pow3Lv * pow3Lv;
        double num2 =  pow3Lv * pow3Lv;
        double num3 =  pow3Lv;

        double formulaCost = init + ( a * num1 + b * num2 + c * num3 ) / deno;

        //備考：上限で抑制する
        if(formulaCost > maxMoneyCost)
        {
            // The cap keeps high-level costs at maxMoneyCost.
            formulaCost = maxMoneyCost;
        }
        
        return (long)formulaCost;
    }
    
    //概要：等差数列の和でlv時のsumを取得
    private int tSum( int lv, int init, float diff )
    {
        // The sum of lv terms that start at init and grow by diff, floored. For example, tSum(4,
        // 5, 3) = 4 * 0.5 * (10 + 9) = 38, and level 0 gives 0.
        float sum = lv * 0.5f * ( ( 2 * init ) + ( ( lv - 1 ) * diff ) ) ;
        //負数にしない
        if(sum < 0)
        {
            sum = 0;
        }
        return Mathf.FloorToInt( sum );
    }

    /// <summary>
    /// 概要：ステータスパネルに数値を入れるためのテーブル
    /// </summary>
    private string tParamToStr(StatType sType, int param)
    {
        string str = string.Empty;
        float tParam = param;

        //ユーザー目線直感調整が必要
        switch(sType)
        {
            //主人公 キャラクター
            case StatType.heroSpd:
                // The raw level becomes seconds: defaultSpd minus lv * spdDelta, shown to two
                // decimals in the current culture.
                tParam = PlayerMgr.Instance.defaultSpd - (tParam * PlayerMgr.Instance.spdDelta);
                str = tParam.ToString( "N2" );
                break;
            
            //0.1秒単位
            case StatType.atkSklChargeTime:
                // Tenths become seconds: 20 shows as "2.0".
                tParam *= 0.1f;
                str = tParam.ToString( "N1" );
                break;
            
            //ミミック
            case StatType.mimicSpd:
                tParam = TimeMgr.Instance.defaultSpd - (tParam * TimeMgr.Instance.spdDelta);
                str = tParam.ToString( "N1" );
                break;

            // Every other stat is shown as its plain integer.
            default:
                str = param.ToString();
                break;
        }

        return str;
    }

    //概要：ug上限判定
    public bool tCheckUpgradeLim(UgType ugType)
    {
        // Upgrading is allowed while the level is below the limit, so each limit is the highest
        // level reachable. The sums evaluate to 50, 85, 796, 100, 15, 15, 20 and 140.
        bool isOk = true;

        int limitLv = 0;

        switch (ugType)
        {
            //HERO SPD
            case UgType.ugHeroSpd:
                limitLv = 10;
                break;

            //HERO REGEN
            case UgType.ugHeroRegen:
                limitLv = 999;
                break;

            //HERO CRI RATE
            case UgType.ugHeroCriRate:
                limitLv = 45 + ( 50 - 45 );
                break;

            //HERO CRI DMG
            case UgType.ugHeroCriDmg:
                limitLv = 80 + ( 85 - 80 );
                break;

            //MIMIC CAP
            case UgType.ugMimicCap:
                limitLv = 750 + ( 796 - 750 );

                break;

            //MIMIC SPD
            case UgType.ugMimicSpd:
                limitLv = 10;
                break;

            //MIMIC POW
            case UgType.ugMimicPow:
                limitLv = 4;
                break;

            //MIMIC BUY RATE
            case UgType.ugSellRate:
                limitLv = 80 + ( 100 - 80 );
                break;

            //SKL ATK SPD
            case UgType.ugAtkSklChargeTime:
                limitLv = 12 + ( 15 - 12 );
                break;

            //SKL ATK STONERATE
            case UgType.ugAtkSklStoneRate:
                limitLv = 12 + ( 15 - 12 );
                break;

            //SKL HEAL SPD
            case UgType.ugHealSklChargeTime:
                limitLv = 15 + ( 20 - 15 );
                break;

            //SKL POW DUR
            case UgType.ugPowSklDuration:
                limitLv = 105 + ( 140 - 105 );
                break;

            default:
                // Unlisted types, ugRein included, fall back to maxUgLv.
                limitLv = maxUgLv;
                break;
        }

        isOk = heroUgLv[(int)ugType].Value < limitLv;

        return isOk;
    }

    //概要：ステータスの単位　statpanel用
    public string tGetStatsUnit( StatType sType )
    {
        // Stats not listed, such as heroAtk, heroMhp, mimicCap and mimicPow, have no unit.
        string str = string.Empty;

        //ユーザー目線直感調整が必要
        switch ( sType )
        {
            //主人公 キャラクター
            case StatType.heroAtkRate:        str = "%"; break;
            
            case StatType.heroMhpRate:        str = "%"; break;

            case StatType.heroSpd:        str = "sec"; break;

            case StatType.heroRegen:        str = "/sec"; break;
            
            case StatType.heroCriRate:        str = "%"; break;
            
            case StatType.heroCriDmg:        str = "%"; break;
            
            case StatType.sellRate:        str = "%"; break;
            
            //ミミック
            case StatType.mimicSpd:        str = "sec"; break;
            
            case StatType.mimicCapRate:        str = "%"; break;

            case StatType.enemyMhpRate:        str = "%down"; break;

            case StatType.atkSklDmg:        str = "%"; break;

            //0.1秒単位
            case StatType.atkSklChargeTime:        str = "sec"; break;

            case StatType.atkSklStoneRate:        str = "%"; break;

            case StatType.regenRate:        str = "%"; break;

            case StatType.healSklChargeTime:        str = "sec"; break;

            case StatType.powSklDuration:        str = "sec"; break;
        }

        return str;
    }

    //概要：値を表示する項目以外では空白にしたいのでフォーマットを整える
    public string tGetUgLvWithUnit( UgType ugType )
    {
        // Level 0 or below shows nothing.
        if ( heroUgLv[ (int)ugType ].Value <= 0 )
        {
            return string.Empty;
        }
        // Concatenates the property object itself, which UniRx's ToString prints as its value.
        // Level 3 then becomes " +3", and ugRein level 2 becomes " x2".
        string str = "" + heroUgLv[ (int)ugType ];

        switch ( ugType )
        {
            //リインカネのみ倍率表記
            case UgType.ugRein:
                str = " x" + str;
                break;

            default:
                str = " +" + str;
                break;
        }
        return str;
    }

    /// <summary>
    /// リインカネ時に対象の強化項目を0に戻す
    /// </summary>
    public void tReinUpgrades()
    {
        // Only the reset list is zeroed, so kept upgrades, bestStage and companions carry over.
        // ugMimicCapRate maps to no stat, so only its level changes.
        List<UgType> l;
        l = reinResetUgs;

        for(int i = 0; i < l.Count; ++i)
        {
            this.heroUgLv[ (int)l[ i ] ].Value = 0;
            List<StatType> statL = getStatsFromUg( l[ i ] );
            for(int j = 0; j < statL.Count; ++j)
            {
                Instance.updateStats( l[ i ], statL[ j ] );
            }
        }

        ViewModel.Instance.updateUgPnls();        
    }

    /// <summary>
    /// リインカネ時の引継ぎ資源数の決めだし
    /// </summary>
    public int tGetReinReward()
    {
        // Twice the progress in red stones, so progress 42 gives 84. It also refreshes crntProg.
        return ( tCalcProg() * 2 );
    }

    //概要：リインカネで維持されるUG合計値
    public int tGetUgProg()
    {
        // Sums the levels that survive reincarnation; tCalcProg adds this total one-for-one.
        List<UgType> l = reinKeepUgs;
        int iRes = 0;
        for(int i = 0; i < l.Count; ++i)
        {
            iRes = iRes + this.heroUgLv[ (int)l[ i ] ].Value;
        }

        return iRes;
    }

    /// <summary>
    /// 1～maxValueの乱数
    /// </summary>
    private int tDice(int maxValue)
    {
        // Random.Range's integer upper bound is exclusive, so the result runs from 1 to maxValue
        // inclusive.
        return UnityEngine.Random.Range(1, (maxValue + 1));
    }

    // for debug
    public void debugSetLootQty(int index, int num, bool addNum = true)
    {
        // Skips checkLootTotal, so crntCap and crntPrice stay stale until the next recompute.
        tSetLootQty(index, num, addNum);
    }
}
