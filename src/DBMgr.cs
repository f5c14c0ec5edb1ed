/*
 * Looks up sprites kept in inspector arrays and rows of data tables by integer index or id, as a
 * single shared instance reached through Instance. Most sprite getters return emptySpr for an
 * index out of range, and getEnemySpr returns a group of four sprites per enemy. The cost getters
 * clamp a level to the table's row count and read the row keyed by a prefix plus that level. The
 * text getters choose an entry of a row's _name list by the language index from GameMgr, or by the
 * saved setting when getStr is asked to.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Google2u;
using System.Collections.Generic;

public class DBMgr : MonoBehaviour
{

    private static DBMgr instance = null;

    public static DBMgr Instance { get { return instance; } }

    [SerializeField] Sprite[] icons;
    [SerializeField] Sprite[] hero_sprites;
    [SerializeField] Sprite[] enemy_sprites;
    [SerializeField] Sprite[] loot_sprites;
    [SerializeField] Sprite[] skl_sprites;
    [SerializeField] Sprite[] bg_sprites;

    public bool isLoaded
    {
        get;private set;
    }

    /// <summary>
    /// Returned by the sprite getters that check their index, whenever the index is out of range.
    /// </summary>
    public Sprite emptySpr;

    // Use this for initialization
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

    public Sprite getHeroSpr(int index)
    {
        if (index < 0 || hero_sprites.Length <= index)
        {
            Debug.Log("wrong index:" + index);
            return emptySpr;
        }

        return hero_sprites[index];
    }

    public List<Sprite> getEnemySpr(int index)
    {
        List<Sprite> sprs = new List<Sprite>();
        // Each enemy has four consecutive sprites, so index 2 returns enemy_sprites[8] to [11].
        int sprCount = 4;
        int startIndex = index * sprCount;
        for(int i = 0; i < sprCount; i++)
        {
            sprs.Add(enemy_sprites[startIndex + i]);
        }


        return sprs;
    }

    public Sprite getLootSpr(int index)
    {
        if (index < 0 || loot_sprites.Length <= index)
        {
            Debug.Log("wrong index:" + index);
            return emptySpr;
        }
        return loot_sprites[index];
    }

    public Sprite getUgSpr(int index)
    {
        // Index 0 reads skl_sprites[32], and both the bounds check and the log use the shifted
        // index.
        index += 32;
        if (index < 0 || skl_sprites.Length <= index)
        {
            Debug.Log("wrong index:" + index);
            return emptySpr;
        }
        return skl_sprites[index];
    }

    public Sprite getBgSpr(int index)
    {
        if (index < 0 || bg_sprites.Length <= index)
        {
            Debug.Log("wrong index:" + index);
            return emptySpr;
        }
        return bg_sprites[index];
    }

    public Sprite getEmptySpr()
    {
        return emptySpr;
    }

    public List<int> getCriCostIndex(int lv)
    {
        List<int> _costIndex = new List<int>();
        // With 5 rows, lv 9 becomes 4 and reads row "cri4", and lv -1 reads row "cri0".
        lv = Mathf.Clamp(lv, 0, CostDataCR.Instance.Rows.Count - 1);
        // getCriCostQty reads its _qty list from the same row for the same level.
        _costIndex = CostDataCR.Instance.GetRow("cri" + lv)._matId;
        return _costIndex;
    }

    public List<int> getCriCostQty(int lv)
    {
        List<int> _costQty = new List<int>();
        lv = Mathf.Clamp(lv, 0, CostDataCR.Instance.Rows.Count - 1);
        _costQty = CostDataCR.Instance.GetRow("cri" + lv)._qty;
        return _costQty;
    }

    public List<int> getSellRateCostIndex(int lv)
    {
        List<int> _costIndex = new List<int>();
        // Clamped the same way against the sell-rate table, whose keys begin with "sellRate".
        lv = Mathf.Clamp(lv, 0, CostDataSR.Instance.Rows.Count - 1);
        _costIndex = CostDataSR.Instance.GetRow("sellRate" + lv)._matId;
        return _costIndex;
    }

    public List<int> getSellRateCostQty(int lv)
    {
        List<int> _costQty = new List<int>();
        lv = Mathf.Clamp(lv, 0, CostDataSR.Instance.Rows.Count - 1);
        _costQty = CostDataSR.Instance.GetRow("sellRate" + lv)._qty;
        return _costQty;
    }

    public ComDataRow getCDR(int uid)
    {
        // uid 7 looks up row "com7".
        ComDataRow cdr = ComData.Instance.GetRow("com" + uid);
        return cdr;
    }

    public string getComName(int uid)
    {
        ComDataRow cdr = ComData.Instance.GetRow("com" + uid);
        // _name holds one string per language and is read at GameMgr's current language index.
        return cdr._name[GameMgr.Instance.getLangIndex()];
    }

    public string getStr(string strID, bool fromSaveData = false)
    {
        string str = string.Empty;
        LangDataRow ldr = LangData.Instance.GetRow(strID);

        if(ldr == null)
        {
            // A missing row gives the literal text "wrong ID" rather than null.
            return "wrong ID";
        }

        int langIndex = GameMgr.Instance.getLangIndex();

        // fromSaveData switches from the active language to the one SaveMgr has stored, cast to
        // int.
        if (fromSaveData == true)
            langIndex = (int)SaveMgr.Instance.getLangSetting();

        str = ldr._name[langIndex];


        return str;
    }

    public string getUgNameStr(UgType ugType)
    {
        string str = string.Empty;
        // The key is "ug" plus the numeric value of ugType.
        LangDataRow ldr = LangData.Instance.GetRow("ug" + (int)ugType);
        str = ldr._name[GameMgr.Instance.getLangIndex()];
        return str;
    }

    public string getStatNameStr(StatType sType)
    {
        string str = string.Empty;
        // The key is "stats" plus the numeric value of sType.
        LangDataRow ldr = LangData.Instance.GetRow("stats" + (int)sType);
        str = ldr._name[GameMgr.Instance.getLangIndex()];
        return str;
    }
}
