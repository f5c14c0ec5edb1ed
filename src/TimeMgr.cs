/*
 * Runs the battle loop as a per-frame state machine. tGoto only raises a flag for the wanted
 * state, whether called inside Update or from outside, e.g. heroDied or enemyDied. On the next
 * Update the first switch commits a flag only if the current state allows that move, with Init
 * allowed from any state, and then clears all flags. The second switch does the current state's
 * work: it spreads frame time to the actor and chest timers during battle, waits out timed states
 * and raises the next flag. About every 10 s of running it also asks SaveMgr for a save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class TimeMgr : MonoBehaviour {
	private static TimeMgr instance = null;
	public enum State {
		Wait,
		Init,
		Ready,
		Battle,
		HeroDead,
		EnemyDead,
		endBattle,
		nextBattle
	}
	
	[SerializeField]
	public ReactiveProperty<State> crntState = new ReactiveProperty<State>(State.Wait);
	/// <summary>
	/// Slider range 0.1 to 2 in the Inspector.
	/// </summary>
	[Range(0.1f, 2f)] public float interval = 2f;

	private float stepTimer = 0f;
	public bool isWorking = false;

	private float saveTimer = 0f;

	/// <summary>
	/// One flag per State, indexed by the enum's int value; tGoto sets a flag and tCheckFlg reads
	/// it.
	/// </summary>
	[EnumLabel(typeof(State))]public bool[] nextStateFlg = new bool[System.Enum.GetNames(typeof(State)).Length];

	public float endBattleDuration = 2f;

	public List<ActorTimeCtrl> ATCList = new List<ActorTimeCtrl>();

	/// <summary>
	/// Base chest timer; each speed level takes spdDelta off it in changeChestSpd.
	/// </summary>
	public float defaultSpd = 1.4f;
	public float spdDelta = 0.1f;

	public ChestTimeCtrl chestTC;
	public FireTimeCtrl fireTC;
	public Transform actorListParent;
	private float deltaTime;
	
	public static TimeMgr Instance {
		get { return instance; }
	}
	
	void Awake() {
		if (instance == null) {
			instance = this;
			return;
		}
		Destroy(this.gameObject);
	}

	void Update() {
		if (!isWorking) {
			return;
		}
		stepTimer += Time.deltaTime;

		tCheckFlg(State.Init);

		switch (crntState.Value) {
		case State.Wait:
			tCheckFlg(State.Init);
			break;
		case State.Init:
			tCheckFlg(State.Ready);
			break;
		case State.Ready:
			tCheckFlg(State.Battle);
			break;
		case State.Battle:
			tCheckFlg(State.HeroDead);
			tCheckFlg(State.EnemyDead);
			break;
		case State.HeroDead:
			tCheckFlg(State.endBattle);
			break;
		case State.EnemyDead:
			tCheckFlg(State.HeroDead);
			tCheckFlg(State.nextBattle);
			break;
		case State.endBattle:
			tCheckFlg(State.Ready);
			break;
		case State.nextBattle:
			tCheckFlg(State.HeroDead);
			tCheckFlg(State.Ready);
			break;
		}
		tResetFlgs();

		switch (crntState.Value) {
		case State.Init:
			DataMgr.Instance.fullHealHero();
			if (DataMgr.Instance.isFull.Value) {
				ViewModel.Instance.showMimicMsg(DBMgr.Instance.getStr("mimicFull"));
			}
			tGoto(State.Ready);
			break;

		case State.Ready:
			ViewModel.Instance.setBg(false);
			DataMgr.Instance.setEnemy();
			
			PlayerMgr.Instance.startBattle();
			EnemyMgr.Instance.startBattle();

			tGoto(State.Battle);
			break;
		case State.Battle:
			deltaTime = Time.deltaTime;
			PlayerMgr.Instance.addTime(deltaTime);
			EnemyMgr.Instance.addTime(deltaTime);
			chestTC.addTime(deltaTime);
			fireTC.addTime(deltaTime);
			for (int i = 0; i < ATCList.Count; i++) {
				ATCList[i].addTime(deltaTime);
			}
			break;
		case State.HeroDead:
			// While waiting, the return also skips the save timer at the end of Update.
			if (tIsWaiting(endBattleDuration)) {
				return;
			}
			PlayerMgr.Instance.stopBattle();
			tGoto(State.endBattle);
			break;
		case State.EnemyDead:
			deltaTime = Time.deltaTime;
			chestTC.addTime(deltaTime);
			fireTC.addTime(deltaTime);
			// Stays in EnemyDead until loot handling sets lootIsCompleted; it is cleared here so
			// the next kill waits again.
			if (EntityMgr.Instance.lootIsCompleted) {
				EntityMgr.Instance.lootIsCompleted = false;
				tGoto(State.nextBattle);
			}
			break;
		case State.endBattle:
			if (tIsWaiting(endBattleDuration)) {
				return;
			}

			//finalizer before endBattle;
			DataMgr.Instance.resetTempParams();
			tGoto(State.Ready);
			break;
		case State.nextBattle:
			deltaTime = Time.deltaTime;
			chestTC.addTime(deltaTime);
			fireTC.addTime(deltaTime);
			if (EntityMgr.Instance.getLootObjNum() == 0) {
				DataMgr.Instance.setStage(1, true);
				tGoto(State.Ready);
			}
			break;
		default:
			break;
		}

		saveTimer += Time.deltaTime;
		if (saveTimer > 10f) {
			SaveMgr.Instance.safeSaveData();
			saveTimer = 0f;
		}
	}


	/// <summary>
	/// ATCList is indexed by the actor's UID, so the list order must match the UIDs. The effect is
	/// placed relative to the Entities root.
	/// </summary>
	public void activateActor(ActorAttr aa, bool isActive = true) {
		int slot = aa.getUID();

		ATCList[slot].gameObject.SetActive(isActive);
		ATCList[slot].isOn = isActive;
		EntityMgr.Instance.createFxObj(5, ATCList[slot].transform.position - EntityMgr.Instance.Entities.position);
		if (isActive) {
			ATCList[slot].setActor(aa);
		} else {
			ATCList[slot].initActor();
		}
	}
	public void updateATCs() {
		for (int i = 0; i < ATCList.Count; i++) {
			ATCList[i].updateActor();
		}
		ViewModel.Instance.updateActorPnls();
	}
	public void initForBattle() {
		tGoto(State.Init);
	}
	public void heroDied() {
		ViewMgr.Instance.animPlayer(ActorObjCtrl.AnimType.down);
		ViewModel.Instance.endHeroPowUp(false);
		tGoto(State.HeroDead);
	}
	public void enemyDied() {	// is called from enemyMgr
		AudioMgr.Instance.requestSfx((int)SfxType.defeat, false);

		// Every tenth stage is a boss. The reward is 20 per rein level plus 5 per earlier boss.
		// For example, stage 30 with ugRein level 2 gives reinLv 3 and bossNum 29/10 = 2, so 60 +
		// 10 = 70 stones.
		if (DataMgr.Instance.crntStage.Value % 10 == 0) {
			EntityMgr.Instance.createLootObj(DataMgr.Instance.tCalcDropLootNum(), true);

			//rein logic
			int reinLv = DataMgr.Instance.getUgLv(UgType.ugRein) + 1;
			int bossNum = ((DataMgr.Instance.crntStage.Value - 1) / 10);
			int reinQty = 20 * reinLv + bossNum * 5;

			ViewModel.Instance.showMsg(DBMgr.Instance.getStr("defeatBoss") + " +" + reinQty + "<sprite=\"gh_loots\" index=33>");
			DataMgr.Instance.setStone((int)StoneType.iap_free, reinQty, true);
			// The integer Random.Range excludes its upper bound, so this creates 1 to 5 stone
			// objects.
			EntityMgr.Instance.createStoneObj(Random.Range(1, 6), 1);

			if (!SaveMgr.Instance.getReviewFlag()) {
				EntityMgr.Instance.createReviewDialog(DBMgr.Instance.getStr("pleaseReview"), UIMgr.Instance.reviewOk);
			}
		} else {
			// A normal enemy marks loot done at once, so the next frame in EnemyDead moves on to
			// nextBattle; a boss waits for its loot.
			EntityMgr.Instance.lootIsCompleted = true;
		}

		// Saves the rotating slot first; after a boss, saveDataAfterBoss then writes the next
		// stage into every slot.
		SaveMgr.Instance.safeSaveData();
		if (DataMgr.Instance.crntStage.Value % 10 == 0) {
			SaveMgr.Instance.saveDataAfterBoss();
		}
		ViewMgr.Instance.animEnemy(EnemyObjCtrl.AnimType.down);
		tGoto(State.EnemyDead);
	}
	public void nextBattleIsReady() {
		tGoto(State.Ready);
	}

	public bool checkState() {
		if (crntState.Value == State.Wait) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Timer = defaultSpd - spdLv * spdDelta, floored at 0.05. Level 5 gives 1.4 - 0.5 = 0.9; level
	/// 14 gives 0, which is raised to 0.05.
	/// </summary>
	public void changeChestSpd(int spdLv, float clctSpd = 0.4f) {
		float tempTime = spdLv * spdDelta;
		tempTime = defaultSpd - tempTime;
		if (tempTime < 0.05f) {
			tempTime = 0.05f;
		}
		chestTC.setChestTimer(tempTime, clctSpd);
	}
	public void resetFireTimer() {
		fireTC.resetTimer();
	}


	/// <summary>
	/// Committing resets stepTimer, so timed states measure from entry, and clears every other
	/// pending flag.
	/// </summary>
	void tCheckFlg(State state) {
		if (nextStateFlg[(int) state]) {
			crntState.Value = state;
			stepTimer = 0f;
			tResetFlgs();
		}
	}
	void tGoto(State state) {
		nextStateFlg[(int) state] = true;
	}
	void tResetFlgs() {
		for (int i = 0 ; i < nextStateFlg.Length ; i++) {
			nextStateFlg[i] = false;
		}
	}
		
	/// <summary>
	/// Returns true while stepTimer is below waitTime. Once the time has passed it resets stepTimer
	/// and returns false.
	/// </summary>
	bool tIsWaiting(float waitTime) {
		bool retVal = false;
		
		if (!retVal) {
			if (waitTime > stepTimer) {
				return true;
			}
		}
		stepTimer = 0f;
		return retVal;
	}
	/// <summary>
	/// Rolls 1 to maxValue inclusive, since the integer Random.Range excludes its upper bound.
	/// </summary>
	int tDice(int maxValue) {
		return Random.Range(1, maxValue + 1);
	}
	[ContextMenu("Reset inspector")]
	public void resetInspector() {
		GameMgr.tSetAllChildToList(ATCList, actorListParent);
	}
}
