using UnityEngine;

/// <summary>
/// Runs the knight's attack cycle, the twin of EnemyMgr, driven by addTime.
/// </summary>
public class PlayerMgr : MonoBehaviour
{
    // singleton
    private static PlayerMgr instance = null;
    public static PlayerMgr Instance
    {
        get { return instance; }
    }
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

    private float stepTimer = 0f;
    public bool isWorking = false;

    /// <summary>
    /// Seconds between attacks at speed level 0; each heroSpd level takes spdDelta off.
    /// </summary>
    public float defaultSpd = 1.5f;
    public float spdDelta = 0.1f;

    public void startBattle()
    {
        stepTimer = 0;
        isWorking = true;
        ViewMgr.Instance.startHeroIdle();
    }

    public void stopBattle()
    {
        stepTimer = 0;
        isWorking = false;
    }

    public void addTime(float deltaTime)
    {
        if (!isWorking)
        {
            return;
        }
        stepTimer += deltaTime;
        if (stepTimer < defaultSpd - DataMgr.Instance.getHeroStatsVal(StatType.heroSpd) * spdDelta)
        {
            return;
        }
        stepTimer = 0;
        doFight();
    }

    // 攻撃
    public void doFight()
    {
        if (!DataMgr.Instance.enemyIsAlive())
        {
            return;
        }
        long atk = getHeroAtk(1);
        string color = "";
        if (DataMgr.Instance.getHeroStatsValWithCom(StatType.heroCriRate) > Random.Range(0, 100))
        {
            atk = atk * DataMgr.Instance.getHeroStatsValWithCom(StatType.heroCriDmg) / 100;
            color = "<#FFC300>";
        }
        int dmg = GameMgr.calcRandomParam((int)System.Math.Min(atk, DataMgr.maxDmgNum));
        ViewMgr.Instance.animPlayer(ActorObjCtrl.AnimType.attack);
        AudioMgr.Instance.requestSfx((int)SfxType.hit, true);
        EntityMgr.Instance.createPopupText(color + dmg, ViewMgr.Instance.getEnemyPos(true) + Vector3.up * 0.7f);
        DataMgr.Instance.dmgEnemy(dmg);
    }

    /// <summary>
    /// The knight's attack with the companions' bonus, raised by heroAtkRate percent, times rate, doubled
    /// while powered up, capped at maxDmgNum.
    /// </summary>
    public int getHeroAtk(float rate)
    {
        double atk = DataMgr.Instance.getHeroStatsValWithCom(StatType.heroAtk);
        atk *= 1 + DataMgr.Instance.getHeroStatsValWithCom(StatType.heroAtkRate) * 0.01;
        atk *= rate;
        if (DataMgr.Instance.heroPowUp.Value)
        {
            atk *= 2;
        }
        if (!(atk < DataMgr.maxDmgNum))
        {
            return DataMgr.maxDmgNum;
        }
        return (int)atk;
    }
}
