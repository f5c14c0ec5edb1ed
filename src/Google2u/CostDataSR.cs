/*
 * Holds a fixed table of 84 cost rows, sellRate0 to sellRate83, built in code and reached through
 * one lazily created instance. The private constructor fills Rows in the same order as the rowIds
 * enum and the rowNames array. Each lookup turns a row id into a list position, either by casting
 * the enum value or by parsing a string with Enum.Parse. A string that does not parse is logged
 * through Unity's Debug.LogError and yields null, so callers must check the result.
 */
using System;
using System.Collections.Generic;

namespace Google2u {

#region CostDataSRDB
/// <summary>
/// CostDataSR Database
/// </summary>
public sealed class CostDataSR : Google2u.IGoogle2uDB {

    /// <summary>
    /// Row ids as strings in the same order as rowIds, so rowNames[i] is the name of enum value i;
    /// rowNames[10] is "sellRate10". A new row must be added here, in rowIds and in the constructor
    /// at the same position.
    /// </summary>
    public string[] rowNames = new string[] {
        "sellRate0",
        "sellRate1",
        "sellRate2",
        "sellRate3",
        "sellRate4",
        "sellRate5",
        "sellRate6",
        "sellRate7",
        "sellRate8",
        "sellRate9",
        "sellRate10",
        "sellRate11",
        "sellRate12",
        "sellRate13",
        "sellRate14",
        "sellRate15",
        "sellRate16",
        "sellRate17",
        "sellRate18",
        "sellRate19",
        "sellRate20",
        "sellRate21",
        "sellRate22",
        "sellRate23",
        "sellRate24",
        "sellRate25",
        "sellRate26",
        "sellRate27",
        "sellRate28",
        "sellRate29",
        "sellRate30",
        "sellRate31",
        "sellRate32",
        "sellRate33",
        "sellRate34",
        "sellRate35",
        "sellRate36",
        "sellRate37",
        "sellRate38",
        "sellRate39",
        "sellRate40",
        "sellRate41",
        "sellRate42",
        "sellRate43",
        "sellRate44",
        "sellRate45",
        "sellRate46",
        "sellRate47",
        "sellRate48",
        "sellRate49",
        "sellRate50",
        "sellRate51",
        "sellRate52",
        "sellRate53",
        "sellRate54",
        "sellRate55",
        "sellRate56",
        "sellRate57",
        "sellRate58",
        "sellRate59",
        "sellRate60",
        "sellRate61",
        "sellRate62",
        "sellRate63",
        "sellRate64",
        "sellRate65",
        "sellRate66",
        "sellRate67",
        "sellRate68",
        "sellRate69",
        "sellRate70",
        "sellRate71",
        "sellRate72",
        "sellRate73",
        "sellRate74",
        "sellRate75",
        "sellRate76",
        "sellRate77",
        "sellRate78",
        "sellRate79",
        "sellRate80",
        "sellRate81",
        "sellRate82",
        "sellRate83",
    };


