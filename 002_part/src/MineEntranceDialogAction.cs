/*
 * When its dialog action ends, suppresses all actors again and starts the mine entry sequence on
 * MineEntrance.main.
 */
using UnityEngine;

public class MineEntranceDialogAction : DialogAction
{
	public override void OnActionEnd()
	{
		base.OnActionEnd();
		
		Actor.suppressAll = true;
		
		MineEntrance.main.EnterMine();
	}
}
