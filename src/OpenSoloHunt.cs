/*
 * Runs a hunt level as five staged waves of enemies, some of them armed, ending with two waves of
 * a single tough rocket-armed enemy, and reports completion when the sixth stage is reached. Start
 * sets the tuning fields and schedules ManageEnemies after 5 s; after that, each death in the base
 * class calls ManageEnemies again. When the live count is zero it starts the current stage's wave,
 * configuring the stage only on its first wave; otherwise it spawns one replacement until phase
 * reaches phaseFinal.
 */
using UnityEngine;

//GOAL: Kill all enemies; some spawn carrying guns

public class OpenSoloHunt : LEVELCNTRL
{
	public GameObject SniperProtector;

	void Start()
	{

		stage = 0;
		phaseFinal = 5;
		finalStage = 99;
		maxEnemies = 5;
		wave = 0;
		waveFinal = 2;
		friend = null;
		getPlayerMult = 0.5f;
		getFriendMult = 2f;
		speedAdj = false;
		// With zero allowed escapes, the first enemy reaching an end point ends the game.
		maxEscapes = 0;
		healthMultiplier = 1f;
		// The band is 40 to about 71 units; friend is cleared above, so it is centred on the
		// player.
		minSpawnDistanceSqr = 1600;
		maxSpawnDistanceSqr = 5000;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		speedMin = 0.9f;
		speedMax = 1.3f;
		panicSpeedMin = 1f;
		panicSpeedMax = 1f;
		minIdle = 1f;
		maxIdle = 0f;
		sightRangeMin = 900;
		sightRangeMax = 1600;
		escapeProb = 999999;
		fightProb = 1;
		huntProb = 1;
		retaliationRad = 400;
		// The first wave is scheduled 5 s out while the level banner shows.
		Invoke("ManageEnemies", 5f);
		waveTxt.text = "Level 10";
		waveObj.SetActive(true);
	}

