/*
 * Runs a level as a stage machine on top of LEVELCNTRL. Start sets the base spawn and AI tuning
 * fields, gives the player sniper and grenade ammo, then schedules ManageEnemies. A ManageEnemies
 * call with no enemies left launches the wave for the current stage and advances wave and stage.
 * With enemies still alive, it instead adds one single enemy, up to phaseFinal per wave. Stage 4
 * shows the completion text and calls SetLevelCompleted.
 */
using UnityEngine;

public class SHOTTEST : LEVELCNTRL {

		public GameObject sniperBuddy;

		void Start() {
				stage = 0;
				phaseFinal = 5;
				finalStage = 99;
				maxEnemies = 5;
				wave = 0;
				waveFinal = 2;
				speedAdj = true;
				maxEscapes = 0;
				healthMultiplier = 1;
				minSpawnDistanceSqr = 30 * 30;
				maxSpawnDistanceSqr = 99999;
				minGroupSpawnDistSqr = 60 * 60;
				maxGroupSpawnDistSqr = 100 * 100;
				speedMin = 1;
				speedMax = 1;
				panicSpeedMin = 1;
				panicSpeedMax = 1;
				minIdle = 1;
				maxIdle = 0f;
				sightRangeMin = 30 * 40;
				sightRangeMax = 40 * 40;
				escapeProb = 999999;
				fightProb = 2;
				huntProb = 1;
				retaliationRad = 20 * 20;

				player.GetComponent<PlayerShoot>().sniperTotAmmo = 500;
				player.GetComponent<PlayerShoot>().grenadeAmmo = 3;

				Invoke("ManageEnemies", 0);
		}

		protected override void ManageEnemies() {		
				if (enemiesNumb <= 0) {
						switch (stage) {
								case 0:
										if (wave == 0) {
												phaseFinal = 99;
												maxEnemies = 8;
												GetSuitableLocs();
												maxEnemyTypes = 7;
												panicSpeedMin = 2;
												panicSpeedMax = 2.2f;
												waveFinal = 1;
										}
										// startTime goes to every CreateEnemy in this stage and
										// grows by incr after each call, so spawns get 4, 4 +
										// incr, 4 + 2·incr and so on across all three loops.
										startTime = 4;
										for (int i = 0; i < maxEnemies; i++) {
												StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), startTime, 0, 0, 0, 0));
												startTime += incr;
										}
										for (int i = 0; i < 3; i++) {
												StartCoroutine(CreateEnemy(5, startTime, 2, 1f, 0, 0));
												startTime += incr;
										}
										for (int i = 0; i < 1; i++) {
												StartCoroutine(CreateEnemy(7, startTime, 666, 1f, 0, 0));
												startTime += incr;
										}
										enemiesNumb += maxEnemies;
										phase = 0;
										// With waveFinal set to 1 at wave 0, a stage runs waves 0
										// and 1. After wave 0, wave becomes 1, and the next empty
										// call finds wave == waveFinal, resets wave to 0 and moves
										// to the next stage.
										if (wave == waveFinal) {
												wave = 0;
												stage++;
										} else
												wave++;
										break;
								case 1:
										// Later waves start from 6, and wave 0 resets this to 5
										// below.
										startTime = 6;
										if (wave == 0) {
												grouplocs[0].SetActive(false);
												grouplocs[1].SetActive(true);
												// FindGameObjectsWithTag returns only active
												// objects, so the Respawn list is refreshed after
												// switching the group objects to pick up the newly
												// enabled points.
												_locs = GameObject.FindGameObjectsWithTag("Respawn");
												waveTxt.text = "Wave 2";
												waveObj.SetActive(true);
												panicSpeedMin = 2.7f;
												panicSpeedMax = 3f;
												waveFinal = 1;
												phaseFinal = 10;
												maxEnemies = 4;
												GetSuitableLocs();
												startTime = 5;
												// enemyType 3 makes the single top-up spawns in the
												// else branch use type 3 as well.
												enemyType = 3;
										}

										for (int i = 0; i < maxEnemies; i++) {
												StartCoroutine(CreateEnemy(3, startTime, 0, 0, 0, 0));
												startTime += incr;
										}

										enemiesNumb += maxEnemies;
										phase = 0;
										if (wave == waveFinal) {
												wave = 0;
												stage++;
										} else
												wave++;
										break;
								case 2:
										//spawn
					
										startTime = 3;
					
										if (wave == 0) {
												grouplocs[0].SetActive(true);
												grouplocs[1].SetActive(true);
												_locs = GameObject.FindGameObjectsWithTag("Respawn");
												waveTxt.text = "Wave 3";
												waveObj.SetActive(true);
												phaseFinal = 15;
												panicSpeedMin = 2f;
												panicSpeedMax = 3f;
												waveFinal = 1;
												maxEnemyTypes = 5;
												maxEnemies = 5;
												// -1 switches the top-up spawns back to random types
												// below maxEnemyTypes.
												enemyType = -1;
												GetSuitableLocs();
												startTime = 3;
										}
										
										for (int i = 0; i < maxEnemies; i++) {
												StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), startTime, 0, 0, 0, 0));
												startTime += incr;
										}
					
										enemiesNumb += maxEnemies;
										phase = 0;
										if (wave == waveFinal) {
												wave = 0;
												stage++;
										} else
												wave++;
										break;
								case 3:
										startTime = 2;
					
										if (wave == 0) {
												waveTxt.text = "Final wave";
												sniperBuddy.SetActive(true);
												waveObj.SetActive(true);
												panicSpeedMin = 3;
												panicSpeedMax = 3.3f;
												phaseFinal = 8;
												GetSuitableLocs();
												waveFinal = 2;
												// Raising maxEnemyTypes from 5 to 6 lets
												// Random.Range pick type 5 too, since its integer
												// upper bound is exclusive.
												maxEnemyTypes++;
												startTime = 7;
										}
								
										for (int i = 0; i < maxEnemies; i++) {
												StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), startTime, 0, 0, 0, 0));
												startTime += incr;
										}
							
										enemiesNumb += maxEnemies;
										phase = 0;
										if (wave == waveFinal) {
												wave = 0;
												stage++;
										} else
												wave++;
										break;
		
								case 4:
										//level complete
										waveTxt.text = "Level Completed";
										waveObj.SetActive(true);
										SetLevelCompleted();
										break;
						}
		
				}
				else if (phase != phaseFinal && stage < finalStage) {
						GetSuitableLocs();
						//spawn
						startTime = 0.5f;
				
						if (enemyType == -1)
								StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), startTime, 0, 0, 0, 0));
						else
								StartCoroutine(CreateEnemy(enemyType, startTime, 0, 0, 0, 0));
				
						enemiesNumb++;
						phase++;
				}
		}
}
