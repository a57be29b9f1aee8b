/*
 * Runs the opening level as a stage and phase counter. Stage 0 uses phase to choose between two
 * batches. Waypoint 3 raises stage to 1 for one more batch, which also releases the friend's
 * AIProtector. Stage finalStage spawns one enemy of type maxEnemyTypes - 1 before completion.
 * Start calls ManageEnemies once before and once after assigning the tuning fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstMap : LEVELCNTRL
{
	void Start()
	{
		stage = 0;
		phaseFinal = 99;
		finalStage = 99;
		maxEnemies = 4;
		ManageEnemies();
		
		speedAdj = false;
		maxEscapes = 0;
		healthMultiplier = 1;
		minSpawnDistanceSqr = 900;
		maxSpawnDistanceSqr = 2500;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		speedMin = 0.7f;
		speedMax = 1.3f;
		panicSpeedMin = 0.9f;
		panicSpeedMax = 1;
		minIdle = 1;
		maxIdle = 0;
		sightRangeMin = 700;
		sightRangeMax = 900;
		escapeProb = 999999;
		fightProb = 1;
		huntProb = 9999;
		retaliationRad = 70;
		ManageEnemies();
	}
	
	protected override void ManageEnemies()
	{
		if (enemiesNumb <= 0)
		{
			if (stage == 0)
			{

				switch (phase)
				{
				case 0:
					GetSuitableLocs();
					startTime = 0;
					for(int i = 0; i < maxEnemies; i++)
					{
						// Regular spawns draw types 0 to maxEnemyTypes - 2, which leaves
						// maxEnemyTypes - 1 for the single enemy spawned at finalStage.
						StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes-1), startTime, 0, 0, 0, 0));
						startTime += incr;
					}
					enemiesNumb += maxEnemies;
					// The else branch adds no reinforcements while phase is 1, so the second batch
					// waits until these four enemies are cleared.
					phase ++;
					break;
				case 1:
					DeSetSpawnPoint ();
					maxEnemies = 3;
					GetSuitableLocs();
					startTime = 0;
					for(int i = 0; i < maxEnemies; i++)
					{
						StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes-1), startTime, 0, 0, 0, 0));
						startTime += incr;
					}
					enemiesNumb += maxEnemies;
					// From phase 2 on, stage 0 has no case for an empty field. Only reinforcements
					// spawn, and each one raises phase.
					phase ++;
					break;
				}
			}
			else if (stage == 1)
			{
				GetSuitableLocs();
				startTime = 8;
				for(int i = 0; i < maxEnemies; i++)
				{
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes-1), startTime, 0, 0, 0, 0));
					startTime += incr;
				}
				enemiesNumb += maxEnemies;
				phase ++;
				// InterruptWait is invoked by its string name 40 seconds later. stage then moves
				// to 2, which no branch of the empty-field test handles.
				friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait", 40);
				friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(8,12);
				stage ++;
			}
			else if (stage == finalStage)
			{
				GetSuitableLocs();
				startTime = 4;
				healthMultiplier = 3;
				speedMin = 1;
				speedMax = 1;
				StartCoroutine(CreateEnemy(maxEnemyTypes - 1, startTime, 0, 0, 0, 0));
				// enemiesNumb is not raised for this enemy, so the next call that finds it at or
				// below zero reaches SetLevelCompleted.
				stage ++;
			}
			else if(stage > finalStage)
			{
				SetLevelCompleted();
			}
		}
		else if (phase != 1 && stage != 1 && stage < finalStage)
		{
			GetSuitableLocs();
			startTime = 0.5f;
			StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes - 1), startTime, 0, 0, 0, 0));
			enemiesNumb ++;
			phase ++;
		}
	}
	public override void WaypointReached()
	{
		switch(currentWP)
		{
		case 3:
			friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
			// Waypoint 3 widens the speed range to 1–2 and moves stage 0 to 1, so the next call
			// that finds no enemies runs the stage-1 batch.
			speedMin = 1;
			speedMax = 2;
			stage ++;
			break;
		default:
			break;
		}
	}
}
