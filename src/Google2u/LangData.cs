/*
 * Builds a fixed text table in which each row pairs a numeric uid with the pieces of one
 * bar-separated string. LangData keeps 66 such rows in a list reached through one lazily created
 * instance, filled by its private constructor in the same order as the rowIds enum and the
 * rowNames array. Lookups turn a row id into a list position by casting the enum or parsing a
 * string, logging and returning null when a string cannot be resolved. Rows also expose their two
 * columns as strings by index or by column name for generic access through IGoogle2uRow.
 */
using System;
using System.Collections.Generic;

namespace Google2u {
#region Define LangData Data Elements
/// <summary>
/// LangData Data
/// </summary>
[System.Serializable]
public class LangDataRow : Google2u.IGoogle2uRow {
    /// <summary>
    /// Parsed from the second constructor argument; it restarts in each group (ug rows 0 to 18,
    /// stats rows 0 to 19, message rows all 0), so it is not the position in LangData.Rows.
    /// </summary>
    public int _uid;
    /// <summary>
    /// Pieces of the source text in their original order; for the rows built here, index 0 is the
    /// text before the bar and index 1 the text after it, such as "Max HP" for stats1.
    /// </summary>
    public List<string> _name;
    public LangDataRow (string __ID ,string __uid ,string __name) {
        _name = new List<string>();
        int outint;
        // If __uid is not a valid Int32, the error is logged and construction goes on with _uid
        // left at its default of 0.
        if (Int32.TryParse(__uid, out outint))
        {
             _uid = outint;
        }
        else
        {
            UnityEngine.Debug.LogError("Failed To Convert _uid string: " + __uid + " to int");
        }
        // RemoveEmptyEntries drops empty pieces, so "a||b" gives two entries, a trailing bar adds
        // none, and an empty string leaves an empty list; a dropped piece shifts the positions of
        // the pieces after it.
        foreach (var split in __name.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
        {
            // Trim removes whitespace only at the ends of each piece; inner newlines, as in "No
            // more\nCompany", stay in the text.
            _name.Add(split.Trim());
        }
    }
    /// <summary>
    /// Column count reported to generic callers, matching the two indices, 0 for uid and 1 for
    /// name, that GetStringDataByIndex handles.
    /// </summary>
    public int Length {
    	get {
    		return 2;
    	}
    }
    /// <summary>
    /// Read-only and forwards to GetStringDataByIndex, so row[0] is the uid as text.
    /// </summary>
    public string this[int i] {
        get {
            return GetStringDataByIndex(i);
        }
    }

    public string GetStringDataByIndex(int index)
    {
       string data_string = string.Empty;

       // Any index other than 0 or 1, including negative ones, matches no case and returns the
       // empty string.
       switch (index) {
            case 0:
                data_string = _uid.ToString();
                break;
            case 1:
                data_string = _name.ToString();
                break;
       }

       return data_string;
    }

    public string GetStringData(string colID)
     {
        string data_string = string.Empty;

        // Column names match case-sensitively: "uid" and "name" are recognised, while "UID" or an
        // unknown name returns the empty string.
        switch (colID) {
            case "uid":
                data_string = _uid.ToString();
                break;
            case "name":
                data_string = _name.ToString();
                break;
        }

        return data_string;
    }

     /// <summary>
     /// Produces text of the form "{uid : 4} {name : ...} " with a trailing space; the name part
     /// uses the same List ToString call as the column getters.
     /// </summary>
     public override string ToString() {
        string result = string.Empty;
        result += "{uid : " + _uid.ToString() + "} ";
        result += "{name : "   + _name.ToString() + "} ";
        return result;
    }
}

#endregion Define LangData Data Elements

#region LangDataDB
/// <summary>
/// LangData Database
/// </summary>
public sealed class LangData : Google2u.IGoogle2uDB {

