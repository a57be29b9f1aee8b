using UnityEngine;
using System.Collections.Generic;

//the radar's list of live enemies: new ones are handed in by the level, dead or escaped ones leave it
public class Radar : MonoBehaviour
{
	static Radar instance;

	public static Radar Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType(typeof(Radar)) as Radar;
			return instance;
		}
	}

	public List<GameObject> enemies = new List<GameObject>();

	void OnEnable()
	{
		RelayEvents.EnemyRemoved += EnemyRemoved;
	}

	void OnDisable()
	{
		RelayEvents.EnemyRemoved -= EnemyRemoved;
	}

	public void GotNewEnemy(GameObject enemy)
	{
		enemies.Add(enemy);
	}

	void EnemyRemoved(RelayEvents.CurrentEvent currEvent, Transform t, int killer)
	{
		enemies.Remove(t.gameObject);
	}
}
