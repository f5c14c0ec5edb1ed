using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class ChestBtnCtrl : MonoBehaviour
{
	private Button thisBtn;

	private bool isPressed;

	private int chestSpd = 14;

	private void Awake()
	{
		thisBtn = GetComponent<Button>();
	}

	private void Start()
	{
		thisBtn.OnPointerDownAsObservable().Subscribe(delegate
		{
			// Holding the button speeds up collection; releasing it restores the speed from the
			// mimic speed stat.
			TimeMgr.Instance.changeChestSpd(chestSpd, 0.25f);
			isPressed = true;
		});
		thisBtn.OnPointerUpAsObservable().Subscribe(delegate
		{
			TimeMgr.Instance.changeChestSpd(DataMgr.Instance.heroStatsVal[(int)StatType.mimicSpd].Value, 0.4f);
			isPressed = false;
		});
	}
}
