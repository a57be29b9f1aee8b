/*
 * Runs a four-stage enemy schedule on top of LEVELCNTRL's spawning helpers. Start sets the level's
 * tuning fields, arms the player and schedules the first ManageEnemies call five seconds later.
 * ManageEnemies has two modes. When enemiesNumb is zero or less it runs the current stage's batch;
 * the batch's wave-0 call also rewrites the tuning fields, then the call advances wave or, once
 * wave equals waveFinal, moves to the next stage. Otherwise each call adds one reinforcement until
 * phase reaches phaseFinal, and the enemyType value set in each stage's wave-0 block picks which
 * reinforcement form is used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DefendFromMountains : LEVELCNTRL
{
	void Start()
	{
		ammoProb = 9;
		stage = 0;
		wave = 0;
		// These phaseFinal and waveFinal values only hold until stage 0's first batch replaces
		// them with 8 and 0.
		phaseFinal = 5;
		finalStage = 99;
		maxEnemies = 1;
		waveFinal = 2;
		
		getPlayerMult = 4;
		getFriendMult = 1.5f;
		speedAdj = true;
		maxEscapes = 0;
		healthMultiplier = 1;
		minSpawnDistanceSqr = 900;
		maxSpawnDistanceSqr = 5000;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		speedMin = 1;
		speedMax = 1;
		panicSpeedMin = 1;
		panicSpeedMax = 1;
		minIdle = 1;
		maxIdle = 0;
		sightRangeMin = 9999;
		sightRangeMax = 9999;
		escapeProb = 999999;
		fightProb = 1;
		huntProb = 1;
		retaliationRad = 30 * 30;
		// Invoke looks the method up by its string name, so renaming ManageEnemies would break
		// this call without a compile error.
		Invoke("ManageEnemies", 5);
		
		waveTxt.text = "Level 14";
		waveObj.SetActive(true);
		
		player.GetComponent<PlayerShoot>().sniperTotAmmo = 500;
		player.GetComponent<PlayerShoot>().grenadeAmmo = 4;
	}
	
	
	protected override void ManageEnemies()
	{
		if (enemiesNumb <= 0)
		{
			switch (stage)
			{
			case 0:
				startTime = 4;
				if(wave == 0)
				{
					waveTxt.text = "Wave 1";
					waveObj.SetActive(true);
					maxEnemies = 4;
					maxEnemyTypes = 5;
					
					panicSpeedMin = 2;
					panicSpeedMax = 2.3f;
					phaseFinal = 8;
					waveFinal = 0;
					
					enemyType = 5;
					// This overrides the startTime of 4 set above, so the first enemy of wave 1 is
					// queued at 3 + incr and the second at 3 + 2·incr.
					startTime = 3;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					// Random.Range with int arguments excludes the upper bound, so with
					// maxEnemyTypes at 5 this draws types 0 to 4.
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, 0, 0, 0, 0));
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				// With waveFinal at 0 the first batch already matches, so stage 0 spawns once and
				// then moves on to stage 1.
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
			break;
				
			case 1:
				startTime = 4;
				if(wave == 0)
				{
					waveTxt.text = "Wave 2";
					waveObj.SetActive(true);
					maxEnemies = 3;
					huntProb = 99999;
					sightRangeMin = 30 * 30;
					sightRangeMax = 30 * 30;
					maxEnemyTypes = 7;
					speedMin = 3.5f;
					speedMax = 3.5f;
					panicSpeedMin = -2;
					panicSpeedMax = -2;
					waveFinal = 0;
					// Negative enemyType values act as markers for the reinforcement branch below,
					// not as types; -1 selects types 4 to 6.
					enemyType = -1;
					startTime = 3;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					StartCoroutine(CreateEnemy(Random.Range(4,maxEnemyTypes), startTime, 2, 0, 1300, 15));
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
				
			case 2:
				startTime = 5;
				if(wave == 0)
				{
					waveTxt.text = "Wave 3";
					waveObj.SetActive(true);
					grouplocs[0].SetActive(true);
					grouplocs[1].SetActive(false);
					_locs = GameObject.FindGameObjectsWithTag("Respawn");
					// waveFinal 1 gives two batches: wave 0 becomes 1, and the next call at wave 1
					// skips this block, keeps its settings and advances to stage 3.
					waveFinal = 1;
					maxEnemies = 4;
					maxEnemyTypes = 7;
					enemyType = -2;
					speedMin = 1 + 2.3f;
					speedMax = 1 + 2.5f;
					panicSpeedMin = 0;
					panicSpeedMax = 0;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					// Random.Range(-1, 2) gives -1, 0 or 1 for each enemy.
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, Random.Range(-1, 2), -2, 900, 30));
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

			case 3:
				startTime = 5;
				if(wave == 0)
				{
					waveTxt.text = "Final wave";
					waveObj.SetActive(true);
					waveFinal = 0;
					maxEnemies = 2;
					enemyType = 7;
					speedMin = 1f;
					speedMax = 1f;
					healthMultiplier = 1.25f;
					sightRangeMin = 60 * 30;
					sightRangeMax = 60 * 30;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					// Both final-wave enemies are type 7, the value stored in enemyType just
					// above.
					StartCoroutine(CreateEnemy(enemyType, startTime, 666, 0.1f, 99999, 15));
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
			case 4:
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				// stage stays at 4, so any later call that finds no enemies shows this text and
				// calls SetLevelCompleted again.
				SetLevelCompleted();
			break;
			
			}
		}
		else if (phase != phaseFinal && stage < finalStage)
		{
			// While enemies remain, each call adds one reinforcement and counts it in enemiesNumb
			// and phase. Every batch resets phase to 0, so phaseFinal (8 from stage 0 on) caps the
			// reinforcements added per batch.
			StartCoroutine(GetSuitableLocs(startTime)); 
			startTime = 0.5f;
			// Each form here mirrors its stage's batch call, chosen by enemyType. The -1 form
			// passes 900 and 30 where the stage-1 batch passes 1300 and 15. Any other value, such
			// as stage 0's 5, uses random types 0 to 4 with a delay of 0.
			if(enemyType == -1)StartCoroutine(CreateEnemy(Random.Range(4,maxEnemyTypes), startTime, 2, 0, 900, 30));
			else if(enemyType == -2) StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, Random.Range(-1, 2), -2, 900, 30));
			else if(enemyType == 7) StartCoroutine(CreateEnemy(enemyType, startTime, 666, 0.1f, 99999, 15));
			else StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), 0, 0, 0, 0, 0));

			enemiesNumb ++;
			phase ++;
		}
	}
}