    /// <summary>
    /// Enum values are indices into Rows, starting at 0. sellRate4 is 4, which selects the row
    /// built with level 4.
    /// </summary>
    public enum rowIds : int {
        /// <summary>
        /// Members have no explicit numbers and take consecutive values from 0, so inserting one
        /// shifts every later value and the Rows position it selects.
        /// </summary>
        sellRate0,
        sellRate1,
        sellRate2,
        sellRate3,
        sellRate4,
        sellRate5,
        sellRate6,
        sellRate7,
        sellRate8,
        sellRate9,
        sellRate10,
        sellRate11,
        sellRate12,
        sellRate13,
        sellRate14,
        sellRate15,
        sellRate16,
        sellRate17,
        sellRate18,
        sellRate19,
        sellRate20,
        sellRate21,
        sellRate22,
        sellRate23,
        sellRate24,
        sellRate25,
        sellRate26,
        sellRate27,
        sellRate28,
        sellRate29,
        sellRate30,
        sellRate31,
        sellRate32,
        sellRate33,
        sellRate34,
        sellRate35,
        sellRate36,
        sellRate37,
        sellRate38,
        sellRate39,
        sellRate40,
        sellRate41,
        sellRate42,
        sellRate43,
        sellRate44,
        sellRate45,
        sellRate46,
        sellRate47,
        sellRate48,
        sellRate49,
        sellRate50,
        sellRate51,
        sellRate52,
        sellRate53,
        sellRate54,
        sellRate55,
        sellRate56,
        sellRate57,
        sellRate58,
        sellRate59,
        sellRate60,
        sellRate61,
        sellRate62,
        sellRate63,
        sellRate64,
        sellRate65,
        sellRate66,
        sellRate67,
        sellRate68,
        sellRate69,
        sellRate70,
        sellRate71,
        sellRate72,
        sellRate73,
        sellRate74,
        sellRate75,
        sellRate76,
        sellRate77,
        sellRate78,
        sellRate79,
        sellRate80,
        sellRate81,
        sellRate82,
        sellRate83,
    };


