/*
 * Slides in a notice with a hired actor's icon and name. It slides and fades out after lifeTime
 * seconds or when pressed, and a lifeTime of zero or less keeps it up until pressed.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HireMsgPnlCtrl : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	private Transform thisPnl;

	private CanvasGroup thisCG;

	private TextMeshProUGUI thisTMP;

	private Image thisIcon;

	private Coroutine cAutoDisable;

	public Vector2 dir = Vector2.right * 10f;

	[SerializeField]
	private float lifeTime = 2f;

	private float fadeTime = 0.4f;

	private void Awake()
	{
		thisPnl = base.transform.Find("Pnl");
		thisTMP = thisPnl.GetComponentInChildren<TextMeshProUGUI>();
		thisCG = GetComponent<CanvasGroup>();
		thisIcon = thisPnl.Find("Icon").GetComponentInChildren<Image>();
	}

	public void setMsgPnl(int comId)
	{
		if (cAutoDisable != null)
		{
			// A new notice restarts the countdown instead of keeping the old one's.
			StopCoroutine(cAutoDisable);
		}
		// An earlier fade-out ends now, so its callback cannot hide this notice.
		thisPnl.DOComplete();
		thisCG.DOComplete();
		base.gameObject.SetActive(value: true);
		// The panel starts dir away from its rest spot and moves to zero, and disablePnl reverses
		// this.
		thisPnl.localPosition = dir;
		thisPnl.DOLocalMove(Vector3.zero, 1f);
		thisCG.DOFade(1f, fadeTime);
		// The panel catches presses only while shown, and disablePnl turns this off at once.
		thisCG.blocksRaycasts = true;
		thisIcon.sprite = DBMgr.Instance.getHeroSpr(comId);
		thisIcon.DOColor(Color.white, 1f);
		thisTMP.SetText(DBMgr.Instance.getComName(comId));
		if (lifeTime > 0f)
		{
			cAutoDisable = StartCoroutine(autoDisable());
		}
	}

	private IEnumerator autoDisable()
	{
		yield return new WaitForSeconds(lifeTime);
		disablePnl();
	}

	public void disablePnl()
	{
		thisPnl.DOLocalMove(dir, 1f);
		thisCG.blocksRaycasts = false;
		thisCG.DOFade(0f, fadeTime).OnComplete(delegate
		{
			base.gameObject.SetActive(value: false);
			thisTMP.SetText(string.Empty);
			// Black is the icon's hidden colour, and setMsgPnl tweens it back to white.
			thisIcon.color = Color.black;
		});
	}

	public void OnPointerDown(PointerEventData ped)
	{
		if (cAutoDisable != null)
		{
			StopCoroutine(cAutoDisable);
		}
		disablePnl();
	}
}
