/*
 * Mirrors DataMgr's reactive values on screen and hands some of them on to DataMgr and TimeMgr.
 * Start subscribes once to money, stones, stage, HP, bag, price and stat properties: each change
 * rewrites texts, bars and the upgrade, loot and ad panels, while sell-rate, mimic-speed and
 * attack changes are passed to DataMgr and TimeMgr instead. When a power-up flag turns true, a
 * coroutine starts that turns it back off after its duration, and endHeroPowUp can end the
 * knight's early. The other public methods refresh panels, show messages, run the reset flash and
 * pay the idle reward when called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using DG.Tweening;

/// <summary>
/// Binds DataMgr to the screen: texts, bars, panels and the timed ends of the power-up skills.
/// </summary>
public class ViewModel : MonoBehaviour
{
    // singleton
    private static ViewModel instance = null;
    public static ViewModel Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// The first instance to wake becomes Instance and Instance reads null before that; a later
    /// copy destroys its whole GameObject, not only this component.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public TutorialCtrl tutorial;
    /// <summary>
    /// Starts true. Start keeps it and shakeTgl in step and saves settings when the toggle changes
    /// it, and it gates the HP-loss shake.
    /// </summary>
    public BoolReactiveProperty shakeCam = new BoolReactiveProperty(true);
    public Toggle shakeTgl;
    public Transform shakeTarget;

    [Header("Texts")]
    public TextMeshProUGUI moneyTMP;
    public TextMeshProUGUI redStoneTMP;
    public TextMeshProUGUI blueStoneTMP;
    public TextMeshProUGUI stageTMP;
    public TextMeshProUGUI mimicPriceTMP;
    public TextMeshProUGUI adMoneyTMP;
    public TextMeshProUGUI adStoneTMP;

    [Header("Bars")]
    public StatBarCtrl heroHpBar;
    public StatBarCtrl enemyHpBar;
    public StatBarCtrl mimicBar;

    [Header("Panels")]
    public List<UgPnlCtrl> ugPnls = new List<UgPnlCtrl>();
    public List<LootTglCtrl> lootTgls = new List<LootTglCtrl>();
    public List<SklBtnCtrl> sklBtns = new List<SklBtnCtrl>();
    public List<AdPnlCtrl> adPnls = new List<AdPnlCtrl>();
    public List<IapPnlCtrl> iapPnls = new List<IapPnlCtrl>();
    public MsgPnlCtrl msgPnl;
    public MsgPnlCtrl tipsPnl;
    public MsgPnlCtrl mimicMsgPnl;
    public HireMsgPnlCtrl hireMsgPnl;
    public ActorBookCtrl actorBook;
    public CanvasGroup flashCG;

    [Header("World")]
    public SpriteRenderer bgSpr;
    public int bgNum = 10;
    public int enemyNum = 5;
    public int stageBgmIndex = 0;
    public int bossBgmIndex = 1;

    private Coroutine cHeroPowUp;
    private Coroutine cMimicPowUp;
    /// <summary>
    /// Starts at 0, so the first HP value pushed at subscription never shakes; after that it holds
    /// the previous HP to compare against.
    /// </summary>
    private int lastHeroHP;

    void Start()
    {
        var dm = DataMgr.Instance;
        // A UniRx ReactiveProperty sends its current value as soon as it is subscribed, so each
        // subscription here also paints its text or bar once during Start. "N0" gives thousands
        // separators and no decimals in the current culture, e.g. 1234567 as 1,234,567 under
        // en-US.
        dm.crntMoney.Subscribe(x =>
        {
            moneyTMP.SetText(x.ToString("N0"));
            updateUgPnls();
        });
        for (int i = 0; i < dm.crntStone.Length; i++)
        {
            // A change in any stone slot rewrites both texts; the blue figure is free and paid
            // stones added together, e.g. 30 free and 20 paid show 50.
            dm.crntStone[i].Subscribe(x =>
            {
                redStoneTMP.SetText(dm.getStone(StoneType.red).ToString("N0"));
                blueStoneTMP.SetText((dm.getStone(StoneType.iap_free) + dm.getStone(StoneType.iap_paid)).ToString("N0"));
                updateUgPnls();
            });
        }
        dm.crntStage.Subscribe(x =>
        {
            stageTMP.SetText("Stage " + x);
            // A stage change redraws only the upgrade panels of type ugRein; the others wait for
            // money, stone or bag changes.
            updateReinUgPnl();
        });
        dm.heroCHP.Subscribe(x =>
        {
            // The view shakes when the knight loses HP.
            if (x < lastHeroHP && shakeCam.Value)
            {
                // DOComplete first snaps an unfinished punch to its end, so the new punch measures
                // from the resting position instead of a shifted one. HP going from 100 to 80
                // shakes; a heal from 80 to 100 does not.
                shakeTarget.DOComplete();
                shakeTarget.DOPunchPosition(Vector3.right * 0.1f, 0.2f, 10);
            }
            lastHeroHP = x;
            // The maximum is read from getHeroMhpWithCom at each HP change, so the bar picks up a
            // new maximum only with the next HP value.
            heroHpBar.setStatBar(x, dm.getHeroMhpWithCom());
        });
        dm.enemyCHP.Subscribe(x => enemyHpBar.setStatBar(x, dm.enemyMHP.Value));
        dm.crntCap.Subscribe(x =>
        {
            mimicBar.setStatBar(x, dm.getHeroStatsValWithCom(StatType.mimicCap), false);
            updateLootPnls();
            updateUgPnls();
        });
        // Redraws the bar with the current fill when the capacity stat changes, since the crntCap
        // subscription alone would keep the old maximum shown.
        dm.heroStatsVal[(int)StatType.mimicCap].Subscribe(x => mimicBar.setStatBar(dm.crntCap.Value, dm.getHeroStatsValWithCom(StatType.mimicCap), false));
        dm.crntPrice.Subscribe(x =>
        {
            mimicPriceTMP.SetText(x.ToString("N0") + "<sprite=\"gh_loots\" index=24>");
            updateLootPnls();
        });
        for (int i = 0; i < dm.lootQty.Length; i++)
        {
            // The bag total and price follow every quantity change, also a load's.
            dm.lootQty[i].Subscribe(x =>
            {
                // Runs once per slot during Start as well, because each subscription fires at once
                // with its current value.
                dm.checkLootTotal();
                updateLootPnls();
            });
        }
        dm.isFull.Subscribe(x =>
        {
            // The initial false sent at subscription also calls hideMimicMsg, which leaves an
            // already hidden panel alone.
            if (x)
            {
                showMimicMsg(DBMgr.Instance.getStr("mimicFull"));
            }
            else
            {
                hideMimicMsg();
            }
        });
        // Unit prices follow the sell rate, and the chest's pace follows the mimic speed.
        dm.heroStatsVal[(int)StatType.sellRate].Subscribe(x => dm.setLootUnitPrice());
        dm.comStatsVal[(int)StatType.sellRate].Subscribe(x => dm.setLootUnitPrice());
        // The chest pace takes the base mimicSpd stat; aEndPowUp restores this same stat when the
        // mimic power-up ends.
        dm.heroStatsVal[(int)StatType.mimicSpd].Subscribe(x => TimeMgr.Instance.changeChestSpd(x));
        // Companions hit with the knight's attack (PlayerMgr.getHeroAtk), cached in their timers.
        foreach (var atk in new[] { dm.heroStatsVal[(int)StatType.heroAtk], dm.heroStatsVal[(int)StatType.heroAtkRate], dm.comStatsVal[(int)StatType.heroAtk], dm.comStatsVal[(int)StatType.heroAtkRate] })
        {
            // Any of the four properties changing makes TimeMgr recompute the companion timers;
            // the power-up flag below does the same, since getHeroAtk doubles the attack while it
            // is on.
            atk.Subscribe(x => TimeMgr.Instance.updateATCs());
        }
        dm.heroPowUp.Subscribe(x => TimeMgr.Instance.updateATCs());
        // The ad rewards follow what calcAdMoney and calcAdStone read: the upgrade levels, the best
        // stage, the hired companions and the slots (the companions' ranks through updateActorPnls).
        foreach (var prog in new List<IntReactiveProperty>(dm.heroUgLv) { dm.bestStage, dm.unlockedComNum, dm.crntSlotNum })
        {
            // The list starts as a copy of heroUgLv and the initializer appends the other three,
            // so each upgrade level and each of those values redraws the ad rewards.
            prog.Subscribe(x => updateAdReward());
        }
        dm.crntSlotNum.Subscribe(x => updateSlotBtn());
        dm.unlockedComNum.Subscribe(x => updateHireBtn());
        // Where lets only a switch to true through, so turning the flag off starts nothing. Any
        // coroutine still held is stopped first, so only one timer ends the power-up. The duration
        // is read at the moment the flag turns on.
        dm.heroPowUp.Where(x => x).Subscribe(x =>
        {
            if (cHeroPowUp != null)
            {
                StopCoroutine(cHeroPowUp);
            }
            cHeroPowUp = StartCoroutine(aEndPowUp(dm.getHeroStatsVal(StatType.powSklDuration), false));
        });
        // The mimic power-up works the same way but takes its length from mimicPowUpDur.
        dm.mimicPowUp.Where(x => x).Subscribe(x =>
        {
            if (cMimicPowUp != null)
            {
                StopCoroutine(cMimicPowUp);
            }
            cMimicPowUp = StartCoroutine(aEndPowUp(dm.mimicPowUpDur, true));
        });
        shakeCam.Subscribe(x => shakeTgl.isOn = x);
        shakeTgl.onValueChanged.AddListener(x =>
        {
            // Setting isOn from shakeCam raises onValueChanged again; this check turns that echo
            // into a no-op, so settings are saved only when the toggle brings a new value.
            if (shakeCam.Value != x)
            {
                shakeCam.Value = x;
                SaveMgr.Instance.saveSettingData();
            }
        });
    }

    /// <summary>
    /// Waits duration seconds, clears its own handle, then switches the power-up off. The mimic
    /// branch also removes its effect object and restores the chest pace to the base mimicSpd stat.
    /// The knight's branch goes through endHeroPowUp(true), which leaves the already-cleared handle
    /// alone.
    /// </summary>
    IEnumerator aEndPowUp(float duration, bool isMimic)
    {
        yield return new WaitForSeconds(duration);
        if (isMimic)
        {
            cMimicPowUp = null;
            DataMgr.Instance.mimicPowUp.Value = false;
            EntityMgr.Instance.destroyMimicFxObj();
            TimeMgr.Instance.changeChestSpd(DataMgr.Instance.getHeroStatsVal(StatType.mimicSpd));
        }
        else
        {
            cHeroPowUp = null;
            endHeroPowUp(true);
        }
    }

    /// <summary>
    /// Ends the knight's power-up: at its time-up, or early (the knight died) when isTimeUp is false.
    /// </summary>
    public void endHeroPowUp(bool isTimeUp)
    {
        // When the power-up ends early, the pending timer is stopped and dropped; otherwise it
        // would later switch off a power-up started after this one.
        if (!isTimeUp && cHeroPowUp != null)
        {
            StopCoroutine(cHeroPowUp);
            cHeroPowUp = null;
        }
        DataMgr.Instance.heroPowUp.Value = false;
        EntityMgr.Instance.destroyPowUpObj();
    }

    // 起動時
    public void setAdPnls()
    {
        foreach (var pnl in adPnls)
        {
            // Money panels read the money wait and every other ad type reads the stone wait. A
            // positive wait shows a countdown; zero or less makes the panel ready at once.
            int wait = (pnl.adType == AdType.money) ? SaveMgr.Instance.getAdMoneyWaitTime() : SaveMgr.Instance.getAdStoneWaitTime();
            if (wait > 0)
            {
                pnl.setWaitTime(wait);
            }
            else
            {
                pnl.initAdPnl();
            }
        }
    }

    public void initAdPnls()
    {
        // Clears the saved ad wait times first, then makes every panel ready without a countdown.
        SaveMgr.Instance.debugResetAdTime();
        foreach (var pnl in adPnls)
        {
            pnl.initAdPnl();
        }
    }

    public void updateAdReward()
    {
        // Each label is the localized title, a line break and the reward, recomputed from
        // calcAdMoney and calcAdStone on every call.
        adMoneyTMP.SetText(DBMgr.Instance.getStr("getAdMoney") + "\n" + DataMgr.Instance.calcAdMoney().ToString("N0") + "<sprite=\"gh_loots\" index=24>");
        adStoneTMP.SetText(DBMgr.Instance.getStr("getAdStone") + "\n" + DataMgr.Instance.calcAdStone().ToString("N0") + "<sprite=\"gh_loots\" index=33>");
    }

    public void setIAPPnls()
    {
        foreach (var pnl in iapPnls)
        {
            pnl.setShopPnl();
        }
    }

    public void setBg(bool isInit)
    {
        // One background per block of ten stages.
        bgSpr.sprite = DBMgr.Instance.getBgSpr((DataMgr.Instance.crntStage.Value - 1) / 10 % bgNum);
        AudioMgr.Instance.playBGM(stageBgmIndex, isInit);
    }

    public int getBossBgmIndex()
    {
        return bossBgmIndex;
    }

    public int getRandomEnemyIndex()
    {
        // The upper bound is exclusive, so enemyNum 5 gives an index from 0 to 4.
        return Random.Range(0, enemyNum);
    }

    public void updateSlotBtn()
    {
        var dm = DataMgr.Instance;
        // At or past maxComNum the text shows the slot count with the max label and getSlotCost is
        // not called; below it, the next slot's cost is shown.
        if (dm.crntSlotNum.Value >= DataMgr.maxComNum)
        {
            ViewMgr.Instance.slotBtnTMP.SetText(DBMgr.Instance.getStr("deployNum") + " " + dm.crntSlotNum.Value + "\n" + DBMgr.Instance.getStr("slotMax"));
            return;
        }
        ViewMgr.Instance.slotBtnTMP.SetText(DBMgr.Instance.getStr("deployNum") + " " + dm.crntSlotNum.Value + "\n"
            + DBMgr.Instance.getStr("incDeploy") + " " + dm.getSlotCost().getCostStr());
    }

    public void updateHireBtn()
    {
        // Same cap rule as the slot button: once maxComNum companions are unlocked, the hire cost
        // is not computed.
        if (DataMgr.Instance.unlockedComNum.Value >= DataMgr.maxComNum)
        {
            ViewMgr.Instance.hireBtnTMP.SetText(DBMgr.Instance.getStr("noMoreHire"));
            return;
        }
        ViewMgr.Instance.hireBtnTMP.SetText(DBMgr.Instance.getStr("hireCompany") + "\n" + DataMgr.Instance.getHireCost().getCostStr());
    }

    // 強化パネル
    public void updateUgPnls()
    {
        foreach (var pnl in ugPnls)
        {
            tUpdateUgPnl(pnl);
        }
    }

    public void updateReinUgPnl()
    {
        foreach (var pnl in ugPnls)
        {
            if (pnl.thisUgType == UgType.ugRein)
            {
                tUpdateUgPnl(pnl);
            }
        }
    }

    void tUpdateUgPnl(UgPnlCtrl pnl)
    {
        var dm = DataMgr.Instance;
        UgType ugType = pnl.thisUgType;
        // Builds one text: the upgrade name and level, then one line per stat the upgrade raises,
        // with its current value and the preview from referNextStatVal. The next cost goes to the
        // panel separately.
        string info = DBMgr.Instance.getUgNameStr(ugType) + dm.getUgLvStr(ugType);
        foreach (StatType sType in dm.getStatsFromUg(ugType))
        {
            info += "\n" + DBMgr.Instance.getStatNameStr(sType) + " " + dm.getStatsValStr(sType) + dm.referNextStatVal(ugType, sType);
        }
        pnl.updateUgPnl(info, dm.getNextCostStr(ugType));
    }

    void updateLootPnls()
    {
        foreach (var tgl in lootTgls)
        {
            tgl.updateLootPnl();
        }
    }

    // メッセージ
    public void showMsg(string str)
    {
        msgPnl.setMsgPnl(str);
    }

    public void showTips(string str)
    {
        tipsPnl.setMsgPnl(str);
    }

    public void showMimicMsg(string str)
    {
        mimicMsgPnl.setMsgPnl(str);
    }

    public void hideMimicMsg()
    {
        // disablePnl runs only on a visible panel, so hiding twice does nothing.
        if (mimicMsgPnl.gameObject.activeSelf)
        {
            mimicMsgPnl.disablePnl();
        }
    }

    public void showHireMsg(int comId)
    {
        hireMsgPnl.setMsgPnl(comId);
    }

    // コンパニオン
    public void updateComBook()
    {
        actorBook.refreshPage();
        actorBook.updatePageNum();
    }

    public void updateActorPnls()
    {
        actorBook.updateAllContents();
        updateAdReward();
    }

    public void shakeAddSlotTMP()
    {
        var target = ViewMgr.Instance.slotBtnTMP.transform;
        // As with the HP shake, DOComplete settles any unfinished punch first, so repeated calls
        // do not walk the text away from its place.
        target.DOComplete();
        target.DOPunchPosition(Vector3.right * 10f, 0.4f, 10);
    }

    // スキル
    public void completeAllSkl()
    {
        foreach (var btn in sklBtns)
        {
            btn.completeCoolDown();
        }
    }

    // The reset runs before the first yield, so the OK dialog's save right after holds the new game;
    // the flash starts white and fades out.
    public IEnumerator doReinFlash()
    {
        DataMgr.Instance.reinParams();
        flashCG.gameObject.SetActive(true);
        flashCG.alpha = 1;
        flashCG.DOFade(0, 0.5f);
        // Waits exactly as long as the fade, so the flash is switched off once it is transparent.
        // Nothing here runs unless the caller starts this with StartCoroutine.
        yield return new WaitForSeconds(0.5f);
        flashCG.gameObject.SetActive(false);
    }

    /// <summary>
    /// The offline reward: one ad's money for every adWaitTime seconds away.
    /// </summary>
    public void getIdleReward()
    {
        // The product is taken before dividing, so partial intervals count: with an ad worth 1000,
        // 450 s away and a 300 s wait, 1000 × 450 / 300 gives 1500. The integer division drops any
        // remainder.
        long money = DataMgr.Instance.calcAdMoney() * SaveMgr.Instance.getIdleTime() / AdMgr.adWaitTime;
        DataMgr.Instance.setMoney(money, true);
        EntityMgr.Instance.createOkDialog(DBMgr.Instance.getStr("getIdleReward") + "\n+" + money.ToString("N0") + "<sprite=\"gh_loots\" index=24>");
        // Resets the idle time after paying, so the same absence is not paid twice.
        SaveMgr.Instance.initIdleTime();
    }

    /// <summary>
    /// The world position of a UI element; the canvas shares the world's coordinates here.
    /// </summary>
    public Vector3 tGetPosFromCameraUGUI(RectTransform canvas, RectTransform target)
    {
        return target.position;
    }
}
