/*
 * Runs the enemy's turn as a four-state loop, Wait to Fight to Down to Restart and back to Wait,
 * advanced only when an outside caller passes elapsed time to addTime. A transition is requested
 * by raising a flag with tGoto and taken on the next addTime, and only the flag for the current
 * state's successor is honoured, since all flags are cleared every tick. In Fight the enemy
 * attacks once every interval seconds.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

public class EnemyMgr : MonoBehaviour
{
    // singleton
    private static EnemyMgr instance = null;
    public static EnemyMgr Instance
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

    private enum State { Wait, Fight, Down, Restart };
    [SerializeField] private State crntState;
    [EnumLabel(typeof(State))] public bool[] nextStateFlg = new bool[System.Enum.GetNames(typeof(State)).Length];
    private float stepTimer = 0f;
    public bool isWorking = false;

    [Range(0.5f, 10.0f)] public float interval = 5.0f;

    /// <summary>
    /// Clears pending flags before requesting Fight; the switch happens on the next addTime, and
    /// only from Wait, because Fight's flag is checked only there.
    /// </summary>
    public void startBattle()
    {
        stepTimer = 0;
        tResetFlgs();
        tGoto(State.Fight);
        isWorking = true;
    }

    public void stopBattle()
    {
        stepTimer = 0;
        tResetFlgs();
        tGoto(State.Wait);
        isWorking = false;
    }

    /// <summary>
    /// Checks the pending transition before running the state's action, so a flag raised by doDown
    /// or doRestart is taken on the following call: in Down, doDown raises Restart, the next call
    /// enters Restart with stepTimer zeroed, and doRestart runs once 2 seconds have passed.
    /// </summary>
    public void addTime(float deltaTime)
    {
        //変化チェック
        if (!isWorking)
        {
            return;
        }

        stepTimer += deltaTime;

        switch (crntState)
        {
            case State.Wait:
                tCheckFlg(State.Fight);
                break;
            case State.Fight:
                tCheckFlg(State.Down);
                break;
            case State.Down:
                tCheckFlg(State.Restart);
                break;
            case State.Restart:
                tCheckFlg(State.Wait);
                break;
            default:
                break;
        }
        tResetFlgs();

        switch (crntState)
        {
            case State.Wait:
                break;
            case State.Fight:
                if (tIsWaiting(interval)) return;
                doFight();
                break;
            case State.Down:
                doDown();
                break;
            case State.Restart:
                if (tIsWaiting(2.0f)) return;

                doRestart();
                break;
            default:
                break;
        }
    }

    // - 関数 ---------------------------

    // 攻撃
    public void doFight()
    {
        // One damage roll feeds both the popup shown at once and the hit applied 300 ms later
        // through the UniRx timer, together with its sound.
        var tempAtk = GameMgr.calcRandomParam(DataMgr.Instance.enemyAtk);
        Observable.Timer(System.TimeSpan.FromMilliseconds(300))
            .Subscribe(x => {
                DataMgr.Instance.dmgPlayer(tempAtk);
                AudioMgr.Instance.requestSfx((int)SfxType.hit);
            });
        ViewMgr.Instance.animEnemy(EnemyObjCtrl.AnimType.attack);
        string tempStr = tempAtk.ToString();
        EntityMgr.Instance.createPopupText(tempStr, ViewMgr.Instance.getHeroPos(true) + Vector3.up * 0.7f);
        EntityMgr.Instance.createFxObj(0, ViewMgr.Instance.getHeroPos(true) + Vector3.up * 0.7f);
    }

    // 退場
    public void doDown()
    {
        Debug.Log("doDown");
        tGoto(State.Restart);
    }

    // リスタート
    public void doRestart()
    {
        Debug.Log("doRestart");
        tGoto(State.Wait);
    }

    // - 状態 ---------------------------

    //					次のstepの
    //					フラグが立っていれば遷移
    private void tCheckFlg(State state)
    {
        if (nextStateFlg[(int)state])
        {
            crntState = state;
            stepTimer = 0f;
            tResetFlgs();
        }
    }

    //					次のstepの
    //					フラグを立てる
    private void tGoto(State state)
    {
        nextStateFlg[(int)state] = true;
    }

    //					フラグリセット
    private void tResetFlgs()
    {
        for (int i = 0; i < nextStateFlg.Length; i++)
        {
            nextStateFlg[i] = false;
        }
    }

    //					タイマー
    private bool tIsWaiting(float waitTime)
    {
        //変化チェック
        bool isChanged = false;
        // Returns true until stepTimer reaches waitTime; on the first call at or past it stepTimer
        // is zeroed, so the caller's action fires about once per waitTime, for example doFight on
        // every tenth tick with interval 5 and ticks of 0.5 s.
        if (!isChanged && waitTime > stepTimer)
        {
            return true;
        }
        stepTimer = 0;
        return false;
    }

}
