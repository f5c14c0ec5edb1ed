/*
 * Shows one full-screen CanvasGroup at a time from cgList, with an optional DOTween fade. Index -1
 * means none is shown, and isFading rejects new switches until the switch coroutine ends. It also
 * handles the sell-all, add-slot and hire buttons. The add-slot and hire buttons check limits and
 * cost first, then open a confirm dialog whose callback pays the cost and applies the change. The
 * review dialog callback stores the review flag in SaveMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UniRx;
using DG.Tweening;

public class UIMgr : MonoBehaviour {
	private static UIMgr instance = null;

	public static UIMgr Instance {
		get { return instance; }
	}

	[SerializeField]
	private List<CanvasGroup> cgList = new List<CanvasGroup>();
	public Transform cgParent;

	/// <summary>
	/// Index of the group currently shown, or -1 for none.
	/// </summary>
	public int crntCGIndex = -1;
	float fadeTime = 0.2f;
	public Coroutine fadeCoroutine = null;

	bool isFading = false;
	 
	[SerializeField]
	private List<MenuTglCtrl> menuTgls = new List<MenuTglCtrl>();
	public Transform menuTglParent;


	void Awake() {
		if (instance == null) {
			instance = this;
			return;
		}
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Accepts -1 to hide all. Requests during a fade, or for the group already shown, are ignored.
	/// Any previous coroutine is stopped before a new one starts.
	/// </summary>
	public void showCG(int cgID, bool doFade = false) {
		
		if ((cgID < -1) || (cgID >= cgList.Count)) {
			Debug.Log("wrong cg index:" + cgID);
			return;
		}

		if (isFading) {
			return;
		}
		if (crntCGIndex == cgID) {
			return;
		}
		isFading = true;

		if (fadeCoroutine != null) {
			this.StopCoroutine(fadeCoroutine);
		}
		fadeCoroutine = this.StartCoroutine(aShowCG(cgID, doFade));
	}
	/// <summary>
	/// Shows the new group first and hides the old one afterwards. The new group takes raycasts
	/// only after its fade-in, so a click during the fade does not reach it.
	/// </summary>
	IEnumerator aShowCG(int index, bool doFade) {
		// active cg
		if (index > -1) {
			cgList[index].alpha = 0;
			cgList[index].blocksRaycasts = false;
			cgList[index].gameObject.SetActive(true);
			processWhenShow(index);

			if (doFade) {
				cgList[index].DOFade(1, fadeTime);
				yield return new WaitForSeconds(fadeTime);
			} else {
				cgList[index].alpha = 1;
			}

			cgList[index].blocksRaycasts = true;
		}

		// inActive curCG
		if (crntCGIndex > -1) {
			cgList[crntCGIndex].blocksRaycasts = false;
			if (doFade) {
				cgList[crntCGIndex].DOFade(0, fadeTime);
			} else {
				cgList[crntCGIndex].alpha = 0;
			}
			processWhenHide(crntCGIndex);
			cgList[crntCGIndex].gameObject.SetActive(false);
		}
		crntCGIndex = index;

		isFading = false;
	}

	/// <summary>
	/// Sets alpha and raycasts directly, with no coroutine, no SetActive calls and no change to
	/// isFading.
	/// </summary>
	public void forceInitCGs(int forceIndex) {
		crntCGIndex = forceIndex;
		for (int i = 0; i < cgList.Count; i++) {
			if (i == crntCGIndex) {
				cgList[i].alpha = 1;
				cgList[i].blocksRaycasts = true;
			} else {
				cgList[i].alpha = 0;
				cgList[i].blocksRaycasts = false;
			}
		}

	}
	void processWhenShow(int index) {
		switch (index) {
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		case 5:
			break;
		default:
			break;
		}
	}
	void processWhenHide(int index) {
		switch (index) {
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		case 5:
			break;
		default:
			break;
		}
	}

	public void sellAllBtnPressed() {
		// The coin count is read before the sale, so it reflects the loot being sold.
		var coinNum = DataMgr.Instance.getCoinObjNum();
		var tempMoney = DataMgr.Instance.sellAllLoot();
		if (tempMoney > 0) {
			EntityMgr.Instance.createCoinObj(coinNum);
			EntityMgr.Instance.createPopupText("+" + tempMoney + "<sprite=\"gh_loots\" index=24>"
				, ViewMgr.Instance.getChestPos(false) - EntityMgr.Instance.Entities.position
			);
			AudioMgr.Instance.requestSfx((int)SfxType.sell, false);
		} else {
			ViewModel.Instance.showMimicMsg(DBMgr.Instance.getStr("nothingToSell"));
			// The nothing-to-sell message is hidden after 2 seconds by a UniRx timer.
			Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(x => {
				ViewModel.Instance.hideMimicMsg();
			});
		}
	}
	public void addSlotBtnPressed() {
		// Checks the slot limit before the cost, so at the maximum the player sees slotIsMax, not
		// a stone shortage.
		if (DataMgr.Instance.crntSlotNum.Value >= DataMgr.maxComNum) {
			ViewModel.Instance.showTips(DBMgr.Instance.getStr("slotIsMax"));
			return;
		}

		CostAttr tempCost = DataMgr.Instance.getSlotCost();
		if (!tempCost.checkCost()) {
			ViewModel.Instance.showTips(DBMgr.Instance.getStr("noStone"));
			return;
		}

		EntityMgr.Instance.createOkCancelDialog(DBMgr.Instance.getStr("addSlotCheck"),
			new OkDialogCtrl.okCallback(doAddSlot)
		);
	}
	/// <summary>
	/// Gets the cost again at confirm time and pays it before adding the slot. It returns true
	/// whether or not OK was chosen.
	/// </summary>
	public bool doAddSlot(bool isOk) {
		bool retVal = true;
		if (isOk) {
			CostAttr tempCost = DataMgr.Instance.getSlotCost();
			tempCost.payCost();
			DataMgr.Instance.addSlot();
			return retVal;
		}
		return retVal;
	}

	public void hireBtnPressed() {
		CostAttr tempCost = DataMgr.Instance.getHireCost();
		// Stops once every company is unlocked, before checking whether the player can pay.
		if (DataMgr.Instance.unlockedComNum.Value >= DataMgr.maxComNum) {
			ViewModel.Instance.showTips(DBMgr.Instance.getStr("noMoreCom"));
			return;
		}
		if (!tempCost.checkCost()) {
			ViewModel.Instance.showTips(DBMgr.Instance.getStr("noStone"));
			return;
		}

		EntityMgr.Instance.createOkCancelDialog(DBMgr.Instance.getStr("hireCheck"),
			new OkDialogCtrl.okCallback(doHire)
		);

	}
	/// <summary>
	/// Like doAddSlot: it pays the hire cost at confirm time, then hires, and returns true either
	/// way.
	/// </summary>
	public bool doHire(bool isOk) {
		bool retVal = true;
		if (isOk) {
			CostAttr tempCost = DataMgr.Instance.getHireCost();
			tempCost.payCost();
			DataMgr.Instance.hireNextCompany();
			return retVal;
		}
		return retVal;
	}

	/// <summary>
	/// Stores the review flag whichever button was pressed, so TimeMgr.enemyDied stops offering the
	/// review dialog.
	/// </summary>
	public bool reviewOk(bool isOk) {
		SaveMgr.Instance.saveReviewFlag();
		if (!isOk) {
			return true;
		}
		Application.OpenURL("http://review.example/app");
		EntityMgr.Instance.createOkDialog(DBMgr.Instance.getStr("thankYou"), null);
		return true;
	}
	public void changeMenuTgl(int index, bool pressTgl = true) {
		// Out-of-range indexes are logged and ignored.
		if (index < 0 || index >= menuTgls.Count) {
			Debug.Log("wrong index:" + index);
			return;
		}
		menuTgls[index].pressThisTgl(pressTgl);
	}
	[ContextMenu("ResetInspector")]
	void resetInspector() {
		GameMgr.tSetAllChildToList(cgList, cgParent);
		GameMgr.tSetAllChildToList(menuTgls, menuTglParent);
	}
}
