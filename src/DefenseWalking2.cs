/*
 * Runs a short escort level. Start only assigns tuning fields without spawning, and
 * WaypointReached's waypoint 1 calls ManageEnemies. When enemiesNumb is zero or less, stage 0
 * spawns three batches, then swaps spawn groups and releases the friend's AIProtector; stage 1
 * spawns open-ended batches after that. Waypoint 5 pushes wave close to stage 1's waveFinal of 99.
 * The batch that reaches that value sets stage to finalStage, and the same call then runs
 * SetLevelCompleted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DefenseWalking2 : LEVELCNTRL
{
	void Start()
	{
		
		ammoProb = 6;
		stage = 0;
		phaseFinal = 5;
		finalStage = 99;
		maxEnemies = 5;
		wave = 0;
		waveFinal = 2;
		
		speedAdj = true;
		maxEscapes = 0;
		healthMultiplier = 1;
		minSpawnDistanceSqr = 900;
		maxSpawnDistanceSqr = 3600;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		speedMin = 1;
		speedMax = 1;
		panicSpeedMin = 1;
		panicSpeedMax = 1;
		minIdle = 1;
		maxIdle = 0;
		sightRangeMin = 40 * 30;
		sightRangeMax = 1600;
		escapeProb = 999999;
		fightProb = 2;
		huntProb = 1;
		retaliationRad = 400;
		
	}
	
	protected override void ManageEnemies()
	{
		if (enemiesNumb <= 0)
		{
			switch (stage)
			{
			case 0:
				startTime = 2;
				if(wave == 0)
				{
					maxEnemies = 4;
					grouplocs[0].SetActive(false);
					_locs = GameObject.FindGameObjectsWithTag("Respawn");
					panicSpeedMin = 1 + 1f;
					panicSpeedMax = 1 + 1.5f;
					waveFinal = 2;
					startTime = 0;
				}
				GetSuitableLocs();
				for(int i = 0; i < maxEnemies; i++)
				{
					// Here startTime is added after each spawn, so the first enemy gets the
					// current value itself. Random.Range(0, maxEnemyTypes - 1) draws types 0 to
					// maxEnemyTypes - 2.
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes -1), startTime, 0, 0, 0, 0));
					startTime += incr;
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if(wave == waveFinal)
				{
					// After the third stage-0 batch the spawn groups are swapped and _locs is
					// queried again, because FindGameObjectsWithTag returns only active objects.
					grouplocs[0].SetActive(true);
					grouplocs[1].SetActive(false);
					friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait", 5);
					friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().SetWaitTime(8, 12);
					_locs = GameObject.FindGameObjectsWithTag("Respawn");
					wave = 0;
					stage ++;
				}
				else wave ++;
				break;
				
			case 1:
				startTime = 5;
				if(wave == 0)
				{
					panicSpeedMin = 1 + 0.5f;
					panicSpeedMax = 1 + 1.5f;
					
					waveFinal = 99;
					maxEnemies = 4;
					enemyType = -1;
				}
				GetSuitableLocs();
				for(int i = 0; i < maxEnemies; i++)
				{
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes -1), startTime, 0, 0, 0, 0));
					startTime += incr;
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if(wave == waveFinal)
				{
					// Jumping straight to finalStage lets the check after the switch complete the
					// level in this same call, after this batch has been queued.
					stage = finalStage;
					wave = 0;
				}
				else wave ++;
				break;
			case 3:
				if(wave == 0)
				{
				}
				GetSuitableLocs();
				startTime = 6;
				for(int i = 0; i < maxEnemies; i++)
				{
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes -1), startTime, 0, 0, 0, 0));
					startTime += incr;
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
				break;
			}
			if(stage == finalStage)
			{
				SetLevelCompleted();
			}
		}
		else if (phase != phaseFinal && stage < finalStage)
		{
			
			// Reinforcements run only while stage is below finalStage, so none are added once the
			// level has completed.
			GetSuitableLocs();
			startTime = 0.5f;
			if(enemyType == -1) StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes -1), startTime, 0, 0, 0, 0));
			else StartCoroutine(CreateEnemy(enemyType, startTime, 0, 0, 0, 0));
			enemiesNumb ++;
			phase ++;
		}
	}
	public override void WaypointReached()
	{
		switch(currentWP)
		{
		case 1:
			ManageEnemies();
			break;
		case 5:
			// 96 is three below stage 1's waveFinal of 99. Batches at waves 96, 97 and 98 step
			// wave up, and the batch at 99 ends the level, giving four batches in all.
			wave = 96;
			break;
		}
	}
}
