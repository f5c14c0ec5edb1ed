/*
 * Supplies BookCtrl with the reserved actor list, one page holding as many entries as comPnlList
 * has panels. Panels past the end of the list are cleared and hidden.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ActorBookCtrl : BookCtrl
{
	public TextMeshProUGUI pageTMP;

	public List<ActorPnlCtrl> comPnlList = new List<ActorPnlCtrl>();

	public override int contentsPerPage => comPnlList.Count;

	protected override int getListCount()
	{
		return DataMgr.Instance.comAAList.Count;
	}

	protected override void initContents()
	{
		for (int i = 0; i < comPnlList.Count; i++)
		{
			comPnlList[i].initActorPnl();
		}
	}

	protected override void setContents(int indexFrom, int contentsNum)
	{
		for (int i = 0; i < comPnlList.Count; i++)
		{
			if (i < contentsNum)
			{
				// Panel i shows entry indexFrom + i, so with 4 panels and indexFrom 8 the panels
				// show entries 8 to 11.
				comPnlList[i].setActorPnl(DataMgr.Instance.getReservedActor(i + indexFrom));
			}
			else
			{
				comPnlList[i].initActorPnl();
			}
		}
	}

	public void updateAllContents()
	{
		for (int i = 0; i < comPnlList.Count; i++)
		{
			comPnlList[i].updateActorPnl();
		}
	}

	public void updatePageNum()
	{
		pageTMP.SetText(getPageNum());
	}

	[ContextMenu("ResetInspector")]
	private void resetInspector()
	{
		GameMgr.tSetAllChildToList(comPnlList, base.transform);
	}
}