    /// <summary>
    /// Position i holds the row for rowIds value i. The list is public, so anything that adds,
    /// removes or reorders entries after construction changes what every lookup returns.
    /// </summary>
    public List<CostDataSRRow> Rows= new List<CostDataSRRow>();
    /// <summary>
    /// Private, so the only instance is the one built by the nested holder on first access to
    /// Instance.
    /// </summary>
    private CostDataSR () {

		// Rows must be added in rowIds order because lookups index the list by enum value, not by
		// level. The arguments are id, level, material id and quantity, so sellRate4 costs 200 of
		// material 1.
		Rows.Add(new CostDataSRRow("sellRate0","0","0","50"));
		// Every argument, including the numeric ones, is passed as a string, so any conversion
		// happens inside CostDataSRRow.
		Rows.Add(new CostDataSRRow("sellRate1","1","1","60"));
		Rows.Add(new CostDataSRRow("sellRate2","2","2","70"));
		Rows.Add(new CostDataSRRow("sellRate3","3","3","120"));
		Rows.Add(new CostDataSRRow("sellRate4","4","1","200"));
		Rows.Add(new CostDataSRRow("sellRate5","5","2","250"));
		Rows.Add(new CostDataSRRow("sellRate6","6","4","120"));
		Rows.Add(new CostDataSRRow("sellRate7","7","0","400"));
		Rows.Add(new CostDataSRRow("sellRate8","8","3","280"));
		Rows.Add(new CostDataSRRow("sellRate9","9","4","150"));
		Rows.Add(new CostDataSRRow("sellRate10","10","1","500"));
		Rows.Add(new CostDataSRRow("sellRate11","11","3","380"));
		Rows.Add(new CostDataSRRow("sellRate12","12","5","100"));
		Rows.Add(new CostDataSRRow("sellRate13","13","0","1000"));
		Rows.Add(new CostDataSRRow("sellRate14","14","4","200"));
		Rows.Add(new CostDataSRRow("sellRate15","15","7","60"));
		Rows.Add(new CostDataSRRow("sellRate16","16","2","450"));
		Rows.Add(new CostDataSRRow("sellRate17","17","1","1500"));
		Rows.Add(new CostDataSRRow("sellRate18","18","8","50"));
		Rows.Add(new CostDataSRRow("sellRate19","19","6","120"));
		Rows.Add(new CostDataSRRow("sellRate20","20","7","80"));
		Rows.Add(new CostDataSRRow("sellRate21","21","9","30"));
		Rows.Add(new CostDataSRRow("sellRate22","22","6","130"));
		Rows.Add(new CostDataSRRow("sellRate23","23","2","2100"));
		Rows.Add(new CostDataSRRow("sellRate24","24","10","17"));
		Rows.Add(new CostDataSRRow("sellRate25","25","3","1100"));
		Rows.Add(new CostDataSRRow("sellRate26","26","8","70"));
		Rows.Add(new CostDataSRRow("sellRate27","27","11","17"));
		Rows.Add(new CostDataSRRow("sellRate28","28","6","200"));
		Rows.Add(new CostDataSRRow("sellRate29","29","5","420"));
		Rows.Add(new CostDataSRRow("sellRate30","30","12","15"));
		Rows.Add(new CostDataSRRow("sellRate31","31","4","520"));
		Rows.Add(new CostDataSRRow("sellRate32","32","8","100"));
		Rows.Add(new CostDataSRRow("sellRate33","33","13","13"));
		Rows.Add(new CostDataSRRow("sellRate34","34","9","50"));
		Rows.Add(new CostDataSRRow("sellRate35","35","10","20"));
		Rows.Add(new CostDataSRRow("sellRate36","36","14","6"));
		Rows.Add(new CostDataSRRow("sellRate37","37","4","600"));
		Rows.Add(new CostDataSRRow("sellRate38","38","7","140"));
		Rows.Add(new CostDataSRRow("sellRate39","39","4","600"));
		Rows.Add(new CostDataSRRow("sellRate40","40","12","18"));
		Rows.Add(new CostDataSRRow("sellRate41","41","8","120"));
		Rows.Add(new CostDataSRRow("sellRate42","42","15","6"));
		Rows.Add(new CostDataSRRow("sellRate43","43","5","500"));
		Rows.Add(new CostDataSRRow("sellRate44","44","6","250"));
		Rows.Add(new CostDataSRRow("sellRate45","45","4","600"));
		Rows.Add(new CostDataSRRow("sellRate46","46","14","5"));
		Rows.Add(new CostDataSRRow("sellRate47","47","5","520"));
		Rows.Add(new CostDataSRRow("sellRate48","48","12","30"));
		Rows.Add(new CostDataSRRow("sellRate49","49","7","200"));
		Rows.Add(new CostDataSRRow("sellRate50","50","6","320"));
		Rows.Add(new CostDataSRRow("sellRate51","51","8","130"));
		Rows.Add(new CostDataSRRow("sellRate52","52","5","600"));
		Rows.Add(new CostDataSRRow("sellRate53","53","12","30"));
		Rows.Add(new CostDataSRRow("sellRate54","54","4","800"));
		Rows.Add(new CostDataSRRow("sellRate55","55","6","320"));
		Rows.Add(new CostDataSRRow("sellRate56","56","5","670"));
		Rows.Add(new CostDataSRRow("sellRate57","57","8","150"));
		Rows.Add(new CostDataSRRow("sellRate58","58","7","200"));
		Rows.Add(new CostDataSRRow("sellRate59","59","6","350"));
		Rows.Add(new CostDataSRRow("sellRate60","60","12","30"));
		Rows.Add(new CostDataSRRow("sellRate61","61","5","650"));
		Rows.Add(new CostDataSRRow("sellRate62","62","4","750"));
		Rows.Add(new CostDataSRRow("sellRate63","63","8","130"));
		Rows.Add(new CostDataSRRow("sellRate64","64","14","15"));
		Rows.Add(new CostDataSRRow("sellRate65","65","7","200"));
		Rows.Add(new CostDataSRRow("sellRate66","66","9","60"));
		Rows.Add(new CostDataSRRow("sellRate67","67","12","40"));
		Rows.Add(new CostDataSRRow("sellRate68","68","6","350"));
		Rows.Add(new CostDataSRRow("sellRate69","69","8","220"));
		Rows.Add(new CostDataSRRow("sellRate70","70","9","100"));
		Rows.Add(new CostDataSRRow("sellRate71","71","14","25"));
		Rows.Add(new CostDataSRRow("sellRate72","72","5","1000"));
		Rows.Add(new CostDataSRRow("sellRate73","73","12","70"));
		Rows.Add(new CostDataSRRow("sellRate74","74","7","300"));
		Rows.Add(new CostDataSRRow("sellRate75","75","9","130"));
		Rows.Add(new CostDataSRRow("sellRate76","76","8","250"));
		Rows.Add(new CostDataSRRow("sellRate77","77","12","100"));
		Rows.Add(new CostDataSRRow("sellRate78","78","4","1000"));
		Rows.Add(new CostDataSRRow("sellRate79","79","14","35"));
		Rows.Add(new CostDataSRRow("sellRate80","80","7","450"));
		Rows.Add(new CostDataSRRow("sellRate81","81","12","130"));
		Rows.Add(new CostDataSRRow("sellRate82","82","12","160"));
		// Last row, at position 83, matching the last rowIds member; Rows ends with 84 entries.
		Rows.Add(new CostDataSRRow("sellRate83","83","7","600"));
    }