    /// <summary>
    /// Row ids as strings, 66 entries in rowIds order: ug0 to ug18 at 0 to 18, stats0 to stats19 at
    /// 19 to 38, then defeatBoss at 39 through thankYou at 65.
    /// </summary>
    public string[] rowNames = new string[] {
        "ug0",
        "ug1",
        "ug2",
        "ug3",
        "ug4",
        "ug5",
        "ug6",
        "ug7",
        "ug8",
        "ug9",
        "ug10",
        "ug11",
        "ug12",
        "ug13",
        "ug14",
        "ug15",
        "ug16",
        "ug17",
        "ug18",
        "stats0",
        "stats1",
        "stats2",
        "stats3",
        "stats4",
        "stats5",
        "stats6",
        "stats7",
        "stats8",
        "stats9",
        "stats10",
        "stats11",
        "stats12",
        "stats13",
        "stats14",
        "stats15",
        "stats16",
        "stats17",
        "stats18",
        "stats19",
        "defeatBoss",
        "mimicFull",
        "noStone",
        "slotIsMax",
        "nothingToSell",
        "noMoreCom",
        "reinCheck",
        "reinNG",
        "addSlotCheck",
        "hireCheck",
        "lvupCheck",
        "noEnemy",
        "getAdMoney",
        "getAdStone",
        "getRedStone",
        "getIdleReward",
        "loot",
        "purchaseStone",
        "deployNum",
        "incDeploy",
        "hireCompany",
        "slotMax",
        "noMoreHire",
        "pleaseReview",
        "reviewSure",
        "reviewNo",
        "thankYou",
    };


    /// <summary>
    /// Values are list positions, not uids: stats4 is 23 and selects the row whose _uid is 4, and
    /// defeatBoss is 39. Inserting a member shifts every later value, so rowNames and the
    /// constructor must change at the same place.
    /// </summary>
    public enum rowIds : int {
        ug0,
        ug1,
        ug2,
        ug3,
        ug4,
        ug5,
        ug6,
        ug7,
        ug8,
        ug9,
        ug10,
        ug11,
        ug12,
        ug13,
        ug14,
        ug15,
        ug16,
        ug17,
        ug18,
        stats0,
        stats1,
        stats2,
        stats3,
        stats4,
        stats5,
        stats6,
        stats7,
        stats8,
        stats9,
        stats10,
        stats11,
        stats12,
        stats13,
        stats14,
        stats15,
        stats16,
        stats17,
        stats18,
        stats19,
        defeatBoss,
        mimicFull,
        noStone,
        slotIsMax,
        nothingToSell,
        noMoreCom,
        reinCheck,
        reinNG,
        addSlotCheck,
        hireCheck,
        lvupCheck,
        noEnemy,
        getAdMoney,
        getAdStone,
        getRedStone,
        getIdleReward,
        loot,
        purchaseStone,
        deployNum,
        incDeploy,
        hireCompany,
        slotMax,
        noMoreHire,
        pleaseReview,
        reviewSure,
        reviewNo,
        thankYou,
    };


