/*
 * Runs a survival level of repeated four-enemy waves of type 2, each topped up by single refills,
 * and reports completion once the last wave is started. Start sets the tuning fields, calls
 * ManageEnemies at once and gives the player 200 shotgun and 200 ak47 rounds; later calls come
 * from enemy deaths in the base class. WaypointReached lets the friend's route progress widen the
 * spawn range and change which spawn points are active.
 */
using UnityEngine;

//GOAL: Survive the waves of enemies

public class OpenSurvival : LEVELCNTRL
{
	void Start()
	{
		ammoProb = 6;
		stage = 0;
		phaseFinal = 5;
		finalStage = 99;
		maxEnemies = 1;
		wave = 0;
		waveFinal = 2;
		speedAdj = true;
		maxEscapes = 0;
		healthMultiplier = 1f;
		minSpawnDistanceSqr = 1600;
		maxSpawnDistanceSqr = 5000;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		speedMin = 1f;
		speedMax = 1f;
		panicSpeedMin = 1f;
		panicSpeedMax = 1f;
		minIdle = 1f;
		maxIdle = 0f;
		sightRangeMin = 1200;
		sightRangeMax = 1600;
		escapeProb = 999999;
		fightProb = 2;
		huntProb = 1;
		retaliationRad = 400;
		// Called directly in Start, which runs after the base Awake has gathered the spawn points
		// and the player.
		ManageEnemies();
		player.GetComponent<PlayerShoot>().shotgunTotAmmo = 200;
		player.GetComponent<PlayerShoot>().ak47TotAmmo = 200;
	}

	protected override void ManageEnemies()
	{
		if (enemiesNumb <= 0)
		{
			switch (stage)
			{
				case 0:
					startTime = 4f;
					if (wave == 0)
					{
						maxEnemies = 4;
						panicSpeedMin = 1f;
						panicSpeedMax = 2f;
						// waveFinal 99 means waves 0 to 99, a hundred waves, before stage jumps to
						// finalStage.
						waveFinal = 99;
						enemyType = 2;
						// The first wave starts with no delay, so its enemies arrive at 0.5, 1,
						// 1.5 and 2 s.
						startTime = 0f;
						weapon = AIScript.curGun.ak47;
					}
					StartCoroutine(GetSuitableLocs(startTime));
					for (int i = 0; i < maxEnemies; i++)
					{
						startTime += incr;
						StartCoroutine(CreateEnemy(enemyType, startTime));
					}
					enemiesNumb += maxEnemies;
					phase = 0;
					if (wave == waveFinal)
					{
						wave = 0;
						stage = finalStage;
					}
					else
					{
						wave++;
					}
					break;
				case 1:
					startTime = 5f;
					if (wave == 0)
					{
						panicSpeedMin = 1.5f;
						panicSpeedMax = 2.5f;
						waveFinal = 99;
						maxEnemies = 4;
						enemyType = -1;
					}
					GetSuitableLocs();
					for (int i = 0; i < maxEnemies; i++)
					{
						// With maxEnemyTypes 1 this becomes Random.Range(0, 0), which returns 0.
						StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes - 1), startTime));
						startTime += incr;
					}
					enemiesNumb += maxEnemies;
					phase = 0;
					if (wave == waveFinal)
					{
						stage = finalStage;
						wave = 0;
						stage++;
					}
					else
					{
						wave++;
					}
					break;
			}
			// Checked in the same call, so completion is reported as soon as stage is set to
			// finalStage.
			if (stage == finalStage)
				SetLevelCompleted();
		}
		else if (phase != phaseFinal && stage < finalStage)
		{
			GetSuitableLocs();
			startTime = 0.5f;
			if (enemyType == -1)
			{
				StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes - 1), startTime));
			}
			else
			{
				StartCoroutine(CreateEnemy(enemyType, 0f));
			}
			enemiesNumb++;
			phase++;
		}
	}

	public override void WaypointReached()
	{
		// Every waypoint sets the friend's protector wait to 999 and 999 before the per-waypoint
		// changes.
		friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
		switch (currentWP)
		{
			case 2:
				maxEnemies = 4;
				break;
			case 7:
				maxSpawnDistanceSqr = 3600;
				grouplocs[0].SetActive(false);
				grouplocs[1].SetActive(true);
				// Re-collects the Respawn points, because only active ones are found and activity
				// has just changed.
				_locs = GameObject.FindGameObjectsWithTag("Respawn");
				break;
			case 9:
				// Squared 4900 moves the outer spawn edge to 70 units, up from the 60 set at
				// waypoint 7.
				maxSpawnDistanceSqr = 4900;
				maxEnemies = 5;
				break;

		}

	}
}
