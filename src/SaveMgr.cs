/*
 * Saves game progress and settings with ES2 and loads them back. Each key is a slot tag plus
 * "?tag=" plus a field name. Slot 0 holds shared data: settings, language, the review flag and the
 * idle and ad time stamps. Slots 1 to 3 hold rotating copies of progress: each periodic save
 * writes to crntSlot and then moves it on. loadLatest resumes from the slot with the newest
 * timeStamp. Saving runs as a coroutine spread over several frames, and nowSaving blocks a second
 * save from starting meanwhile. Reactive properties are unwrapped to raw values on save and
 * refilled on load, with a default used when a key is missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UniRx;

public class SaveMgr : MonoBehaviour {
	private static SaveMgr instance = null;

	public static SaveMgr Instance {
		get { return instance; }
	}

	/// <summary>
	/// Seconds since the previous save's idle stamp, capped at maxIdleTime; recomputed during every
	/// full save.
	/// </summary>
	private int idleTime = 0;
	private int adMoneyIdleTime = 0;
	private int adStoneIdleTime = 0;

	/// <summary>
	/// Cap in seconds on counted idle time: 28800 s is 8 hours.
	/// </summary>
	public static int maxIdleTime = 28800;

	/// <summary>
	/// Index 0 is the shared settings/time slot; indices 1 to 3 are the rotating progress slots.
	/// </summary>
	private string[] saveTags = { "save00", "save01", "save02", "save03" };
	/// <summary>
	/// Progress slot the next safeSaveData writes to; tChangeSlot keeps it within 1 to 3.
	/// </summary>
	private int crntSlot = 1;

	private Coroutine cSaveAllData;
	private bool nowSaving = false;

	public bool isReviewed = false;
	/// <summary>
	/// Time stamps are whole seconds from this moment to DateTime.Now.
	/// </summary>
	private static System.DateTime UnixEpoch = new System.DateTime(1970, 1, 1,0,0,0,0);

	/// <summary>
	/// Default arrays for tLoadArray. The array object itself is handed out when a key is missing,
	/// so DataMgr then holds this same instance.
	/// </summary>
	private int[] comLvListDefault = new int[DataMgr.maxComNum];
	private bool[] comUnlockListDefault = new bool[DataMgr.maxComNum];
	private bool[] lootLockFlgDefault = new bool[DataMgr.maxLootTyp];


	/// <summary>
	/// The first instance becomes the singleton; any later copy destroys its own GameObject.
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
			return;
		}
		Destroy(this.gameObject);
	}


	/// <summary>
	/// Returns without saving while a save coroutine is running. Otherwise it starts one for
	/// crntSlot and advances the slot at once, so saves rotate: with crntSlot 3 it writes slot 3,
	/// and the next save goes to slot 1.
	/// </summary>
	public void safeSaveData() {
		if (nowSaving) {
			Debug.Log("now Saving...");
			return;
		}
		cSaveAllData = this.StartCoroutine(saveAllData(crntSlot));
		tChangeSlot();
	}

	/// <summary>
	/// The yield null steps split the writes across frames instead of doing them all in one frame.
	/// </summary>
	public IEnumerator saveAllData(int slot) {
		nowSaving = true;
		if ((slot < 0) || (slot >= saveTags.Length)) {
			Debug.Log("wrong slot:" + slot);
			yield break;
		}

		tSaveReactiveData(slot, "crntStage", DataMgr.Instance.crntStage);
		tSaveReactiveData(slot, "bestStage", DataMgr.Instance.bestStage);
		tSaveReactiveData(slot, "crntMoney", DataMgr.Instance.crntMoney);
		tSaveReactiveArray(slot, "crntStone", DataMgr.Instance.crntStone);
		yield return null;

		tSaveReactiveArray(slot, "lootQty", DataMgr.Instance.lootQty);
		yield return null;

		tSaveReactiveArray(slot, "heroUgLv", DataMgr.Instance.heroUgLv);
		yield return null;

		tSaveReactiveArray(slot, "heroStatsVal", DataMgr.Instance.heroStatsVal);
		yield return null;
		tSaveReactiveData(slot, "crntSlotNum", DataMgr.Instance.crntSlotNum);
		tSaveReactiveData(slot, "unlockedComNum", DataMgr.Instance.unlockedComNum);
		tSaveArray(slot, "comLvList", DataMgr.Instance.comLvList);
		yield return null;
		tSaveArray(slot, "comDplyFlgList", DataMgr.Instance.comDplyFlgList);
		yield return null;
		tSaveArray(slot, "lootLockFlg", DataMgr.Instance.lootLockFlg);
		yield return null;

		idleTime = tGetIdleTime();

		// 오프라인 기여 구현부
		if (idleTime > 120) {
			ViewModel.Instance.getIdleReward();
		}

		tSaveCrntTime("idleTime", 0);
		// The per-slot timeStamp is what loadLatest compares to find the newest slot.
		tSaveCrntTime("timeStamp", slot);

		nowSaving = false;
	}

	/// <summary>
	/// Scans only slots 1 to 3. The strict &lt; means a tie keeps the lower slot. If no slot has a
	/// stamp, every stamp is 0 and slot 1 is loaded, so defaults apply. crntSlot is then advanced
	/// past the loaded slot so the next save does not overwrite it: if slot 2 is newest, the next
	/// save goes to slot 3.
	/// </summary>
	public void loadLatest() {
		int latestSlot = 1;
		long latestTime = 0;
		long crntTimeStamp = 0;

		for (int i = 1; i < saveTags.Length; i++) {
			crntTimeStamp = tGetTimeStamp(i);
			if (latestTime < crntTimeStamp) {
				latestTime = crntTimeStamp;
				latestSlot = i;
			}
		}
		Debug.Log("latest slot:" + latestSlot);
		loadAllData(latestSlot);
		crntSlot = latestSlot;
		tChangeSlot();
	}
	/// <summary>
	/// With the default argument this reads progress keys from slot 0, which the rotating saves
	/// never write, so defaults fill in. Language always comes from slot 0, whatever slot is
	/// passed.
	/// </summary>
	public void loadAllData(int slot = 0) {
		if ((slot < 0) || (slot >= saveTags.Length)) {
			Debug.Log("wrong slot:" + slot);
			return;
		}

		float timer = Time.realtimeSinceStartup;

		tLoadData(0, "crntLang", out GameMgr.Instance.crntLang, LangType.ja);

		tLoadReactiveData(slot, "crntStage", DataMgr.Instance.crntStage, 1);
		tLoadReactiveData(slot, "bestStage", DataMgr.Instance.bestStage, 1);
		tLoadReactiveData(slot, "crntMoney", DataMgr.Instance.crntMoney, (long)0);
		tLoadReactiveArray(slot, "crntStone", DataMgr.Instance.crntStone, 0);
		tLoadReactiveArray(slot, "heroUgLv", DataMgr.Instance.heroUgLv, 0);
		// Uses the array overload, so each stat gets its own initial value instead of one shared
		// default.
		tLoadReactiveArray(slot, "heroStatsVal", DataMgr.Instance.heroStatsVal, DataMgr.Instance.getInitStatsVal());
		tLoadArray(slot, "lootLockFlg", out DataMgr.Instance.lootLockFlg, lootLockFlgDefault);
		tLoadReactiveArray(slot, "lootQty", DataMgr.Instance.lootQty, -1);	//반드시 LootLockFlg 이후에 로드해야 함

		tLoadReactiveData(slot, "crntSlotNum", DataMgr.Instance.crntSlotNum, 1);
		tLoadReactiveData(slot, "unlockedComNum", DataMgr.Instance.unlockedComNum, (int)0);
		tLoadArray(slot, "comLvList", out DataMgr.Instance.comLvList, comLvListDefault);
		tLoadArray(slot, "comDplyFlgList", out DataMgr.Instance.comDplyFlgList, comUnlockListDefault);

		timer = Time.realtimeSinceStartup - timer;
		Debug.Log("<color=blue>SLOT" + slot + " LOADED!!! </color> " + (timer.ToString("0.00000")));
	}

	/// <summary>
	/// Deletes the slot's whole ES2 file, every tag in it, not a single key.
	/// </summary>
	public void deleteSaveData(int slot) {
		if ((slot < 0) || (slot >= saveTags.Length)) {
			Debug.Log("wrong slot:" + slot);
			return;
		}
		Debug.Log("delete slot:" + slot);
		ES2.Delete(saveTags[slot]);
	}

	/// <summary>
	/// Reports the value worked out by the most recent full save; initIdleTime sets it back to
	/// zero.
	/// </summary>
	public int getIdleTime() {
		return idleTime;
	}
	public void initIdleTime() {
		idleTime = 0;
	}

	public void saveLangSetting(LangType lType) {
		int slot = 0;
		tSaveData(slot, "crntLang", lType);
		Debug.Log("saved:" + lType);
	}
	public LangType getLangSetting() {
		int slot = 0;
		LangType retVal;
		tLoadData(slot, "crntLang", out retVal, LangType.ja);
		return retVal;
	}
	public void loadLangSetting() {
		int slot = 0;
		LangType tempVal;
		tLoadData(slot, "crntLang", out tempVal, LangType.ja);
		GameMgr.Instance.crntLang = tempVal;
	}

	/// <summary>
	/// Writes crntStage + 1 and the stones into every progress slot, so whichever slot is loaded
	/// later starts past the boss. For example, defeating the boss at stage 20 stores 21 in slots 1
	/// to 3.
	/// </summary>
	public void saveDataAfterBoss() {
		for (int i = 1; i < saveTags.Length; i++) {
			tSaveData(i, "crntStage", (DataMgr.Instance.crntStage.Value + 1));
			tSaveReactiveArray(i, "crntStone", DataMgr.Instance.crntStone);
		}
		
	}
	/// <summary>
	/// Purchased stones go into all progress slots so they survive whichever slot loadLatest picks.
	/// </summary>
	public void saveDataAfterIAP() {
		for (int i = 1; i < saveTags.Length; i++) {
			tSaveReactiveArray(i, "crntStone", DataMgr.Instance.crntStone);
		}
	}

	public void saveSettingData() {
		int slot = 0;
		tSaveData(slot, "soundVol", AudioMgr.Instance.soundVol);
		tSaveData(slot, "bgmVol", AudioMgr.Instance.bgmVol);
		tSaveReactiveData(slot, "shakeCam", ViewModel.Instance.shakeCam);
	}

	public void loadSettingData() {
		int slot = 0;

		// Volumes default to 0.5 when no setting has been saved yet.
		tLoadData(slot, "soundVol", out AudioMgr.Instance.soundVol, 0.5f);
		tLoadData(slot, "bgmVol", out AudioMgr.Instance.bgmVol, 0.5f);

		tLoadData(slot, "crntLang", out GameMgr.Instance.crntLang, LangType.ja);

		tLoadReactiveData(slot, "shakeCam", ViewModel.Instance.shakeCam, true);
	}


	/////////for Review flag/////////
	public void saveReviewFlag() {
		int slot = 0;
		isReviewed = true;
		tSaveData(slot, "isReviewed", isReviewed);
	}

	/// <summary>
	/// Also overwrites the isReviewed field with the stored value, or false if none is stored.
	/// </summary>
	public bool getReviewFlag() {
		int slot = 0;
		tLoadData(slot, "isReviewed", out isReviewed, false);

		return isReviewed;
	}

	public void saveAdMoneyTime() {
		tSaveCrntTime("adMoney");
	}
	public void saveAdStoneTime() {
		tSaveCrntTime("adStone");
	}

	/// <summary>
	/// Remaining wait = AdMgr.adWaitTime minus seconds since the last ad stamp, floored at 0. A
	/// missing or zero stamp gives 0 at once. If adWaitTime were 300 and 120 s had passed, this
	/// returns 180.
	/// </summary>
	public int getAdMoneyWaitTime() {
		int tempTime = tGetIdleTime("adMoney");
		if (tempTime == 0) {
			return 0;
		}
		int retVal = AdMgr.adWaitTime - tempTime;
		if (retVal < 0) {
			retVal = 0;
		}
		return retVal;
	}
	public int getAdStoneWaitTime() {
		int tempTime = tGetIdleTime("adStone");
		if (tempTime == 0) {
			return 0;
		}
		int retVal = AdMgr.adWaitTime - tempTime;
		if (retVal < 0) {
			retVal = 0;
		}
		return retVal;
	}
	/////////PRIVATE TOOLS/////////
	//mgr
	private void tChangeSlot() {
		crntSlot++;
		if (crntSlot >= saveTags.Length) {
			crntSlot = 1;
		}
	}

	//save/load
	private void tSaveData<T>(int slot, string tag, T data) {
		ES2.Save(data, saveTags[slot] + "?tag=" + tag);
	}
	/// <summary>
	/// Returns whether the key existed; when it did not, data is set to defaultValue.
	/// </summary>
	private bool tLoadData<T>(int slot, string tag, out T data, T defaultValue) {
		if (ES2.Exists(saveTags[slot] + "?tag=" + tag)) {
			data = ES2.Load<T>(saveTags[slot] + "?tag=" + tag);
			return true;
		}

		data = defaultValue;
		return false;
	}
	private void tSaveArray<T>(int slot, string tag, T[] data) {
		ES2.Save(data, saveTags[slot] + "?tag=" + tag);
	}
	private bool tLoadArray<T>(int slot, string tag, out T[] data, T[] defaultValue) {
		if (ES2.Exists(saveTags[slot] + "?tag=" + tag)) {
			data = ES2.LoadArray<T>(saveTags[slot] + "?tag=" + tag);
			return true;
		}
		
		data = defaultValue;
		return false;
	}
	private void tSaveReactiveData<T>(int slot, string tag, ReactiveProperty<T> data) {
		T rawData = data.Value;
		ES2.Save(rawData, saveTags[slot] + "?tag=" + tag);
	}
	private bool tLoadReactiveData<T>(int slot, string tag, ReactiveProperty<T> data, T defaultValue) {
		if (ES2.Exists(saveTags[slot] + "?tag=" + tag)) {
			data.Value = ES2.Load<T>(saveTags[slot] + "?tag=" + tag);
			return true;
		}
		
		data.Value =  defaultValue;
		return false;
	}
	/// <summary>
	/// Copies each property's Value into a plain array, because ES2 stores raw values, not
	/// ReactiveProperty objects.
	/// </summary>
	private void tSaveReactiveArray<T>(int slot, string tag, ReactiveProperty<T>[] data) {
		T[] rawDatas = new T[data.Length];
		for (int i = 0; i < data.Length; i++) {
			rawDatas[i] = data[i].Value;
		}
		ES2.Save(rawDatas, saveTags[slot] + "?tag=" + tag);
	}
	/// <summary>
	/// The stored array needs at least data.Length entries; any extra entries are ignored. If the
	/// key is missing, every element gets the same default.
	/// </summary>
	private bool tLoadReactiveArray<T>(int slot, string tag, ReactiveProperty<T>[] data, T defaultValue) {
		if (ES2.Exists(saveTags[slot] + "?tag=" + tag)) {
			T[] tempDatas = ES2.LoadArray<T>(saveTags[slot] + "?tag=" + tag);
			for (int i = 0; i < data.Length; i++) {
				data[i].Value = tempDatas[i];
			}
			return true;
		}

		Debug.Log(tag + " data not exists.");
		for (int i = 0; i < data.Length; i++) {
			data[i].Value = defaultValue;
		}
		return false;
	}
	/// <summary>
	/// Same as the overload above, but defaultValue is per element and needs data.Length entries.
	/// </summary>
	private bool tLoadReactiveArray<T>(int slot, string tag, ReactiveProperty<T>[] data, T[] defaultValue) {
		if (ES2.Exists(saveTags[slot] + "?tag=" + tag)) {
			T[] tempDatas = ES2.LoadArray<T>(saveTags[slot] + "?tag=" + tag);
			for (int i = 0; i < data.Length; i++) {
				data[i].Value = tempDatas[i];
			}
			return true;
		}

		Debug.Log(tag + " data not exists.");
		for (int i = 0; i < data.Length; i++) {
			data[i].Value = defaultValue[i];
		}
		return false;
	}

	//Time
	private void tSaveCrntTime(string tag = "idleTime", int slot = 0) {
		var timestamp = (long)(System.DateTime.Now - UnixEpoch).TotalSeconds;
		ES2.Save(timestamp, saveTags[slot] + "?tag=" + tag);
	}
	/// <summary>
	/// Returns 0 for an invalid slot or a missing stamp, which loadLatest treats as never saved.
	/// </summary>
	public long tGetTimeStamp(int slot) {
		if ((slot < 0) || (slot >= saveTags.Length)) {
			Debug.Log("wrong slot:" + slot);
			return 0;
		}
		string tag = "timeStamp";

		long _timeStamp = 0;
		if (ES2.Exists(saveTags[slot] + "?tag=" + tag)) {
			_timeStamp = ES2.Load<long>(saveTags[slot] + "?tag=" + tag);
		} else {
			return 0;
		}
		return _timeStamp;
	}
	/// <summary>
	/// Always reads slot 0. A stored 0 counts as no stamp, so elapsed time is 0. Otherwise elapsed
	/// seconds are capped: a stamp 39000 s old returns 28800.
	/// </summary>
	private int tGetIdleTime(string tag = "idleTime") {
		int slot = 0;
		long _timeStamp = 0;
		if (ES2.Exists(saveTags[slot] + "?tag=" + tag)) {
			_timeStamp = ES2.Load<long>(saveTags[slot] + "?tag=" + tag);
		} else {
			return 0;
		}
		var nowStamp = (long)(System.DateTime.Now - UnixEpoch).TotalSeconds;
		long tempTime = (_timeStamp > 0) ? (nowStamp - _timeStamp) : 0;
		int _idleTime = (tempTime > maxIdleTime) ? maxIdleTime : (int)tempTime;
		
		return _idleTime;
	}





	//////////////////////////DEBUG TOOLS/////////////////////////
	/////////SAVE & LOAD SYSTEM/////////
	public void debugSaveAllData() {
		Debug.Log("<color=blue>SLOT" + 0 + " SAVED Start!!! </color> ");
		float timer = Time.realtimeSinceStartup;

		timer = Time.realtimeSinceStartup - timer;
		Debug.Log("<color=red>SLOT" + 0 + " SAVED!!! </color> " + (timer.ToString("0.00000")));
	}

	/// <summary>
	/// Storing 0 makes tGetIdleTime return 0, so both ad wait times report no wait.
	/// </summary>
	public void debugResetAdTime() {
		int slot = 0;
		string tag = "adMoney";
		ES2.Save(0, saveTags[slot] + "?tag=" + tag);
		tag = "adStone";
		ES2.Save(0, saveTags[slot] + "?tag=" + tag);
	}

	[ContextMenu("save data")]
	public void saveFromContextMenu() {
		safeSaveData();
	}
	[ContextMenu("deleteAllSaveData")]
	public void deleteAllSaveData() {
		for (int i = 0; i < saveTags.Length; i++) {
			deleteSaveData(i);
		}
	}
}