    /// <summary>
    /// Lookups index this list by enum value, so its order is the only link between ids and rows.
    /// </summary>
    public List<LangDataRow> Rows= new List<LangDataRow>();
    private LangData () {

		// Rows must be added in rowIds order. The first argument is the id as text, but lookups
		// never compare it and rely on position alone; the second is the uid and the third the
		// bar-separated text.
		Rows.Add(new LangDataRow("ug0","0","騎士の攻撃力|Attack power"));
		Rows.Add(new LangDataRow("ug1","1","騎士の体力|Health"));
		Rows.Add(new LangDataRow("ug2","2","騎士の速度|Attack speed"));
		Rows.Add(new LangDataRow("ug3","3","たまのひ応援|Fireball heal"));
		Rows.Add(new LangDataRow("ug4","4","輝石パワー|Knight's damage rate"));
		Rows.Add(new LangDataRow("ug5","5","輝石バリア|Knight's health rate"));
		Rows.Add(new LangDataRow("ug6","6","武器の会心率|Critical rate"));
		Rows.Add(new LangDataRow("ug7","7","武器の会心ダメージ|Critical damage"));
		Rows.Add(new LangDataRow("ug8","8","もっと食え|Eat more!"));
		Rows.Add(new LangDataRow("ug9","9","もっと働け|Move faster!"));
		Rows.Add(new LangDataRow("ug10","10","もっと吸え|Collect more!"));
		Rows.Add(new LangDataRow("ug11","11","胃拡張率|Mimic capacity rate"));
		Rows.Add(new LangDataRow("ug12","12","素材をもっと高く売る|Sell higher!"));
		Rows.Add(new LangDataRow("ug13","13","援護攻撃威力|Fireball damage rate"));
		Rows.Add(new LangDataRow("ug14","14","援護攻撃チャージ|Fireball cooldown"));
		Rows.Add(new LangDataRow("ug15","15","援護攻撃の輝石Drop|Fireball attack drops GlowStone"));
		Rows.Add(new LangDataRow("ug16","16","回復スキルチャージ|Heal skill cooldown"));
		Rows.Add(new LangDataRow("ug17","17","PowUpスキル持続力|Power up skill duration"));
		Rows.Add(new LangDataRow("ug18","18","転生|Rebirth"));
		// stats0 starts a group whose uids restart at 0, yet it sits at position 19 in Rows.
		Rows.Add(new LangDataRow("stats0","0","与ダメージ|Damage"));
		Rows.Add(new LangDataRow("stats1","1","最大HP|Max HP"));
		Rows.Add(new LangDataRow("stats2","2","攻撃頻度|Speed"));
		Rows.Add(new LangDataRow("stats3","3","自動回復量|Heal"));
		Rows.Add(new LangDataRow("stats4","4","与ダメ増加率|Damage rate"));
		Rows.Add(new LangDataRow("stats5","5","最大HP増加率|Max HP rate"));
		Rows.Add(new LangDataRow("stats6","6","会心率|Critical rate"));
		Rows.Add(new LangDataRow("stats7","7","会心ダメージ|Critical damage"));
		Rows.Add(new LangDataRow("stats8","8","ミミック胃袋|Mimic capacity"));
		Rows.Add(new LangDataRow("stats9","9","自動吸引頻度|Mimic speed"));
		Rows.Add(new LangDataRow("stats10","10","同時吸引数|Mimic collect number"));
		Rows.Add(new LangDataRow("stats11","11","胃袋増加率|Mimic capacity rate"));
		Rows.Add(new LangDataRow("stats12","12","販売価格|Price rate"));
		Rows.Add(new LangDataRow("stats13","13","援護与ダメ率|Damage rate"));
		Rows.Add(new LangDataRow("stats14","14","チャージ時間|Cooldown time"));
		Rows.Add(new LangDataRow("stats15","15","輝石Drop率|Drop rate"));
		Rows.Add(new LangDataRow("stats16","16","チャージ時間|Cooldown time"));
		Rows.Add(new LangDataRow("stats17","17","持続時間|Duration"));
		Rows.Add(new LangDataRow("stats18","18","自動回復率|Heal rate"));
		Rows.Add(new LangDataRow("stats19","19","敵の体力|Enemy HP"));
		// Every message row from here on passes uid 0, so these rows can be told apart only by
		// position.
		Rows.Add(new LangDataRow("defeatBoss","0","Boss撃破|Boss Defeated"));
		Rows.Add(new LangDataRow("mimicFull","0","お腹いっぱい|I'm full."));
		Rows.Add(new LangDataRow("noStone","0","グロウストーンが足りないぞ|You don't have enough GlowStones."));
		Rows.Add(new LangDataRow("slotIsMax","0","出撃数は最大だ|You have enough number of deployments."));
		Rows.Add(new LangDataRow("nothingToSell","0","売るものない|Nothing to sell."));
		Rows.Add(new LangDataRow("noMoreCom","0","これ以上仲間はいないようだ|No more companies."));
		// Each \n here is a real newline in the C# string; it survives the split and trim because
		// it sits inside a piece, not at either end.
		Rows.Add(new LangDataRow("reinCheck","0","たまのひ以外は初期状態に戻ります\n本当に転生してもよろしいですか？|You will lose your progress\nexcept Fireball upgrades.\n Do you really want to rebirth?"));
		Rows.Add(new LangDataRow("reinNG","0","Stage101に到達する必要があります|You need to reach to stage 101."));
		Rows.Add(new LangDataRow("addSlotCheck","0","同時に出撃できる仲間の数を\n増やすことができます\n本当に増やしますか？|Are you sure you want to\nadd number of deployments?"));
		Rows.Add(new LangDataRow("hireCheck","0","仲間を一人雇います\n本当に雇いますか？|Are you sure you want to\nhire a new company?"));
		Rows.Add(new LangDataRow("lvupCheck","0","仲間のLvが上がります\nよろしいですか？|Are you sure you want to\nlevel up this company?"));
		Rows.Add(new LangDataRow("noEnemy","0","敵がいません|No enemy."));
		Rows.Add(new LangDataRow("getAdMoney","0","広告視聴でお金を入手|Watch video Ad and get"));
		Rows.Add(new LangDataRow("getAdStone","0","広告視聴で青輝石を入手|Watch video Ad and get"));
		Rows.Add(new LangDataRow("getRedStone","0","赤輝石を入手|Get RedGlowStone"));
		Rows.Add(new LangDataRow("getIdleReward","0","放置報酬を手に入れたぞ|You got idle reward."));
		Rows.Add(new LangDataRow("loot","0","素材|Loot"));
		Rows.Add(new LangDataRow("purchaseStone","0","青輝石を購入する|Purchase BlueGlowStone"));
		Rows.Add(new LangDataRow("deployNum","0","出撃可能数|Deployment"));
		Rows.Add(new LangDataRow("incDeploy","0","増やす|Increase"));
		Rows.Add(new LangDataRow("hireCompany","0","雇う|Hire"));
		Rows.Add(new LangDataRow("slotMax","0","最大|Max"));
		Rows.Add(new LangDataRow("noMoreHire","0","もう誰も\nいません|No more\nCompany"));
		// The single bar splits this long text into just two pieces, each keeping its inner
		// newlines.
		Rows.Add(new LangDataRow("pleaseReview","0","ここまで遊んでいただき\n本当にありがとうございます!\nもしよろしければレビューを\n書いていただけないでしょうか？\n個人で開発しておりますので\n皆様のレビューが励みになります!|Would you mind taking a few minutes\nto write a review for me please?\nI'm making this game alone so\nyour kindly comments helps me a lot."));
		Rows.Add(new LangDataRow("reviewSure","0","いいよ|Sure!"));
		Rows.Add(new LangDataRow("reviewNo","0","やだよ|No thanks"));
		// Last row, at position 65, matching thankYou, the last rowIds member.
		Rows.Add(new LangDataRow("thankYou","0","ありがとうございます!\n今後も頑張ります!|Thank you so much!"));
    }