	protected override void ManageEnemies()
	{
		// A wave starts only when nothing is alive or pending, and its count is added at once,
		// before its delayed spawns happen.
		if (enemiesNumb <= 0)
		{
			
			switch (stage)
			{
				case 0:
					
					{
						// Later waves of a stage start after 5 s. The first wave of stage 0 lowers
						// this to 1 s, so its four enemies spawn at 1.5, 2, 2.5 and 3 s, after the
						// location refresh at 1 s.
						startTime = 5f;
						if (wave == 0)
						{
							waveTxt.text = "Wave 1";
							waveObj.SetActive(true);
							maxEnemies = 4;
							// Types are drawn from 0 to 4; enemyType 5 matches no special refill
							// branch, so refills also draw random types with no delay.
							maxEnemyTypes = 5;
							waveFinal = 0;
							enemyType = 5;
							phaseFinal = 7;
							panicSpeedMin = 1.5f;
							panicSpeedMax = 2f;
							startTime = 1f;
						}
						StartCoroutine(GetSuitableLocs(startTime));
						for (int i = 0; i < maxEnemies; i++)
						{
							startTime += incr;
							StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), startTime));
						}
						enemiesNumb += maxEnemies;
						phase = 0;
						// With waveFinal 0 each stage has one wave, and the same call that spawns
						// it advances stage.
						if (wave == waveFinal)
						{
							wave = 0;
							stage++;
						}
						else
						{
							wave++;
						}

					}
					break;
				case 1:
					{
						startTime = 5f;
						if (wave == 0)
						{
							waveTxt.text = "Wave 2";
							waveObj.SetActive(true);
							panicSpeedMin = 2.4f;
							panicSpeedMax = 2.7f;
							weapons[0].SetActive(true);
							enemyDeaths = 0;
							giveAmmo = true;
							huntProb = 1;
							phaseFinal = 10;
							waveFinal = 0;
							maxEnemies = 4;
							startTime = 7f;
						}
						StartCoroutine(GetSuitableLocs(startTime));
						for (int i = 0; i < maxEnemies; i++)
						{
							startTime += incr;
							StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), startTime));
						}
						enemiesNumb += maxEnemies;
						phase = 0;
						if (wave == waveFinal)
						{
							wave = 0;
							stage++;
						}
						else
						{
							wave++;
						}
					}
					break;
				case 2:
					{
						startTime = 5f;
						if (wave == 0)
						{
							waveTxt.text = "Wave 3";
							waveObj.SetActive(true);
							panicSpeedMin = 0.3f;
							panicSpeedMax = 0.6f;
							waveFinal = 0;
							huntProb = 1;
							enemyType = 2;
							// Setting phase to phaseFinal blocks refills, so this stage is exactly
							// three m60 gunmen with range 900 and accuracy 15.
							phase = phaseFinal;
							maxEnemies = 3;
						}
						StartCoroutine(GetSuitableLocs(startTime));
						for (int i = 0; i < maxEnemies; i++)
						{
							startTime += incr;
							StartCoroutine(CreateEnemy(enemyType, startTime, 2, 0f, 900f, 15));
						}
						enemiesNumb += maxEnemies;
						if (wave == waveFinal)
						{
							wave = 0;
							stage++;
						}
						else
						{
							wave++;
						}
					}
					break;
				case 3:
					{
						startTime = 5f;
						if (wave == 0)
						{
							waveTxt.text = "Wave 4";
							waveObj.SetActive(true);
							panicSpeedMin = 0.7f;
							panicSpeedMax = 1f;
							speedMin = 2.5f;
							speedMax = 3f;
							maxEnemyTypes = 7;
							// Group location 0 and the protector object are switched on for this
							// stage.
							grouplocs[0].SetActive(true);
							huntProb = 1;
							maxEnemies = 4;
							waveFinal = 0;
							enemyType = -2;
							SniperProtector.SetActive(true);
						}
						StartCoroutine(GetSuitableLocs(startTime));
						for (int i = 0; i < maxEnemies; i++)
						{
							startTime += incr;
							// Random.Range(1, 6) yields 1 to 5, and only 1 (ak47) and 2 (m60) arm
							// the enemy in CreateEnemy; the nonzero -1.5 replaces both panic speed
							// bounds.
							StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), startTime, Random.Range(1, 6), -1.5f, 900f, 22));
						}
						enemiesNumb += maxEnemies;
						phase = 0;
						if (wave == waveFinal)
						{
							wave = 0;
							stage++;
						}
						else
						{
							wave++;
						}
					}
					break;
				case 4:
					{
						startTime = 5f;
						if (wave == 0)
						{
							waveTxt.text = "Final wave";
							waveObj.SetActive(true);
							speedMin = 1f;
							speedMax = 1.3f;
							panicSpeedMin = 0f;
							panicSpeedMax = 0f;
							// Both sight bounds are squared values, so 9999 lets the boss see
							// about 100 units.
							sightRangeMin = 9999;
							sightRangeMax = 9999;
							// waveFinal 1 runs this stage twice. Each wave is one enemy with four
							// times the health, plus up to two rocket refills because phaseFinal
							// is 2.
							waveFinal = 1;
							huntProb = 1;
							enemyType = 7;
							phaseFinal = 2;
							maxEnemies = 1;
							healthMultiplier = 4f;
						}
						StartCoroutine(GetSuitableLocs(startTime));
						for (int i = 0; i < maxEnemies; i++)
						{
							startTime += incr;
							StartCoroutine(CreateEnemy(enemyType, startTime, 666, 0f, 3600f, 50));
						}
						enemiesNumb += maxEnemies;
						phase = 0;
						if (wave == waveFinal)
						{
							wave = 0;
							stage++;
						}
						else
						{
							wave++;
						}
					}
					break;
				case 5:
					// Reached once the boss waves are cleared; SetLevelCompleted saves progress.
					waveTxt.text = "Level Completed";
					waveObj.SetActive(true);
					SetLevelCompleted();
					break;
			}
		}
		else if (phase != phaseFinal && stage < finalStage)
		{
			// The spawn list is updated at once, before the refill spawns after 0.5 s.
			GetSuitableLocs();
			startTime = 0.5f;
			// The refill copies the current stage's loadout, chosen by the enemyType that stage
			// set; stage 0's type 5 takes the unarmed default.
			if (enemyType == 2)
			{
				StartCoroutine(CreateEnemy(enemyType, startTime, 2, 0f, 900f, 22));
			}
			else if(enemyType == -2)
			{
				StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, Random.Range(1, 6), -1.5f, 900f, 22));
			}
			else if (enemyType == 7)
			{
				StartCoroutine(CreateEnemy(enemyType, startTime, 666, 0f, 3600f, 50));
			}
			else {
				StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), 0f));
			}
			// Each refill raises both counts, so stage 0 with phaseFinal 7 can spawn up to seven
			// extra enemies before the count can reach zero.
			enemiesNumb++;
			phase++;
		}
	}
}
