/*
 * Creates and tracks the scene's transient objects: dialogs, popup and alert texts, particle
 * effects, coins, loot and stone pickups. Every object comes from a prefab field through
 * tInstantiatePrefab, which names it and parents it under one of the parent transforms. Dialogs,
 * loot and two effect kinds are kept in lists so they can be collected or destroyed later, and
 * coins and loot are spawned over several frames by coroutines, one run of each kind at a time.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EntityMgr : MonoBehaviour
{
    // singleton
    private static EntityMgr instance = null;
    public static EntityMgr Instance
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

    [Header("Parents")]
    //generate物を入れる親
    public Transform msgCanvas;
    public Transform Entities;
    public Transform alartPnl;
    public Transform popupPnl;
    public Transform loots;
    public Transform coins;
    public List<GameObject> dialogList = new List<GameObject>();
    public List<GameObject> okDialogList = new List<GameObject>();

    [Header("Prefabs")]
    //generate元のprefab
    public GameObject okCancelDialogPrefab;
    public GameObject reviewDialogPrefab;
    public GameObject popupTMPPrefab;
    public GameObject alartTextPrefab;
    public GameObject lootObjPrefab;
    public GameObject coinObjPrefab;
    public GameObject glowObjPrefab;
    public List<GameObject> fxObjPrefab;

    /// <summary>
    /// Holds spawned loot and stone pickups not yet collected; clctLootObj removes an entry as it
    /// sends it to the chest, and clearLootList destroys them all.
    /// </summary>
    public List<LootObjCtrl> lootList = new List<LootObjCtrl>();
    public List<GameObject> coinList = new List<GameObject>();

    // 一時保管用
    public List<GameObject> fxPowUpObjList = new List<GameObject>();
    public List<GameObject> fxMimicObjList = new List<GameObject>();

    private Coroutine cCreateLootObj;
    private Coroutine cCreateCoinObj;

    /// <summary>
    /// Becomes true only when an aCreateLootObj run started with withFlg finishes; nothing here
    /// sets it back to false.
    /// </summary>
    public bool lootIsCompleted;

    public void createOkCancelDialog(string str, OkDialogCtrl.okCallback callback = null)
    {
        var tempDialog = tInstantiatePrefab("okCancelDialog", okCancelDialogPrefab, msgCanvas);
        tempDialog.GetComponent<OkDialogCtrl>().setOkDialog(str, true, callback);
        dialogList.Add(tempDialog);
    }
    /// <summary>
    /// Same prefab as createOkCancelDialog; only the false argument differs.
    /// </summary>
    public void createOkDialog(string str, OkDialogCtrl.okCallback callback = null)
    {
        var tempDialog = tInstantiatePrefab("okDialog", okCancelDialogPrefab, msgCanvas);
        tempDialog.GetComponent<OkDialogCtrl>().setOkDialog(str, false, callback);
        dialogList.Add(tempDialog);
    }
    public void createReviewDialog(string str, OkDialogCtrl.okCallback callback = null)
    {
        var tempDialog = tInstantiatePrefab("reviewDialog", reviewDialogPrefab, msgCanvas);
        tempDialog.GetComponent<OkDialogCtrl>().setOkDialog(str, true, callback);
        tempDialog.GetComponent<OkDialogCtrl>().setBtnText(
            DBMgr.Instance.getStr("reviewSure"),
            DBMgr.Instance.getStr("reviewNo")
            );
        dialogList.Add(tempDialog);
    }

    public void createPopupText(string str, Vector3 pos)
    {
        var tempPopup = tInstantiatePrefab("popup", popupTMPPrefab, popupPnl, pos);
        tempPopup.GetComponent<PopupTextCtrl>().setPopupText(str);
    }
    public void createAlartText(string str)
    {
        var tempPopup = tInstantiatePrefab("alartText", alartTextPrefab, popupPnl);
        tempPopup.GetComponent<PopupTextCtrl>().setPopupText(str);
    }

    public void createFxObj(int index, Vector3 pos, float duration = 0f)
    {
        // An out-of-range index, including any index when fxObjPrefab is empty, only logs and
        // creates nothing.
        if ((index < 0) || (fxObjPrefab.Count <= index))
        {
            Debug.Log("wrong index:" + index);
            return;
        }
        var tempFx = tInstantiatePrefab("fx" + index, fxObjPrefab[index], popupPnl, pos);
        tempFx.GetComponent<FxCtrl>().startFx(duration);
    }

    /// <summary>
    /// Index 3 version of createFxObj that also keeps the effect in fxPowUpObjList so
    /// destroyPowUpObj can remove it; createMimicFxObj does the same with index 6 and
    /// fxMimicObjList.
    /// </summary>
    public void createPowUpFxObj(Vector3 pos, float duration = 0f)
    {
        int index = 3;
        if ((index < 0) || (fxObjPrefab.Count <= index))
        {
            Debug.Log("wrong index:" + index);
            return;
        }
        var tempFx = tInstantiatePrefab("fx" + index, fxObjPrefab[index], popupPnl, pos);
        tempFx.GetComponent<FxCtrl>().startFx(duration);

        fxPowUpObjList.Add(tempFx);
    }
    public void destroyPowUpObj()
    {
        tDestroyEntityList(fxPowUpObjList);
    }

    public void createMimicFxObj(Vector3 pos, float duration = 0f)
    {
        int index = 6;
        if ((index < 0) || (fxObjPrefab.Count <= index))
        {
            Debug.Log("wrong index:" + index);
            return;
        }
        var tempFx = tInstantiatePrefab("fx" + index, fxObjPrefab[index], popupPnl, pos);
        tempFx.GetComponent<FxCtrl>().startFx(duration);

        fxMimicObjList.Add(tempFx);
    }
    public void destroyMimicFxObj()
    {
        tDestroyEntityList(fxMimicObjList);
    }


    /// <summary>
    /// Starting a new batch stops one still running, so coins it had not yet spawned are dropped.
    /// </summary>
    public void createCoinObj(int qty)
    {
        if (cCreateCoinObj != null) StopCoroutine(cCreateCoinObj);
        cCreateCoinObj = StartCoroutine(aCreateCoinObj(qty));
    }

    private IEnumerator aCreateCoinObj(int qty)
    {
        // Coins start 2.5 units below the chest, one every 0.1 s, so qty 10 takes about a second.
        Vector3 tempLootPos = ViewMgr.Instance.getChestPos() + Vector3.down * 2.5f;
        for (int i = 0; i < qty; i++)
        {
            GameObject obj = tInstantiatePrefab("coin", coinObjPrefab, coins, tempLootPos);
            obj.GetComponent<CoinObjCtrl>().gotoCoinIcon(1.0f);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void createLootObj(int qty, bool withFlg = false)
    {
        if (cCreateLootObj != null) StopCoroutine(cCreateLootObj);
        cCreateLootObj = StartCoroutine(aCreateLootObj(qty, withFlg));
    }

    private IEnumerator aCreateLootObj(int qty, bool withFlg = false)
    {
        int lootID = 0;
        Vector3 tempEnemyPos = ViewMgr.Instance.getEnemyPos(true);
        Vector3 tempLootPos = Vector3.zero;
        for (int i = 0; i < qty; i++)
        {
            lootID = DataMgr.Instance.getRandomLootIndex();
            float rx = UnityEngine.Random.Range(-1.7f, 1.0f);
            float ry = UnityEngine.Random.Range(-1.0f, 1.0f);
            // The x offset lies in -1.7 to 1.0, and the same ry shifts both y and z.
            tempLootPos = tempEnemyPos + new Vector3(rx, ry, ry);
            GameObject obj = tInstantiatePrefab("lootObj", lootObjPrefab, loots, tempLootPos);
            LootObjCtrl tempLOC = obj.GetComponent<LootObjCtrl>();
            tempLOC.setLootImg(lootID);
            lootList.Add(tempLOC);
            // Yields after each even index, so for qty 5 the objects arrive as 0, then 1 and 2,
            // then 3 and 4, one group per frame, and the flag is set a frame after the last.
            if (i % 2 == 0)
                yield return new WaitForEndOfFrame();
        }
        if (withFlg) lootIsCompleted = true;
    }

    /// <summary>
    /// Spawns all num pickups in one call, each carrying val in stoneVal; they join lootList, so
    /// GlowObjCtrl has to derive from LootObjCtrl, and are collected like loot.
    /// </summary>
    public void createStoneObj(int num = 1, int val = 1)
    {
        int lootID = 33;
        float rx = 0f;
        float ry = 0f;
        Vector3 tempEnemyPos = ViewMgr.Instance.getEnemyPos(true);
        Vector3 tempLootPos = Vector3.zero;
        for (int i = 0; i < num; i++)
        {
            rx = UnityEngine.Random.Range(-1.7f, 1.0f);
            ry = UnityEngine.Random.Range(-1.0f, 1.0f);
            tempLootPos = tempEnemyPos + new Vector3(rx, ry, ry);
            GameObject obj = tInstantiatePrefab("glowObj", glowObjPrefab, loots, tempLootPos);
            GlowObjCtrl tempLOC = obj.GetComponent<GlowObjCtrl>();
            tempLOC.stoneVal = val;
            tempLOC.setLootImg(lootID);
            lootList.Add(tempLOC);
        }
    }

    public void clctLootObj(float clctSpd = 0.5f)
    {
        if (lootList.Count == 0)
            return;

        // Only grounded loot can be taken; the first grounded entry in list order is used, and if
        // none is grounded the call does nothing.
        LootObjCtrl tempLOC = lootList.Where(x => x.isGrounded == true).FirstOrDefault();
        if (tempLOC == null)
            return;

        //回収したやつはリストから消す
        lootList.Remove(tempLOC);
        tempLOC.gotoChest(clctSpd);
    }

    /// <summary>
    /// One collection attempt per free bag slot, with negative space treated as 0: space 3 and five
    /// grounded items collects three, while space 3 and one grounded item leaves two calls finding
    /// nothing.
    /// </summary>
    public void clctAllLootObj()
    {
        int space = DataMgr.Instance.getBagSpace();
        int tempNum = (space < 0) ? 0 : space;

        for (int i = 0; i < tempNum; i++)
        {
            clctLootObj(0.5f);
        }
    }
    public void clearLootList()
    {
        if (lootList.Count > 0)
        {
            foreach (LootObjCtrl obj in lootList)
                Destroy(obj.gameObject);
            lootList.Clear();
        }
    }

    public int getLootObjNum()
    {
        // Counts children of loots, which can differ from lootList.Count.
        return loots.childCount;
    }

    public void destroyDialog()
    {
        tDestroyEntityList(dialogList);
    }

    /// <summary>
    /// Destroys every list entry equal to dialog, then removes one matching entry; a dialog not in
    /// the list stays alive.
    /// </summary>
    public void destroyDialog(GameObject dialog)
    {
        if (dialogList.Count > 0)
        {
            foreach (GameObject obj in dialogList)
            {
                if (dialog == obj)
                {
                    Destroy(obj);
                }
            }
            dialogList.Remove(dialog);
        }
    }
    GameObject tInstantiatePrefab(string objName, GameObject prefab, Transform parent, Vector3 pos)
    {
        var tempObj = Instantiate(prefab);
        tempObj.name = objName;
        // Passing false keeps the prefab's local values, so pos is in the parent's local space.
        tempObj.transform.SetParent(parent, false);
        tempObj.transform.localPosition = pos;
        return tempObj;
    }

    GameObject tInstantiatePrefab(string objName, GameObject prefab, Transform parent)
    {
        var tempObj = Instantiate(prefab);
        tempObj.name = objName;
        tempObj.transform.SetParent(parent, false);
        // Without a position, the prefab's own local position is reused under the new parent.
        tempObj.transform.localPosition = prefab.transform.localPosition;
        return tempObj;
    }

    void tDestroyEntityList(List<GameObject> entityList)
    {
        if (entityList.Count > 0)
        {
            foreach (GameObject obj in entityList)
                Destroy(obj);
            entityList.Clear();
        }
    }
}
