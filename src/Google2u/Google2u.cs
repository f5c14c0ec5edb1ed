/*
 * Embeds game data tables as code. Each table class builds its rows once from literal strings, and
 * each row constructor parses its delimited fields into ints, floats, strings and lists. When a
 * value fails to parse, the row logs it through Debug.LogError and either substitutes 0 or NaN or
 * leaves the field at its default. Callers reach a table through its static Instance and look rows
 * up by a rowIds value or a row name; this works because rows are added in the same order as the
 * enum, so enum value N is index N in Rows. Rows also expose each column as a string, by position
 * or by column name.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;


namespace Google2u{
	/// <summary>
	/// One parsed row of the ComData table; the lists are created and filled in the constructor, so
	/// the row is complete once constructed.
	/// </summary>
	[System.Serializable]
	public class ComDataRow : IGoogle2uRow {
		//data fields
		public int _uid;
		/// <summary>
		/// Filled by splitting on '|', so a cell such as "A|B" gives two names in source order.
		/// </summary>
		public List<string> _name;
		
		public string _statType;
		
		/// <summary>
		/// In every ComData row, _statVal, _atkFreq and _dmgRate each hold eight entries.
		/// </summary>
		public List<int> _statVal;
		
		public List<float> _atkFreq;
		
		public List<float> _dmgRate;
		
		//constructor
		public ComDataRow(string __ID, string __uid, string __name, string __statType, string __statVal, string __atkFreq, string __dmgRate){
			
			// The lists are created before any parsing, so they are never null even when a source
			// string yields no tokens.
			_name = new List<string>();
			_statVal = new List<int>();
			_atkFreq = new List<float>();
			_dmgRate = new List<float>();
			int int_uid;
			// NumberStyles.Any with InvariantCulture accepts surrounding white space and uses '.'
			// as the decimal separator whatever the device culture is.
			if (int.TryParse(__uid, NumberStyles.Any, CultureInfo.InvariantCulture, out int_uid)){
				_uid = int_uid;
			}
			else
			{
				// On failure _uid keeps its default of 0 and construction carries on.
				Debug.LogError("Failed To Convert _uid string: "+ __uid + " to int");
			}
			
			// RemoveEmptyEntries drops empty segments, so "A||B" or a trailing '|' adds no blank
			// names, and an empty __name gives an empty list.
			string[] split_name= __name.Split("|".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < split_name.Length; i ++)
			{
				_name.Add(split_name[i].Trim());
			}
			_statType = __statType.Trim();
			
			int int_statVal;
			// Tokens are not trimmed, but NumberStyles.Any allows leading and trailing white
			// space, so "1, 2" still parses to 1 and 2.
			string[] split_statVal= __statVal.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < split_statVal.Length; i ++){
				if(int.TryParse(split_statVal[i], NumberStyles.Any, CultureInfo.InvariantCulture, out int_statVal)){
					_statVal.Add(int_statVal);
				}
				else
				{
					// The 0 placeholder keeps positions aligned with the source tokens, so index k
					// still means the k-th comma-separated value.
					_statVal.Add(0);
					Debug.LogError("Failed To Convert _statVal string: "+split_statVal[i] + " to int");
				}
				
			}
			float float_atkFreq;
			string[] split_atkFreq= __atkFreq.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < split_atkFreq.Length; i ++){
				// Long literals such as "3.09999999999999" parse to the nearest float, about 3.1.
				if(float.TryParse(split_atkFreq[i], NumberStyles.Any, CultureInfo.InvariantCulture, out float_atkFreq)){
					_atkFreq.Add(float_atkFreq);
				}
				else
				{
					// NaN marks a failed value; arithmetic with it yields NaN and every comparison
					// with it is false.
					_atkFreq.Add(System.Single.NaN);
					Debug.LogError("Failed To Convert _atkFreq string: "+split_atkFreq[i] + " to float");
				}
				
			}
			float float_dmgRate;
			string[] split_dmgRate= __dmgRate.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < split_dmgRate.Length; i ++){
				if(float.TryParse(split_dmgRate[i], NumberStyles.Any, CultureInfo.InvariantCulture, out float_dmgRate)){
					_dmgRate.Add(float_dmgRate);
				}
				else
				{
					// Same NaN placeholder as _atkFreq, keeping _dmgRate positions aligned with
					// its tokens.
					_dmgRate.Add(System.Single.NaN);
					Debug.LogError("Failed To Convert _dmgRate string: "+split_dmgRate[i] + " to float");
				}
				
			}
			
		}
		//Indexer
		public int Length{
			get{
				// 6 is the number of cases, 0 to 5, that GetStringDataByIndex handles.
				return 6;
			}
		}
		/// <summary>
		/// Read-only indexer; row[2] returns the same string as GetStringDataByIndex(2).
		/// </summary>
		public string this[int i]{
			get{
				return GetStringDataByIndex(i);
			}
		}
		
		//Functions
		public string GetStringDataByIndex(int index){
			// An index outside 0 to 5 matches no case and returns the empty string.
			string returnStr_ = string.Empty;
			switch(index)
			{
			case 0:
				returnStr_ = _uid.ToString();
				break;
			case 1:
				// For list fields, List<T>.ToString() gives the type name rather than the
				// elements.
				returnStr_ = _name.ToString();
				break;
			case 2:
				returnStr_ = _statType.ToString();
				break;
			case 3:
				returnStr_ = _statVal.ToString();
				break;
			case 4:
				returnStr_ = _atkFreq.ToString();
				break;
			case 5:
				returnStr_ = _dmgRate.ToString();
				break;
			}
			return returnStr_;
		}
		public string GetStringData(string colID){
			string returnStr_ = string.Empty;
			// The match is exact and case-sensitive, so "UID" or an unknown name returns the empty
			// string.
			switch(colID)
			{
			case "uid":
				returnStr_ = _uid.ToString();
				break;
			case "name":
				returnStr_ = _name.ToString();
				break;
			case "statType":
				returnStr_ = _statType.ToString();
				break;
			case "statVal":
				returnStr_ = _statVal.ToString();
				break;
			case "atkFreq":
				returnStr_ = _atkFreq.ToString();
				break;
			case "dmgRate":
				returnStr_ = _dmgRate.ToString();
				break;
			}
			return returnStr_;
		}
		public override string ToString (){
			// Each field is appended as "{name : value} " with a trailing space; list fields show
			// their type name as above.
			string returnString_ = string.Empty;
			returnString_ += "{uid : " + _uid.ToString() +"} ";
			returnString_ += "{name : " + _name.ToString() +"} ";
			returnString_ += "{statType : " + _statType.ToString() +"} ";
			returnString_ += "{statVal : " + _statVal.ToString() +"} ";
			returnString_ += "{atkFreq : " + _atkFreq.ToString() +"} ";
			returnString_ += "{dmgRate : " + _dmgRate.ToString() +"} ";
			return returnString_;
		}
	}
	public sealed class ComData : IGoogle2uDB {
		/// <summary>
		/// rowNames, rowIds and the Add calls in the constructor share one order, so rowIds.com3 is
		/// 3, the index of "com3" in Rows.
		/// </summary>
		public string[] rowNames = new string[] {"com0","com1","com2","com3","com4","com5","com6","com7","com8","com9"};
		public List<ComDataRow> Rows = new List<ComDataRow>();
		
		public enum rowIds{com0, com1, com2, com3, com4, com5, com6, com7, com8, com9}
		
		/// <summary>
		/// The constructor is private, so the one instance is the one NestedComData creates.
		/// </summary>
		ComData() {
			// Arguments are row ID, uid, '|'-separated names, stat type, then three comma lists;
			// each uid here equals the row's position.
			Rows.Add(new ComDataRow("com0","0","魔法使い|Mage","heroAtk","300,1200,2700,4800,7500,10800,14700,19200","4.6,3.9,3.8,3.7,3.6,3.5,3.4,3.3","0.5,0.7,0.9,1.1,1.3,1.5,1.7,1.9"));
			Rows.Add(new ComDataRow("com1","1","弓使い|Archer","sellRate","100,200,300,400,500,600,700,800","4.2,3.8,3.7,3.6,3.5,3.4,3.3,3.2","1,1.2,1.4,1.6,1.8,2,2.2,2.4"));
			Rows.Add(new ComDataRow("com2","2","にわとり|Chicken","mimicPow","1,2,3,4,5,6,7,8","4.4,3.7,3.6,3.5,3.4,3.3,3.2,3.1","1.5,1.7,1.9,2.1,2.3,2.5,2.7,2.9"));
			Rows.Add(new ComDataRow("com3","3","大砲使い|Gunner","heroCriRate","5,10,15,20,25,30,35,40","5,3.6,3.5,3.4,3.3,3.2,3.1,3","2,2.2,2.4,2.6,2.8,3,3.2,3.4"));
			Rows.Add(new ComDataRow("com4","4","僧侶|Priest","heroMhpRate","50,100,150,200,250,300,350,400","4.8,3.5,3.4,3.3,3.2,3.1,3,2.9","2.5,2.7,2.9,3.1,3.3,3.5,3.7,3.9"));
			Rows.Add(new ComDataRow("com5","5","忍者|Ninja","heroCriDmg","100,200,300,400,500,600,700,800","3.6,3.4,3.3,3.2,3.1,3,2.9,2.8","3,3.2,3.4,3.6,3.8,4,4.2,4.4"));
			Rows.Add(new ComDataRow("com6","6","吟遊詩人|Minstrel","mimicCap","100,200,300,400,500,600,700,800","4,3.3,3.2,3.09999999999999,3,2.89999999999999,2.8,2.7","3.5,3.7,3.9,4.1,4.3,4.5,4.7,4.9"));
			Rows.Add(new ComDataRow("com7","7","戦士|Warrior","heroAtkRate","50,100,150,200,250,300,350,400","5.1,3.2,3.1,2.99999999999999,2.9,2.79999999999999,2.7,2.6","4,4.2,4.4,4.6,4.8,5,5.2,5.4"));
			Rows.Add(new ComDataRow("com8","8","さる|Monkey","atkSklDmg","50,100,150,200,250,300,350,400","3.8,3.1,3,2.89999999999999,2.8,2.69999999999999,2.6,2.5","4.5,4.7,4.9,5.1,5.3,5.5,5.7,5.9"));
			Rows.Add(new ComDataRow("com9","9","正体不明|Unknown","atkSklStoneRate","5,10,15,20,25,30,35,40","5.2,3,2.9,2.79999999999999,2.7,2.59999999999999,2.5,2.4","5,5.2,5.4,5.6,5.8,6,6.2,6.4"));
		}
		
		private class NestedComData {
			/// <summary>
			/// The runtime runs this static initializer once and thread-safely, so the ten rows are
			/// parsed a single time and shared by every caller.
			/// </summary>
			internal static readonly ComData instance = new ComData();
		}
		
		public static ComData Instance {
			get {
				return NestedComData.instance;
			}
		}
		
		public IGoogle2uRow GetGenRow( string in_RowString ){
			IGoogle2uRow returnVal = null;
			
			try{
				// Enum.Parse is case-sensitive and also takes numeric strings, so "com3" and "3"
				// both give index 3. "12" parses to an undefined value, and Rows[12] then throws
				// ArgumentOutOfRangeException, a subclass of ArgumentException, so it is caught
				// here, as is ArgumentNullException for null; each of these returns null.
				returnVal = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (System.ArgumentException) {
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			
			return returnVal;
		}
		public IGoogle2uRow GetGenRow( rowIds in_RowID ){
			IGoogle2uRow returnVal = null;
			
			try{
				// The enum value is used directly as the list index; the defined values 0 to 9 all
				// fall inside Rows.
				returnVal = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			
			return returnVal;
		}
		
		/// <summary>
		/// Same lookup as GetGenRow(rowIds), typed as ComDataRow so callers can read the fields
		/// without casting.
		/// </summary>
		public ComDataRow GetRow( rowIds in_RowID ){
			ComDataRow returnVal = null;
			
			try{
				returnVal = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			
			return returnVal;
		}
		public ComDataRow GetRow( string in_RowString ){
			ComDataRow returnVal = null;
			
			try{
				// Same name rules as GetGenRow(string): exact case, numeric strings allowed, null
				// returned after logging on failure.
				returnVal = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (System.ArgumentException) {
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			
			return returnVal;
		}
	}
	
	/// <summary>
	/// One parsed row of a cost table: a level plus material ids and quantities.
	/// </summary>
	[System.Serializable]
	public class CostDataCRRow : IGoogle2uRow {
		//data fields
		public int _lv;
		/// <summary>
		/// _matId and _qty come from comma lists; in every CostDataCR row both lists have the same
		/// count, so position i lines up, e.g. cri38 gives [14,15,16] and [40,20,120].
		/// </summary>
		public List<int> _matId;
		
		public List<int> _qty;
		
		//constructor
		public CostDataCRRow(string __ID, string __lv, string __matId, string __qty){
			
			_matId = new List<int>();
			_qty = new List<int>();
			int int_lv;
			if (int.TryParse(__lv, NumberStyles.Any, CultureInfo.InvariantCulture, out int_lv)){
				_lv = int_lv;
			}
			else
			{
				// On failure _lv keeps its default of 0.
				Debug.LogError("Failed To Convert _lv string: "+ __lv + " to int");
			}
			int int_matId;
			string[] split_matId= __matId.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < split_matId.Length; i ++){
				if(int.TryParse(split_matId[i], NumberStyles.Any, CultureInfo.InvariantCulture, out int_matId)){
					_matId.Add(int_matId);
				}
				else
				{
					// The 0 placeholder keeps _matId the same length as its token list, so it
					// stays in step with _qty.
					_matId.Add(0);
					Debug.LogError("Failed To Convert _matId string: "+split_matId[i] + " to int");
				}
				
			}
			int int_qty;
			string[] split_qty= __qty.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < split_qty.Length; i ++){
				if(int.TryParse(split_qty[i], NumberStyles.Any, CultureInfo.InvariantCulture, out int_qty)){
					_qty.Add(int_qty);
				}
				else
				{
					// Same placeholder as _matId, so a bad quantity does not shift later
					// quantities.
					_qty.Add(0);
					Debug.LogError("Failed To Convert _qty string: "+split_qty[i] + " to int");
				}
				
			}
			
		}
		//Indexer
		public int Length{
			get{
				// 3 matches cases 0 to 2 in GetStringDataByIndex.
				return 3;
			}
		}
		public string this[int i]{
			get{
				return GetStringDataByIndex(i);
			}
		}
		
		//Functions
		public string GetStringDataByIndex(int index){
			string returnStr_ = string.Empty;
			switch(index)
			{
			case 0:
				returnStr_ = _lv.ToString();
				break;
			case 1:
				returnStr_ = _matId.ToString();
				break;
			case 2:
				returnStr_ = _qty.ToString();
				break;
			}
			// An index outside 0 to 2 returns the empty string; list columns give the list's type
			// name.
			return returnStr_;
		}
		public string GetStringData(string colID){
			string returnStr_ = string.Empty;
			switch(colID)
			{
			// Exact, case-sensitive column names; anything else returns the empty string.
			case "lv":
				returnStr_ = _lv.ToString();
				break;
			case "matId":
				returnStr_ = _matId.ToString();
				break;
			case "qty":
				returnStr_ = _qty.ToString();
				break;
			}
			return returnStr_;
		}
		public override string ToString (){
			string returnString_ = string.Empty;
			returnString_ += "{lv : " + _lv.ToString() +"} ";
			returnString_ += "{matId : " + _matId.ToString() +"} ";
			returnString_ += "{qty : " + _qty.ToString() +"} ";
			return returnString_;
		}
	}
	public sealed class CostDataCR : IGoogle2uDB {
		/// <summary>
		/// 42 names, cri0 to cri41, in the same order as rowIds and the Add calls; each row's lv
		/// equals its index.
		/// </summary>
		public string[] rowNames = new string[] {"cri0","cri1","cri2","cri3","cri4","cri5","cri6","cri7","cri8","cri9","cri10","cri11","cri12","cri13","cri14","cri15","cri16","cri17","cri18","cri19","cri20","cri21","cri22","cri23","cri24","cri25","cri26","cri27","cri28","cri29","cri30","cri31","cri32","cri33","cri34","cri35","cri36","cri37","cri38","cri39","cri40","cri41"};
		public List<CostDataCRRow> Rows = new List<CostDataCRRow>();
		
		public enum rowIds{cri0, cri1, cri2, cri3, cri4, cri5, cri6, cri7, cri8, cri9, cri10, cri11, cri12, cri13, cri14, cri15, cri16, cri17, cri18, cri19, cri20, cri21, cri22, cri23, cri24, cri25, cri26, cri27, cri28, cri29, cri30, cri31, cri32, cri33, cri34, cri35, cri36, cri37, cri38, cri39, cri40, cri41}
		
		CostDataCR() {
			// Arguments are row ID, level, material id list, quantity list.
			Rows.Add(new CostDataCRRow("cri0","0","0","60"));
			Rows.Add(new CostDataCRRow("cri1","1","1","80"));
			Rows.Add(new CostDataCRRow("cri2","2","2","60"));
			Rows.Add(new CostDataCRRow("cri3","3","3","140"));
			Rows.Add(new CostDataCRRow("cri4","4","2","180"));
			Rows.Add(new CostDataCRRow("cri5","5","4","250"));
			Rows.Add(new CostDataCRRow("cri6","6","5","230"));
			Rows.Add(new CostDataCRRow("cri7","7","1","500"));
			Rows.Add(new CostDataCRRow("cri8","8","6","150"));
			Rows.Add(new CostDataCRRow("cri9","9","3","800"));
			Rows.Add(new CostDataCRRow("cri10","10","7","90"));
			Rows.Add(new CostDataCRRow("cri11","11","6","130"));
			Rows.Add(new CostDataCRRow("cri12","12","8","70"));
			Rows.Add(new CostDataCRRow("cri13","13","4","420"));
			Rows.Add(new CostDataCRRow("cri14","14","9","40"));
			Rows.Add(new CostDataCRRow("cri15","15","5","380"));
			Rows.Add(new CostDataCRRow("cri16","16","10","30"));
			Rows.Add(new CostDataCRRow("cri17","17","6","250"));
			Rows.Add(new CostDataCRRow("cri18","18","11","40"));
			Rows.Add(new CostDataCRRow("cri19","19","7","180"));
			Rows.Add(new CostDataCRRow("cri20","20","12","30"));
			Rows.Add(new CostDataCRRow("cri21","21","3","2000"));
			Rows.Add(new CostDataCRRow("cri22","22","13","20"));
			Rows.Add(new CostDataCRRow("cri23","23","4","800"));
			Rows.Add(new CostDataCRRow("cri24","24","14","10"));
			Rows.Add(new CostDataCRRow("cri25","25","11","50"));
			Rows.Add(new CostDataCRRow("cri26","26","10","50"));
			Rows.Add(new CostDataCRRow("cri27","27","7","300"));
			Rows.Add(new CostDataCRRow("cri28","28","15","15"));
			Rows.Add(new CostDataCRRow("cri29","29","9","90"));
			Rows.Add(new CostDataCRRow("cri30","30","13","15"));
			Rows.Add(new CostDataCRRow("cri31","31","11","50"));
			Rows.Add(new CostDataCRRow("cri32","32","16","5"));
			Rows.Add(new CostDataCRRow("cri33","33","15","10"));
			Rows.Add(new CostDataCRRow("cri34","34","14","20"));
			// From here on, rows list several materials, with one quantity per material in
			// matching order.
			Rows.Add(new CostDataCRRow("cri35","35","15,16","20,10"));
			Rows.Add(new CostDataCRRow("cri36","36","16,17","10,10"));
			Rows.Add(new CostDataCRRow("cri37","37","15,16,17","20,10,10"));
			Rows.Add(new CostDataCRRow("cri38","38","14,15,16","40,20,120"));
			Rows.Add(new CostDataCRRow("cri39","39","15,16,17","40,20,20"));
			Rows.Add(new CostDataCRRow("cri40","40","16,17","30,20"));
			Rows.Add(new CostDataCRRow("cri41","41","15,17","30,20"));
		}
		
		private class NestedCostDataCR {
			/// <summary>
			/// Built once by the runtime's static initialization, so the 42 rows are parsed a
			/// single time.
			/// </summary>
			internal static readonly CostDataCR instance = new CostDataCR();
		}
		
		public static CostDataCR Instance {
			get {
				return NestedCostDataCR.instance;
			}
		}
		
		public IGoogle2uRow GetGenRow( string in_RowString ){
			IGoogle2uRow returnVal = null;
			
			try{
				// Enum.Parse accepts "cri5" or "5"; an unknown name, null, or a number beyond 41
				// is caught as ArgumentException, logged, and returns null.
				returnVal = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (System.ArgumentException) {
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			
			return returnVal;
		}
		public IGoogle2uRow GetGenRow( rowIds in_RowID ){
			IGoogle2uRow returnVal = null;
			
			try{
				// The enum value is the index; defined values 0 to 41 are all within Rows.
				returnVal = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			
			return returnVal;
		}
		
		public CostDataCRRow GetRow( rowIds in_RowID ){
			CostDataCRRow returnVal = null;
			
			try{
				// Typed form of GetGenRow(rowIds), returning CostDataCRRow.
				returnVal = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException e){
				Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			
			return returnVal;
		}
		public CostDataCRRow GetRow( string in_RowString ){
			CostDataCRRow returnVal = null;
			
			try{
				// Same name handling as GetGenRow(string), typed as CostDataCRRow.
				returnVal = Rows[(int)System.Enum.Parse(typeof(rowIds), in_RowString)];
			}
			catch (System.ArgumentException) {
				Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
			}
			
			return returnVal;
		}
	}
	
	/// <summary>
	/// Same layout and parsing as CostDataCRRow: a level plus aligned material id and quantity
	/// lists.
	/// </summary>
	[System.Serializable]
	public class CostDataSRRow : IGoogle2uRow {
		//data fields
		public int _lv;
		public List<int> _matId;
		
		public List<int> _qty;
		
		//constructor
		public CostDataSRRow(string __ID, string __lv, string __matId, string __qty){
			
			_matId = new List<int>();
			_qty = new List<int>();
			int int_lv;
			// NumberStyles.Any with InvariantCulture; on failure _lv stays 0 and an error is
			// logged.
			if (int.TryParse(__lv, NumberStyles.Any, CultureInfo.InvariantCulture, out int_lv)){
				_lv = int_lv;
			}
			else
			{
				Debug.LogError("Failed To Convert _lv string: "+ __lv + " to int");
			}
			int int_matId;
			// RemoveEmptyEntries skips empty tokens, so "15,,16" gives two ids, and an empty
			// string gives an empty list.
			string[] split_matId= __matId.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < split_matId.Length; i ++){
				if(int.TryParse(split_matId[i], NumberStyles.Any, CultureInfo.InvariantCulture, out int_matId)){
					_matId.Add(int_matId);
				}
				else
				{
					// The 0 placeholder keeps _matId positions matching the source tokens.
					_matId.Add(0);
					Debug.LogError("Failed To Convert _matId string: "+split_matId[i] + " to int");
				}
				
			}
			int int_qty;
			string[] split_qty= __qty.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < split_qty.Length; i ++){
				if(int.TryParse(split_qty[i], NumberStyles.Any, CultureInfo.InvariantCulture, out int_qty)){
					_qty.Add(int_qty);
				}
				else
				{
					// Same placeholder rule for _qty, keeping it aligned by position with _matId.
					_qty.Add(0);
					Debug.LogError("Failed To Convert _qty string: "+split_qty[i] + " to int");
				}
				
			}
			
		}
		//Indexer
		public int Length{
			get{
				// 3 columns, matching the cases in GetStringDataByIndex.
				return 3;
			}
		}
		public string this[int i]{
			get{
				return GetStringDataByIndex(i);
			}
		}
		
		//Functions
		public string GetStringDataByIndex(int index){
			// Out-of-range indices return the empty string; list columns return the list's type
			// name.
			string returnStr_ = string.Empty;
			switch(index)
			{
			case 0:
				returnStr_ = _lv.ToString();
				break;
			case 1:
				returnStr_ = _matId.ToString();
				break;
			case 2:
				returnStr_ = _qty.ToString();
				break;
			}
			return returnStr_;
		}
		public string GetStringData(string colID){
			string returnStr_ = string.Empty;
			switch(colID)
			{
			case "lv":
				returnStr_ = _lv.ToString();
				break;
			case "matId":
				returnStr_ = _matId.ToString();
				break;
			case "qty":
				returnStr_ = _qty.ToString();
				break;
			}
			return returnStr_;
		}
		public override string ToString (){
			// Builds "{lv : n} {matId : ...} {qty : ...} ", where the list parts are type names
			// rather than elements.
			string returnString_ = string.Empty;
			returnString_ += "{lv : " + _lv.ToString() +"} ";
			returnString_ += "{matId : " + _matId.ToString() +"} ";
			returnString_ += "{qty : " + _qty.ToString() +"} ";
			return returnString_;
		}
	}
	
}
