/*
 * Starts the game from Start: sets the frame rate, keeps the screen awake, initializes DOTween,
 * then loads saved data and runs the other managers' setup in a fixed order, starting the tutorial
 * on a fresh game. It also holds static helpers for randomized values, level-based stats and
 * child-component lists.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using GoogleMobileAds.Api;

public class GameMgr : MonoBehaviour
{
    // singleton
    private static GameMgr instance = null;
    public static GameMgr Instance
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

    public LangType crntLang;

    void Start()
    {
        initGame();
    }

    private void initGame()
    {
        Application.targetFrameRate = 24;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DOTween.Init();

        errorCheck();
        loadGameData();
    }

    private void errorCheck() { }

    private void loadGameData()
    {
        // Saved and setting data load before startGame, so the views it builds and the tutorial
        // check see loaded values.
        SaveMgr.Instance.loadLatest();
        SaveMgr.Instance.loadSettingData();
        DataMgr.Instance.loadCompany();
        startGame();
    }

    private void startGame()
    {
        //サウンド設定
        AudioMgr.Instance.setSliders();

        //ビューモデル
        ViewModel.Instance.setAdPnls();
        ViewModel.Instance.updateAdReward();
        ViewModel.Instance.setIAPPnls();

        //データを反映したビューモデル
        DataMgr.Instance.updateAllStats();
        DataMgr.Instance.tCalcProg();
        UIMgr.Instance.forceInitCGs(0);
        ViewModel.Instance.updateUgPnls();

        //スタート時の背景
        TimeMgr.Instance.initForBattle();
        ViewModel.Instance.setBg(true);
        ViewModel.Instance.updateSlotBtn();
        ViewModel.Instance.updateHireBtn();

        if (DataMgr.Instance.bestStage.Value <= 1)
            ViewModel.Instance.tutorial.startTutorial();
    }

    public int getLangIndex()
    {
        return (int)crntLang;
    }

    public void quitApp()
    {
        Application.Quit();
    }

    public static int calcRandomParam(int param,float minRate = 0.95f, float maxRate = 1.05f)
    {
        // Returns a random int from param times minRate to param times maxRate, both rounded and
        // inclusive because Random.Range excludes its int maximum; param 100 gives 95 to 105, and
        // a rounded minimum below 1 becomes 0.
        float tempParam = param;
        int tempMin = Mathf.RoundToInt(tempParam * minRate);
        tempMin = (tempMin < 1) ? 0 : tempMin;
        int tempMax = Mathf.RoundToInt(tempParam * maxRate);
        int result = UnityEngine.Random.Range(tempMin, tempMax+1);
        return result;
    }

    public static int calcStat(int baseVal, int delta,int lv)
    {
        float tempBase = baseVal;
        float tempDelta = delta;
        float tempLv = lv;
        // Base plus growing increments. For baseVal 10, delta 5, lv 3: 10 + 5*2*(1+0.28) = 22.8,
        // which rounds to 23. Level 1 gives baseVal.
        int result = Mathf.RoundToInt(tempBase + tempDelta * (tempLv - 1f) * (1f + (tempLv - 1f) * 0.14f));

        return result;
    }

    /// <summary>
    /// Expands weights into a pool: dist [2, 1] with startIndex 0 gives [0, 0, 1], so a uniform
    /// pick from it chooses 0 two times in three; zero or negative weights add nothing.
    /// </summary>
    public List<int> tGetRandomIndex(List<int> dist,int startIndex = 0)
    {
        var result = new List<int>();

        for (int i = 0; i < dist.Count; i++)
        {
            for (int j = 0; j < dist[i]; j++)
            {
                result.Add(i + startIndex);
            }
        }
        return result;
    }

    /// <summary>
    /// Replaces the list with one GetComponent&lt;T&gt; result per direct child in hierarchy order;
    /// a child without T adds a null entry.
    /// </summary>
    public static void tSetAllChildToList<T>(List<T> list, Transform parent)
    {
        list.Clear();
        foreach (Transform child in parent)
        {
            list.Add(child.GetComponent<T>());
        }
        Debug.Log(parent.name + ":" + list.Count);
    }

    /// <summary>
    /// Keeps existing entries, so calling it twice on one parent adds its children twice.
    /// </summary>
    public static void tAddAllChildToList<T>(List<T> list, Transform parent)
    {
        foreach (Transform child in parent)
        {
            list.Add(child.GetComponent<T>());
        }
        Debug.Log(parent.name + ":" + list.Count);
    }
}
