/*
 * Runs a staged enemy-wave level. Start sets the spawn and behaviour tuning and schedules the
 * first ManageEnemies call. ManageEnemies spawns a full wave whenever the enemy count has dropped
 * to zero, and otherwise drips in single reinforcements. The stage and wave counters drive a
 * switch in which each stage's first wave rewrites the tuning fields before spawning. Stages 0 and
 * 2 set waveFinal to 999, so in practice they keep repeating waves until WaypointReached, keyed on
 * currentWP, resets wave and advances stage; stages 1 and 3 advance on their own wave count, and
 * stage 4 declares the level complete.
 */
using System;
using UnityEngine;

public class Forest_uphillTowerDef : LEVELCNTRL
{

	// Use this for initialization
	void Start () {
		ammoProb = 6;
		stage = 0;
		phaseFinal = 5;
		finalStage = 99;
		maxEnemies = 5;
		wave = 0;
		waveFinal = 2;

		speedAdj = true;
		maxEscapes = 0;
		healthMultiplier = 1.0f;
		minSpawnDistanceSqr = 200;
		maxSpawnDistanceSqr = 3600;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		speedMin = 2.0f;
		speedMax = 2.0f;
		panicSpeedMin = 1.0f;
		panicSpeedMax = 1.0f;
		minIdle = 1.0f;
		maxIdle = 0.0f;
		sightRangeMin = 900;
		sightRangeMax = 1200;
		escapeProb = 999999;
		fightProb = 2;
		huntProb = 9999;
		retaliationRad = 400;
		// The first ManageEnemies call fires five seconds after Start, and stage 0's first wave
		// then replaces the "Level 9" banner text with its own.
		Invoke("ManageEnemies", 5.0f);
		waveTxt.text = "Level 9";
		waveObj.SetActive(true);
		player.GetComponent<PlayerShoot>().sniperTotAmmo = 500;
	}

