/*
 * Runs a four-stage enemy-wave level. Start sets the tuning fields and schedules ManageEnemies.
 * When no counted enemies remain, ManageEnemies spawns a full wave; otherwise it adds single
 * reinforcements, up to phaseFinal per wave. Every stage sets waveFinal to 0, so each stage spawns
 * one wave and the next full-wave call runs the following stage; stage 3 marks the level
 * completed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Forest_walking_b_aksolo : LEVELCNTRL
{

	// Use this for initialization
	void Start () {
		ammoProb = 9;
		stage = 0;
		phaseFinal = 5;
		finalStage = 99;
		maxEnemies = 1;
		wave = 0;
		waveFinal = 2;
		getPlayerMult = 0.5f;
		getFriendMult = 3;

		speedAdj = true;
		maxEscapes = 0;
		healthMultiplier = 1.0f;
		minSpawnDistanceSqr = 900;
		maxSpawnDistanceSqr = 3600;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		speedMin = 1.0f;
		speedMax = 1.0f;
		panicSpeedMin = 1.0f;
		panicSpeedMax = 1.0f;
		minIdle = 1.0f;
		maxIdle = 0.0f;
		sightRangeMin = 700;
		sightRangeMax = 1000;
		escapeProb = 999999;
		fightProb = 1;
		huntProb = 1;
		retaliationRad = 400;
		Invoke("ManageEnemies", 5.0f);
		waveTxt.text = "Level 8";
		waveObj.SetActive(true);
	}

	protected override void ManageEnemies()
	{
		if (enemiesNumb <= 0) {
			switch(stage)
			{
				case 0:

				// startTime is reset before GetSuitableLocs is started, so both the locator and
				// the staggered spawns count from five seconds.
				startTime = 5.0f;
				if (wave == 0) {
					waveTxt.text = "Wave 1";
					waveObj.SetActive(true);
					maxEnemies = 4;
					maxEnemyTypes = 4;
					panicSpeedMin = 1.6f;
					panicSpeedMax = 2.1f;
					// A phaseFinal of 10 allows up to ten single reinforcements while this wave is
					// alive.
					phaseFinal = 10;

					waveFinal = 0;
					// Because enemyType 5 isn't -1, reinforcements take the else branch, which
					// still draws a random type from 0 to maxEnemyTypes-1.
					enemyType = 5;
					startTime = 5.0f;
				}
				StartCoroutine (GetSuitableLocs(startTime));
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

				case 1:

				startTime = 5.0f;
				if (wave == 0) {
					waveTxt.text = "Wave 2";
					waveObj.SetActive(true);
					maxEnemies = 4;
					maxEnemyTypes = 5;
					speedMin = 1.0f;
					speedMax = 1.0f;
					sightRangeMin = 1100;
					sightRangeMax = 1600;
					panicSpeedMin = 2.2f;
					panicSpeedMax = 2.5f;
					phaseFinal = 10;
					huntProb = 1;

					waveFinal = 0;
					enemyType = 5;
					startTime = 5.0f;
				}
				StartCoroutine (GetSuitableLocs(startTime));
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

				case 2:

				startTime = 5.0f;
				if (wave == 0) {
					waveTxt.text = "Final wave";
					waveObj.SetActive(true);
					maxEnemies = 4;
					maxEnemyTypes = 6;
					panicSpeedMin = 2.2f;
					panicSpeedMax = 2.5f;
					phaseFinal = 17;

					waveFinal = 0;
					enemyType = -1;
					startTime = 5.0f;
				}
				StartCoroutine (GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++) {
					startTime = startTime + incr;
					// The third argument comes from integer Random.Range(-2,2), which yields -2 to
					// 1; with maxEnemyTypes 6, types range from 0 to 5.
					StartCoroutine (CreateEnemy(UnityEngine.Random.Range(0,maxEnemyTypes), startTime, UnityEngine.Random.Range(-2,2), 0.5f,4500, 0));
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

				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				break;
			}
		}
		else {
			if (phase != phaseFinal && stage < finalStage) {
				GetSuitableLocs();
				startTime = 0.5f;
				if (enemyType == -1) {
					// In the final wave (enemyType -1), reinforcements keep the random third
					// argument but pass -0.5f and 1600 instead of the wave's 0.5f and 4500.
					StartCoroutine (CreateEnemy(UnityEngine.Random.Range(0,maxEnemyTypes), startTime, UnityEngine.Random.Range(-2,2), -0.5f,1600, 0));
				} else {
					// Other stages spawn a random type with zero delay and default arguments,
					// whatever enemyType holds.
					StartCoroutine (CreateEnemy(UnityEngine.Random.Range(0,maxEnemyTypes), 0, 0, 0,0,0));
				}
				enemiesNumb = enemiesNumb + 1;
				phase = phase + 1;
			}
		}
	}
}
