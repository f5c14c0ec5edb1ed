/*
 * Draws an immediate-mode debug overlay with Unity's OnGUI: a frame-rate label, two toggle buttons
 * at the top, a bottom panel of test buttons and a top panel of debug buttons, each panel shown
 * only while its toggle is on. Every button acts at once on other managers' singletons, mostly
 * DataMgr, for money, stones, stage, skills, loot, ads and save data. Button rectangles are
 * fractions of the screen size held in w and h. The frame-rate reading depends on Update advancing
 * stepTimer between draws.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

public class DebugMgr : MonoBehaviour
{
    // singleton
    private static DebugMgr instance = null;
    public static DebugMgr Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// The first instance to wake becomes Instance and any later one destroys its whole GameObject,
    /// so Instance stays null until some DebugMgr has run Awake.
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

    GUIStyle guiStyle;

    /// <summary>
    /// Read once when the class is initialized, so the layout follows the screen size at that
    /// moment; every Rect below is w and h times a fraction, for example w*0.2 by h*0.05 for a
    /// fifth-wide button.
    /// </summary>
    public static float w = Screen.width;
    public static float h = Screen.height;

    float stepTimer = 0;
    float fps;

    [SerializeField] bool debugIsActive = false;
    [SerializeField] bool testIsActive = true;

    private static System.Random random = new System.Random();

    void Update()
    {
        stepTimer += Time.deltaTime;
    }

    void OnGUI()
    {
        //共通
        //端末情報
        // OnGUI can run several times per frame, so the style is rebuilt on every call.
        guiStyle = new GUIStyle(GUI.skin.button);
        guiStyle.fontSize = 30;

        //端末情報
        debugShowFrameRate();

        //共通
        debugShowMenuBtn();

        if(testIsActive)
            debugShowTestBtns();

        //サンプル
        if (debugIsActive)
            debugShowDebugBtns();
    }

    /// <summary>
    /// Two rows of five fifth-wide buttons along the bottom tenth of the screen, at 0.9h and 0.95h;
    /// the stage buttons pass the signed counts 1, 10, -1 and -10 to setStage.
    /// </summary>
    public void debugShowTestBtns()
    {
        if (GUI.Button(new Rect(w * 0f, h * 0.9f, w * 0.2f, h * 0.05f), "getAd", guiStyle))
        {
            DataMgr.Instance.setMoney(DataMgr.Instance.calcAdMoney(),true);
            DataMgr.Instance.setStone((int)StoneType.iap_free, DataMgr.Instance.calcAdStone(),true);
        }
        if (GUI.Button(new Rect(w * 0.2f, h * 0.9f, w * 0.2f, h * 0.05f), "+1F", guiStyle))
        {
            DataMgr.Instance.setStage(1,true);
        }
        if (GUI.Button(new Rect(w * 0.4f, h * 0.9f, w * 0.2f, h * 0.05f), "+10F", guiStyle))
        {
            DataMgr.Instance.setStage(10,true);
        }
        if (GUI.Button(new Rect(w * 0.6f, h * 0.9f, w * 0.2f, h * 0.05f), "heal", guiStyle))
        {
            DataMgr.Instance.useSkl(SklType.heal);
        }
        if (GUI.Button(new Rect(w * 0.8f, h * 0.9f, w * 0.2f, h * 0.05f), "dmg\nEnemy", guiStyle))
        {
            DataMgr.Instance.dmgEnemy(DataMgr.maxDmgNum);
        }

        // The label shows bestStage as it is at draw time; a press overwrites it with crntStage
        // before tCalcProg runs.
        if (GUI.Button(new Rect(w * 0f, h * 0.95f, w * 0.2f, h * 0.05f), "resetBest\n"+ DataMgr.Instance.bestStage.Value, guiStyle))
        {
            DataMgr.Instance.bestStage.Value = DataMgr.Instance.crntStage.Value;
            DataMgr.Instance.tCalcProg();
        }
        if (GUI.Button(new Rect(w * 0.2f, h * 0.95f, w * 0.2f, h * 0.05f), "−1F", guiStyle))
        {
            DataMgr.Instance.setStage(-1,true);
        }
        if (GUI.Button(new Rect(w * 0.4f, h * 0.95f, w * 0.2f, h * 0.05f), "−10F", guiStyle))
        {
            DataMgr.Instance.setStage(-10, true);
        }
        if (GUI.Button(new Rect(w * 0.6f, h * 0.95f, w * 0.2f, h * 0.05f), "sellAll", guiStyle))
        {
            UIMgr.Instance.sellAllBtnPressed();
        }
        if (GUI.Button(new Rect(w * 0.8f, h * 0.95f, w * 0.2f, h * 0.05f), "clctAll", guiStyle))
        {
            EntityMgr.Instance.clctAllLootObj();
        }
    }

    /// <summary>
    /// Two rows just under the menu buttons, at 0.05h and 0.1h; all0 is the only button here
    /// passing false as the last argument and the only one that also zeroes the iap_paid stone.
    /// </summary>
    public void debugShowDebugBtns()
    {
        // 1列目
        if (GUI.Button(new Rect(w * 0f, h * 0.05f, w * 0.2f, h * 0.05f), "maxMoney\nandStone", guiStyle))
        {
            DataMgr.Instance.setMoney(DataMgr.maxMoney,true);
            DataMgr.Instance.setStone((int)StoneType.red,DataMgr.maxStone, true);
            DataMgr.Instance.setStone((int)StoneType.iap_free,DataMgr.maxStone, true);
        }
        if (GUI.Button(new Rect(w * 0.2f, h * 0.05f, w * 0.2f, h * 0.05f), "all0", guiStyle))
        {
            DataMgr.Instance.setMoney(0,false);
            DataMgr.Instance.setStone((int)StoneType.red,0, false);
            DataMgr.Instance.setStone((int)StoneType.iap_free,0, false);
            DataMgr.Instance.setStone((int)StoneType.iap_paid,0, false);
        }
        if (GUI.Button(new Rect(w * 0.4f, h * 0.05f, w * 0.2f, h * 0.05f), "maxLoot", guiStyle))
        {
            for (int i = 0;i<DataMgr.maxLootTyp;i++)
            {
                DataMgr.Instance.debugSetLootQty(i, DataMgr.maxLootQty, true);
            }
        }
        if (GUI.Button(new Rect(w * 0.6f, h * 0.05f, w * 0.2f, h * 0.05f), "+100", guiStyle))
        {
            DataMgr.Instance.setStage(100,true);
        }
        if (GUI.Button(new Rect(w * 0.8f, h * 0.05f, w * 0.2f, h * 0.05f), "dmgHero", guiStyle))
        {
            DataMgr.Instance.dmgPlayer(DataMgr.maxDmgNum);
        }

        // 2列目
        if (GUI.Button(new Rect(w * 0f, h * 0.1f, w * 0.2f, h * 0.05f), "getRed", guiStyle))
        {
            DataMgr.Instance.setStone((int)StoneType.red, 500, true);
        }
        if (GUI.Button(new Rect(w * 0.2f, h * 0.1f, w * 0.2f, h * 0.05f), "initAdPnls", guiStyle))
        {
            ViewModel.Instance.initAdPnls();
        }
        if (GUI.Button(new Rect(w * 0.4f, h * 0.1f, w * 0.2f, h * 0.05f), "zeroCD", guiStyle))
        {
            DataMgr.Instance.useSkl(SklType.zeroCD);
        }
        if (GUI.Button(new Rect(w * 0.6f, h * 0.1f, w * 0.2f, h * 0.05f), "hideAd", guiStyle))
        {
            AdMgr.Instance.showAdmobBanner(false);
        }
        if (GUI.Button(new Rect(w * 0.8f, h * 0.1f, w * 0.2f, h * 0.05f), "delData", guiStyle))
        {
            // Save data is deleted before quitting; Application.Quit has no effect in the editor,
            // so there only the deletion happens.
            SaveMgr.Instance.deleteAllSaveData();
            GameMgr.Instance.quitApp();
        }
    }

    /// <summary>
    /// Each label prints the current flag, so the button shows whether its panel is visible;
    /// because OnGUI calls this before checking the flags, a flip takes effect in the same pass.
    /// </summary>
    public void debugShowMenuBtn()
    {
        if (GUI.Button(new Rect(w * 0f, h * 0f, w * 0.2f, h * 0.05f), "test\n"+testIsActive, guiStyle))
        {
            testIsActive = !testIsActive;
        }
        if (GUI.Button(new Rect(w * 0.8f, h * 0f, w * 0.2f, h * 0.05f), "debug\n" + debugIsActive, guiStyle))
        {
            debugIsActive = !debugIsActive;
        }
    }

    /// <summary>
    /// Samples FPS at most once per second as the reciprocal of the latest frame's deltaTime, not
    /// an average; with deltaTime 0.0417 s the label reads 24FPS, and between samples the old value
    /// is redrawn.
    /// </summary>
    public void debugShowFrameRate()
    {
        float top = 0.05f;
        if (stepTimer >= 1f)
        {
            stepTimer = 0f;
            fps = 1f / Time.deltaTime;
        }
        GUI.Label(new Rect(w * 0f, h * top, w * 0.2f, h * 0.02f), fps.ToString("N0") + "FPS");
    }

    /// <summary>
    /// Logs int overflow four ways, run from the component's context menu: p1 + p2 wraps to -2 in
    /// an unchecked context, so result1 is -2 and Clamp makes result2 0, while widening to long
    /// first gives 4294967294 for result3, which result4 caps at int.MaxValue.
    /// </summary>
    [ContextMenu("intCulcTest")]
    public void intCulcTest()
    {
        int p1 = int.MaxValue;
        int p2 = int.MaxValue;

        Debug.Log("p1: " + p1 + "\np2: " + p2);

        long result = Mathf.CeilToInt(p1 + p2);
        Debug.Log("result1: " + result);

        result = Mathf.Clamp((p1 + p2), 0, int.MaxValue);
        Debug.Log("result2: " + result);

        result = (long)p1 + (long)p2;
        Debug.Log("result3: " + result);

        result = result > int.MaxValue ? int.MaxValue : result;
        Debug.Log("result4: " + (int)result);
    }

}
