/*
 * Runs a rewarded-video button. A click that shows an ad records the time for its ad type and
 * starts a countdown, during which the button is locked and shows mm:ss.
 */
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AdPnlCtrl : MonoBehaviour
{
	private Button adBtn;

	private TextMeshProUGUI btnTMP;

	public AdType adType;

	private IDisposable adTimer;

	private void Awake()
	{
		adBtn = GetComponentInChildren<Button>();
		btnTMP = adBtn.transform.GetComponentInChildren<TextMeshProUGUI>();
	}

	private void Start()
	{
		adBtn.OnClickAsObservable().Subscribe(delegate
		{
			if (AdMgr.Instance.showVideoAd(adType))
			{
				switch (adType)
				{
				case AdType.money:
					SaveMgr.Instance.saveAdMoneyTime();
					break;
				case AdType.stone:
					SaveMgr.Instance.saveAdStoneTime();
					break;
				}
				setWaitTime(AdMgr.adWaitTime);
			}
		});
	}

	public void initAdPnl()
	{
		if (adTimer != null)
		{
			// Disposing stops any running countdown, so its ticks and completion cannot overwrite
			// the reset state.
			adTimer.Dispose();
		}
		btnTMP.SetText("View Ad");
		adBtn.interactable = true;
	}

	public void setWaitTime(int wait)
	{
		if (adTimer != null)
		{
			adTimer.Dispose();
		}
		btnTMP.SetText(tSecToStr(wait));
		adBtn.interactable = false;
		// Ticks once a second; tick x comes x + 1 seconds in, so it shows the seconds left, and
		// the button unlocks when wait seconds have passed.
		adTimer = Observable.Timer(TimeSpan.FromSeconds(1.0), TimeSpan.FromSeconds(1.0)).TakeWhile((long x) => x + 1 < wait).Subscribe(delegate(long x)
		{
			// With wait 5, ticks 0 to 3 show 4 down to 1 seconds, and tick 4 fails TakeWhile and
			// completes the countdown.
			btnTMP.SetText(tSecToStr(wait - 1 - (int)x));
		}, delegate
		{
			btnTMP.SetText("View Ad");
			adBtn.interactable = true;
			ViewModel.Instance.showMsg("Video ad is ready.");
		});
	}

	public string tSecToStr(int sec)
	{
		int minutes = sec / 60;
		int seconds = sec % 60;
		// 125 seconds gives 02:05.
		return minutes.ToString("D2") + ":" + seconds.ToString("D2");
	}
}
