/*
 * Each timer action heals the player by the regeneration value with companions, playing a fireball
 * animation and a green popup. Nothing happens when that value is zero or below.
 */
using UnityEngine;

public class FireTimeCtrl : TimeCtrl
{
	public void resetTimer()
	{
		timer = 0f;
	}

	public override void doAction()
	{
		int heroRegenWithCom = DataMgr.Instance.getHeroRegenWithCom();
		if (heroRegenWithCom > 0)
		{
			DataMgr.Instance.healPlayer(heroRegenWithCom);
			ViewMgr.Instance.animFireBall();
			Vector3 pos = ViewMgr.Instance.getHeroPos(true) + Vector3.up * 0.4f;
			string text = "<#00ff66><size=60%>+" + heroRegenWithCom;
			EntityMgr.Instance.createPopupText(text, pos);
		}
	}
}