    /// <summary>
    /// Gets the Static instance of LangData.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static LangData Instance {
	    get {
	    	// The first read triggers NestedLangData's type initializer, which builds the table
	    	// once; later reads return the same object.
	    	return NestedLangData.instance;
	    }
    }

    private class NestedLangData {
        /// <summary>
        /// Empty, but its presence keeps the type out of beforefieldinit, so instance is created at
        /// first access to this class.
        /// </summary>
        static NestedLangData () {
        }

        /// <summary>
        /// Created once by the runtime's type initializer and shared by every caller.
        /// </summary>
        internal static readonly LangData instance = new LangData();
    }

    public Google2u.IGoogle2uRow GetGenRow(string in_RowString) {
        Google2u.IGoogle2uRow returnRow = null;
        try {
            // Same parsing as in CostDataSR: "noStone" and "41" both give 41 and return Rows[41].
            // Unknown or wrongly cased names, null, and numbers past 65 all end in an
            // ArgumentException or a subclass and reach the catch.
            returnRow = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
        } catch (ArgumentException) {
            // Logged rather than rethrown, so null is returned.
            UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
        }
        return returnRow;
    }


    public Google2u.IGoogle2uRow GetGenRow(rowIds in_RowID) {
        Google2u.IGoogle2uRow returnRow = null;
        try {
            // The enum is cast straight to a position, so thankYou returns Rows[65] with no
            // parsing.
            returnRow = Rows[(int)in_RowID];
        } catch (KeyNotFoundException e) {
            UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return returnRow;
    }


    /// <summary>
    /// Same position lookup as the enum GetGenRow, typed as LangDataRow so _uid and _name are
    /// reachable without a cast.
    /// </summary>
    public LangDataRow GetRow(rowIds in_RowID) {
        LangDataRow returnItem = null;
        try {
            returnItem = Rows[(int)in_RowID];
        } catch (KeyNotFoundException e) {
            UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return returnItem;
    }


    /// <summary>
    /// Parsing and failure handling match the string GetGenRow, returning null after logging when
    /// the text names no row.
    /// </summary>
    public LangDataRow GetRow(string in_RowString) {
        LangDataRow returnItem = null;
        try {
            returnItem = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
        } catch (ArgumentException) {
            UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
        }
        return returnItem;
    }


}

#endregion LangDataDB

}
