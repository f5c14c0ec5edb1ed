/*
 * Shows one ActorAttr in a list panel and handles its buttons, and a null actor resets and hides
 * the panel. The deploy toggle calls into DataMgr, then redraws the panel. Level-up checks rank
 * and cost, then asks for confirmation through a dialog whose answer runs doLvUp.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActorPnlCtrl : MonoBehaviour
{
	private ActorAttr thisAA;

	public TextMeshProUGUI nameTMP;

	public TextMeshProUGUI infoTMP;

	public TextMeshProUGUI lvupTMP;

	public Image comIcon;

	public Toggle dplyTgl;

	public void initActorPnl()
	{
		thisAA = null;
		nameTMP.SetText(string.Empty);
		comIcon.sprite = DBMgr.Instance.getEmptySpr();
		// Hiding here is what lets setContents leave unused panels invisible.
		base.gameObject.SetActive(value: false);
		infoTMP.SetText(string.Empty);
	}

	public void setActorPnl(ActorAttr aa)
	{
		if (aa == null)
		{
			initActorPnl();
			return;
		}
		base.gameObject.SetActive(value: true);
		thisAA = aa;
		updateActorPnl();
		comIcon.sprite = DBMgr.Instance.getHeroSpr(thisAA.getUID());
		if (aa.isDeployed)
		{
			dplyTgl.isOn = true;
		}
		else
		{
			dplyTgl.isOn = false;
		}
		lvupTMP.SetText(DataMgr.Instance.tGetActorLvupCostStr(thisAA));
	}

	public void updateActorPnl()
	{
		if (!(thisAA == null))
		{
			string text = thisAA.actorName + " <size=80%>Lv" + thisAA.getActorLv() + "\n";
			text = text + thisAA.getDPS() + " DPS\n";
			text = text + "<#FFC300>" + DBMgr.Instance.getStatNameStr(thisAA.actorStatType) + " " + thisAA.getStatVal() + DataMgr.Instance.tGetStatsUnit(thisAA.actorStatType);
			nameTMP.SetText(text);
		}
	}

	public void deployTglPressed()
	{
		if (thisAA != null)
		{
			if (thisAA.isDeployed)
			{
				DataMgr.Instance.removeActor(thisAA);
			}
			else
			{
				// When deployActor returns false, the add-slot label shakes as feedback.
				if (!DataMgr.Instance.deployActor(thisAA))
				{
					ViewModel.Instance.shakeAddSlotTMP();
				}
			}
			// Redrawing after either branch makes the toggle match isDeployed again, even when
			// deploying failed.
			setActorPnl(thisAA);
		}
	}

	public void lvUpBtnPressed()
	{
		if (thisAA == null)
		{
			return;
		}
		// Ranks at or above maxActorRank cannot level further, so the button does nothing.
		if (thisAA.getActorRank() >= DataMgr.maxActorRank)
		{
			return;
		}
		CostAttr costAttr = DataMgr.Instance.tGetActorLvupCost(thisAA.getActorLv());
		if (!costAttr.checkCost())
		{
			ViewModel.Instance.showTips(DBMgr.Instance.getStr("noStone"));
			return;
		}
		string strMsg = DBMgr.Instance.getStr("lvupCheck");
		EntityMgr.Instance.createOkCancelDialog(strMsg, doLvUp);
	}

	public bool doLvUp(bool isOk)
	{
		bool result = true;
		if (isOk)
		{
			// The cost is looked up again from the current level, and payCost rechecks it before
			// spending.
			CostAttr costAttr = DataMgr.Instance.tGetActorLvupCost(thisAA.getActorLv());
			costAttr.payCost();
			DataMgr.Instance.lvUpActor(thisAA);
			setActorPnl(thisAA);
			return result;
		}
		return result;
	}
}
