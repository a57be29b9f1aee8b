/*
 * When a touch ends, lowers by one the watched touch index of each managed TouchLogic whose index
 * is above the ended touch.
 */
using UnityEngine;

public class TouchManager : TouchLogic
{
	public TouchLogic[] touches2Manage;

	public override void OnTouchEndedAnywhere()
	{
		foreach(TouchLogic t in touches2Manage)
		{
			if(t.touch2Watch > currTouch)
			t.touch2Watch--;
		}
	}
}
