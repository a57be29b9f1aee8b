using UnityEngine;
using System;

//relays the game's events (an enemy removed, a civilian died, a shot hit) to the classes that listen
public static class RelayEvents
{
	public enum CurrentEvent { EnemyDied, ReachedEndPoint };

	public delegate void EnemyDied(CurrentEvent currEvent, Transform t, int killer);
	public delegate void CivDied(Transform t);

	public static event EnemyDied EnemyRemoved;
	public static event CivDied CivilianDied;
	public static event Action<Vector3> ShotHit;

	public static void RelayEnemyRemoved(CurrentEvent currEvent, Transform t, int killer)
	{
		if (EnemyRemoved != null)
			EnemyRemoved(currEvent, t, killer);
	}

	public static void RelayCivilianDied(Transform t)
	{
		if (CivilianDied != null)
			CivilianDied(t);
	}

	public static void RelayShotHit(Vector3 point)
	{
		if (ShotHit != null)
			ShotHit(point);
	}
}