	protected override void ManageEnemies()
	{
		// A full wave is spawned only once every counted enemy is gone; enemiesNumb rises by
		// maxEnemies for each wave and by one for each reinforcement.
		if (enemiesNumb <= 0) {
			switch(stage)
			{
				case 0:

				// Setup runs only on a stage's first wave; the stage's later waves reuse these
				// values.
				if (wave == 0) {
					huntProb = 1;
					waveTxt.text = "Wave 1";
					waveObj.SetActive(true);
					maxEnemies = 4;
					maxEnemyTypes = 5;
					speedMin = 1.5f;
					speedMax = 1.8f;
					panicSpeedMin = 1.0f;
					panicSpeedMax = 1.5f;
					waveFinal = 999;
					enemyType = -1;
				}
				// The coroutine is given startTime before it is reset to 5.0 below, so it receives
				// whatever value the previous call left, for instance 0.5 after a reinforcement.
				StartCoroutine (GetSuitableLocs(startTime));
				startTime = 5.0f;
				// Spawns are staggered: with maxEnemies 4 they start at 5+incr, 5+2·incr, 5+3·incr
				// and 5+4·incr. Integer Random.Range excludes its upper bound, so the types drawn
				// here are 0 to 4.
				for (int i = 0; i < maxEnemies; i++) {
					startTime = startTime + incr;
					StartCoroutine (CreateEnemy(UnityEngine.Random.Range(0,maxEnemyTypes), startTime, 0, 0,0,0));
				}
				enemiesNumb = enemiesNumb + maxEnemies;
				// Resetting phase re-arms the reinforcement allowance for the new wave.
				phase = 0;

				if (wave == waveFinal) {
					wave = 0;
					stage = stage + 1;
				} else {
					wave = wave + 1;
				}
				break;

				case 1:

				if (wave == 0) {
					waveTxt.text = "Wave 2";
					waveObj.SetActive(true);
					huntProb = 9999;
					grouplocs[0].SetActive(false);
					grouplocs[1].SetActive(true);
					// FindGameObjectsWithTag returns only active objects, so _locs must be
					// refreshed after the grouplocs swap to include the newly enabled tagged
					// objects.
					_locs = GameObject.FindGameObjectsWithTag("Respawn");
					maxSpawnDistanceSqr = 360000;
					sightRangeMin = 900;
					sightRangeMax = 900;
					maxEnemies = 4;
					maxEnemyTypes = 5;
					speedMin = 3.0f;
					speedMax = 3.5f;
					// A waveFinal of 1 gives this stage two waves: wave 0 passes -1.5f and wave 1
					// passes -1, after which the stage advances.
					waveFinal = 1;
					enemyType = 1;
				}
				StartCoroutine (GetSuitableLocs(startTime));
				startTime = 5.0f;
				if (wave == 0) {
					for (int i = 0; i < maxEnemies; i++) {
						startTime = startTime + incr;
						StartCoroutine (CreateEnemy(UnityEngine.Random.Range(0,maxEnemyTypes), startTime, 1,-1.5f,2200, 35));
					}
				}
				if (wave == 1) {
					for (int i = 0; i < maxEnemies; i++) {
						startTime = startTime + incr;
						StartCoroutine (CreateEnemy(UnityEngine.Random.Range(0,maxEnemyTypes), startTime, 1,-1,2200, 35));
					}
				}
				enemiesNumb = enemiesNumb + maxEnemies;
				phase = 0;

				if (wave == waveFinal) {
					wave = 0;
					stage = stage + 1;
				} else {
					wave = wave + 1;
				}
				break;

				case 2:

				if (wave == 0) {
					waveTxt.text = "Wave 3";
					waveObj.SetActive(true);
					huntProb = 1;
					grouplocs[1].SetActive(false);
					grouplocs[0].SetActive(true);
					_locs = GameObject.FindGameObjectsWithTag("Respawn");
					maxSpawnDistanceSqr = 3600;
					friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait", 2.0f);
					friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(8, 12);

					maxEnemies = 4;
					maxEnemyTypes = 5;
					speedMin = 2.0f;
					speedMax = 2.0f;
					panicSpeedMin = 1.0f;
					panicSpeedMax = 1.9f;
					waveFinal = 999;
					enemyType = -1;
				}
				StartCoroutine (GetSuitableLocs(startTime));
				startTime = 5.0f;
				for (int i = 0; i < maxEnemies; i++) {
					startTime = startTime + incr;
					StartCoroutine (CreateEnemy(UnityEngine.Random.Range(0,maxEnemyTypes), startTime, 0, 0,0,0));
				}
				enemiesNumb = enemiesNumb + maxEnemies;
				phase = 0;

				if (wave == waveFinal) {
					wave = 0;
					stage = stage + 1;
				} else {
					wave = wave + 1;
				}
				break;
			
				case 3:

				if (wave == 0) {
					waveTxt.text = "Final wave";
					waveObj.SetActive(true);
					huntProb = 1;

					maxSpawnDistanceSqr = 3600;
					maxEnemies = 2;
					maxEnemyTypes = 5;
					speedMin = 2.0f;
					speedMax = 2.0f;
					panicSpeedMin = 1.0f;
					panicSpeedMax = 1.1f;
					// This stage is one two-enemy wave of the fixed type 7; with phaseFinal 4, at
					// most four reinforcements follow before stage 4 completes the level.
					waveFinal = 0;
					phaseFinal = 4;
					enemyType = 7;
				}
				StartCoroutine (GetSuitableLocs(startTime));
				startTime = 5.0f;
				for (int i = 0; i < maxEnemies; i++) {
					startTime = startTime + incr;
					StartCoroutine (CreateEnemy(enemyType, startTime, 0, 0,0,0));
				}
				enemiesNumb = enemiesNumb + maxEnemies;
				phase = 0;

				if (wave == waveFinal) {
					wave = 0;
					stage = stage + 1;
				} else {
					wave = wave + 1;
				}
				break;

				case 4:

				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();

				break;
			}
		}
		else {
			// While enemies remain, each call adds one enemy until phase equals phaseFinal;
			// finalStage is 99, far above the stages this level uses.
			if (phase != phaseFinal && stage < finalStage) {
				GetSuitableLocs();
				startTime = 0.5f;
				// enemyType selects the reinforcement shape: -1 gives a random type with default
				// arguments, 1 gives a random type with stage-1-style extra arguments, and 7 or
				// any other value spawns that exact type.
				if (enemyType == -1) {
					StartCoroutine (CreateEnemy(UnityEngine.Random.Range(0,maxEnemyTypes), startTime, 0, 0,0,0));
				} else if (enemyType == 1){
					StartCoroutine (CreateEnemy(UnityEngine.Random.Range(0,maxEnemyTypes), startTime, 1,-1,2000, 30));
				} else if (enemyType == 7){
					StartCoroutine (CreateEnemy(enemyType, startTime, 0, 0,0,0));
				}else {
					StartCoroutine (CreateEnemy(enemyType, startTime, 0, 0,0,0));
				}
				enemiesNumb = enemiesNumb + 1;
				phase = phase + 1;
			}
		}
	}

	public override void WaypointReached()
	{
		switch(currentWP)
		{
			case 2:

			// Reaching waypoint 2 ends the repeating stage by moving to the next stage at wave 0,
			// after raising the companion's wait time to 999.
			friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
			wave = 0;
			stage = stage + 1;
			break;

			case 4:

			wave = 0;

			stage = stage + 1;
			break;
		}
	}
}
