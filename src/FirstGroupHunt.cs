/*
 * Alternates ambushes from a fixed spawn point with roaming waves along an escort route. Stages 0
 * and 2 spawn one batch at a set spawn point and then park stage at -1. That value matches no case
 * and fails the reinforcement branch's stage > 0 test, so nothing more spawns until
 * WaypointReached sets stage to 1 or 3 and calls ManageEnemies. Stages 1, 3 and 5 run wave batches
 * with single reinforcements between them, stage 4 adds one type-7 enemy and stage 6 completes the
 * level. Waypoint 6 sets the end of the open-ended stage 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstGroupHunt : LEVELCNTRL
{
	void Start()
	{
		stage = 0;
		phaseFinal = 40;
		finalStage = 99;
		maxEnemies = 6;
		
		speedAdj = false;
		maxEscapes = 0;
		healthMultiplier = 1;
		minSpawnDistanceSqr = 900;
		maxSpawnDistanceSqr = 3800;
		speedMin = 1;
		speedMax = 1;
		panicSpeedMin = 1;
		panicSpeedMax = 2f;
		minIdle = 1;
		maxIdle = 0;
		sightRangeMin = 20 * 30;
		sightRangeMax = 20 * 30;
		escapeProb = 999999;
		fightProb = 1;
		huntProb = 99999;
		retaliationRad = 500;
		
		ManageEnemies();
		waveTxt.text = "Level 4";
		waveObj.SetActive(true);
	}
	
	protected override void ManageEnemies()
	{
		if (enemiesNumb <= 0)
		{
			switch (stage)
			{
			case 0:
				maxEnemyTypes = 7;
				SetSpawnPoint(0);
				maxEnemies = 5;
				huntProb = 99999;
				startTime = 0;
				for(int i = 0; i < maxEnemies; i++)
				{
					// Random.Range(0, 2) yields 0 or 1, and Random.Range(0, 7) yields types 0 to
					// 6.
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, Random.Range(0, 2), 0.3f, 9999, 20));
					startTime += incr;
				}
				enemiesNumb += maxEnemies;
				stage = -1;
				break;
				
			case 1:
				startTime = 1;
				if(wave == 0)
				{
					grouplocs[1].SetActive(false);
					grouplocs[3].SetActive(false);
					_locs = GameObject.FindGameObjectsWithTag("Respawn");
					DeSetSpawnPoint();
					maxSpawnDistanceSqr = 999999;
					GetSuitableLocs();
					huntProb = 1;
					panicSpeedMin = 1 + 1.2f;
					panicSpeedMax = 1 + 1.6f;
					maxEnemies = 4;
					phaseFinal = 5;
					waveFinal = 1;
					startTime = 0;
				}

				phase = 0;
				// wave is advanced here, before the spawn loop, but the loop reads no wave value,
				// so waveFinal 1 still gives two batches before the next stage.
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
				for(int i = 0; i < maxEnemies; i++)
				{
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, 0, 0, 0, 0));
					startTime += incr;
				}
				enemiesNumb += maxEnemies;
				break;
				
			case 2:
				grouplocs[2].SetActive(false);
				grouplocs[3].SetActive(true);
				_locs = GameObject.FindGameObjectsWithTag("Respawn");
				maxSpawnDistanceSqr = 3800;
				maxEnemies = 5;
				panicSpeedMin = 1 + 1f;
				panicSpeedMax = 1 + 2f;
				sightRangeMax = 30 * 30;
				// The friend is released here for the next leg; WaypointReached cases 2 and 4 stop
				// it again with SetWaitTime(999, 999).
				friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait", 1);
				friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(0,0);
				SetSpawnPoint(1);
				huntProb = 99999;
				startTime = 0;
				for(int i = 0; i < maxEnemies; i++)
				{
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, Random.Range(0, 2), 0.3f, 9999, 20));
					startTime += incr;
				}
				enemiesNumb += maxEnemies;
				stage = -1;
				break;
				
			case 3:
				startTime = 2;
				if(wave == 0)
				{
					DeSetSpawnPoint();
					GetSuitableLocs();
					huntProb = 1;
					panicSpeedMin = 1 + 1f;
					panicSpeedMax = 1 + 1.5f;
					maxEnemies = 4;
					phaseFinal = 5;
					waveFinal = 1;
					startTime = 0;
				}
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
				phase = 0;
				for(int i = 0; i < maxEnemies; i++)
				{
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, 0, 0, 0, 0));
					startTime += incr;
				}
				enemiesNumb += maxEnemies;
				break;
				
			case 4:
				startTime = 3;
				panicSpeedMin = 1;
				panicSpeedMax = 1.5f;
				StartCoroutine(CreateEnemy(7, startTime, 0, 0, 0, 0));
				// healthMultiplier 2 is assigned after the type-7 coroutine has started. Stage 5's
				// setup resets it to 1 on the next call that finds no enemies.
				healthMultiplier = 2;
				enemiesNumb ++;
				stage ++;
				break;
				
			case 5:
				if(wave == 0)
				{
					huntProb = 1;
					panicSpeedMin = 1 + 1f;
					panicSpeedMax = 1 + 1.5f;
					maxEnemies = 4;
					phase = 0;
					phaseFinal = 5;
					wave = 0;
					// waveFinal 999 keeps stage 5 going until WaypointReached case 6 sets it to
					// wave + 1.
					waveFinal = 999;
					healthMultiplier = 1;
					friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait", 3);
					friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(0,0);
				}
				startTime = 2;
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
				phase = 0;
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, 0, 0, 0, 0));
				}
				enemiesNumb += maxEnemies;
				break;
			case 6:
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				break;
			}
		}
		else if (stage > 0 && stage < finalStage && phase != phaseFinal)
		{
			// The stage > 0 test keeps reinforcements out of stage 0 and the parked -1 state.
			GetSuitableLocs();
			startTime = 0.5f;
			StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, 0, 0, 0, 0));
			enemiesNumb ++;
			phase ++;
		}
	}
	public override void WaypointReached()
	{
		switch(currentWP)
		{
		case 1:
			// setSpeed is invoked by its string name half a second later and sets the friend's
			// AIProtector speed to 3.
			Invoke ("setSpeed", 0.5f);
			weapons[0].SetActive(true);
			break;
		case 2:
			friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
			// If enemies from stage 0 are still counted, this call takes the reinforcement branch
			// and adds one enemy instead of starting stage 1.
			stage = 1;
			ManageEnemies();
			break;
		case 4:
			friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
			stage = 3;
			ManageEnemies();
			break;
		case 6:
			// Trace during stage 5 with wave at 3: waveFinal becomes 4 and the next batch moves
			// wave to 4. The batch after that matches and sets stage 6, and the next call that
			// finds no enemies completes the level.
			waveFinal = wave + 1;
			break;
		}
	}
	void setSpeed()
	{
		friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().speed = 3;
	}
}