    /// <summary>
    /// Gets the Static instance of CostDataSR.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static CostDataSR Instance {
	    // The first read touches NestedCostDataSR, which triggers its type initializer and builds
	    // the table; later reads return the same object.
	    get {
	    	return NestedCostDataSR.instance;
	    }
    }

    /// <summary>
    /// Holder that defers building the table until Instance is first read, rather than when
    /// CostDataSR itself is first touched.
    /// </summary>
    private class NestedCostDataSR {
        /// <summary>
        /// An explicit static constructor, even an empty one, keeps the compiler from marking the
        /// type beforefieldinit, so the runtime initializes instance at first access to this class
        /// and not earlier.
        /// </summary>
        static NestedCostDataSR () {
        }

        /// <summary>
        /// The runtime runs a type initializer once, so every caller shares this single table.
        /// </summary>
        internal static readonly CostDataSR instance = new CostDataSR();
    }

    /// <summary>
    /// Returns the row through the IGoogle2uRow interface, so generic code can use it without
    /// knowing CostDataSRRow.
    /// </summary>
    public Google2u.IGoogle2uRow GetGenRow(string in_RowString) {
        Google2u.IGoogle2uRow returnRow = null;
        try {
            // Enum.Parse matches names case-sensitively and also accepts numeric text: "sellRate7"
            // and "7" both give 7, so Rows[7]. "sellrate7", an empty string or null raise
            // ArgumentException or its subclass ArgumentNullException. Numeric text past the
            // table, such as "90", parses to 90 and makes the list indexer raise
            // ArgumentOutOfRangeException, also an ArgumentException subclass, so it reaches this
            // same catch.
            returnRow = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
        } catch (ArgumentException) {
            // The error is logged, not rethrown, so returnRow stays null and null is returned.
            UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
        }
        return returnRow;
    }


    /// <summary>
    /// Skips parsing: the enum value is cast straight to a list position, so sellRate83 returns
    /// Rows[83].
    /// </summary>
    public Google2u.IGoogle2uRow GetGenRow(rowIds in_RowID) {
        Google2u.IGoogle2uRow returnRow = null;
        try {
            // No range check precedes the index; a value cast into rowIds from an int outside 0 to
            // 83 reaches the List indexer as is.
            returnRow = Rows[(int)in_RowID];
        } catch (KeyNotFoundException e) {
            UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return returnRow;
    }


    /// <summary>
    /// Same position lookup as the enum GetGenRow, but typed as CostDataSRRow so callers reach row
    /// members without a cast.
    /// </summary>
    public CostDataSRRow GetRow(rowIds in_RowID) {
        CostDataSRRow returnItem = null;
        try {
            returnItem = Rows[(int)in_RowID];
        } catch (KeyNotFoundException e) {
            UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
        }
        return returnItem;
    }


    /// <summary>
    /// Parsing and failure handling match the string GetGenRow: the input is logged and null is
    /// returned when it cannot be resolved.
    /// </summary>
    public CostDataSRRow GetRow(string in_RowString) {
        CostDataSRRow returnItem = null;
        try {
            returnItem = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
        } catch (ArgumentException) {
            UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
        }
        return returnItem;
    }


}

#endregion CostDataSRDB

}
