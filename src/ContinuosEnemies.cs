/*
 * Start sets the spawn tuning and calls ManageEnemies at once. Stages 0 and 1 spawn batches of
 * random types below the last one, three and two batches from waveFinal 2 and 1, and stage 1 also
 * activates SniperProtector. Stage 2 spawns four pairs of the last type with single spawns
 * disabled, then jumps stage to finalStage, which the check after the switch turns into
 * SetLevelCompleted in that same call.
 */
using UnityEngine;

public class ContinuosEnemies : LEVELCNTRL
{
    public GameObject SniperProtector;

    // Use this for initialization
    void Start ()
	{
        stage = 0;
        phaseFinal = 5;
        finalStage = 99;
        maxEnemies = 5;
        wave = 0;
        waveFinal = 2;
        friend = null;
        speedAdj = false;
        maxEscapes = 0;
        healthMultiplier = 1;
        minSpawnDistanceSqr=1600;
        maxSpawnDistanceSqr = 5000;
        minGroupSpawnDistSqr = 3600;
        maxGroupSpawnDistSqr = 10000;
        speedMin = 1f;
        speedMax = 1f;
        panicSpeedMin = 1f;
        panicSpeedMax = 1f;
        minIdle = 1f;
        maxIdle = 0f;
        sightRangeMin=1200;
		sightRangeMax=1600;
        escapeProb = 999999;
        fightProb = 2;
        huntProb = 1;
        retaliationRad = 400;

        ManageEnemies();
    }

    protected override void ManageEnemies ()
	{
        if (enemiesNumb <= 0)
		{
            switch (stage)
			{
                case 0:
                    if (wave == 0)
					{
                        maxEnemies = 4;
                        panicSpeedMin = 2.5f;
                        panicSpeedMax = 3;

					}
					GetSuitableLocs();
                    startTime = 6;
                    for (int j = 0; j < maxEnemies; j++)
					{
                        // Random.Range(0, maxEnemyTypes - 1) excludes its upper bound, so types
                        // run from 0 to maxEnemyTypes - 2, leaving the last type for stage 2.
                        StartCoroutine(CreateEnemy((Random.Range(0, (maxEnemyTypes-1))), startTime));
                        startTime += incr;
                    }
                    enemiesNumb += maxEnemies;
                    phase = 0;
                    if (wave == waveFinal)
					{
                        wave = 0;
                        stage += 1;
                    }
                    else
                        wave += 1;
                break;

                case 1:
                startTime = 6f;
                   if (wave == 0)
					{
						panicSpeedMin = 2.6f;
						panicSpeedMax = 3.2f;
                        SniperProtector.SetActive(true);
                        waveFinal = 1;
                        maxEnemies = 4;
						// Overrides the 6 set above, so wave 0 of stage 1 starts its stagger at
						// 10.
						startTime=10;
					}
					GetSuitableLocs();
                    for (int j = 0; j < maxEnemies; j++)
					{
                        StartCoroutine(CreateEnemy((Random.Range(0, (maxEnemyTypes - 1))), startTime));
                        startTime += incr;
                    }
                    enemiesNumb += maxEnemies;
                    phase = 0;
                   if (wave == waveFinal)
					{
                        wave = 0;
                        stage += 1;
                    }
                    else
                        wave += 1;
                break;

                case 2:
                   if (wave == 0)
					{
						panicSpeedMin = 2.6f;
						panicSpeedMax = 3.2f;
						waveFinal = 3;
						// Setting phase to phaseFinal keeps the single-enemy branch from adding
						// enemies during stage 2; this case never resets phase.
						phase = phaseFinal;
						maxEnemies = 2;
					}
				GetSuitableLocs();
                startTime = 6;
                for (int j=0;j<maxEnemies;j++){	
					StartCoroutine(CreateEnemy((maxEnemyTypes-1),startTime,0));
					startTime+=incr;
				}
				enemiesNumb+=maxEnemies;
				if(wave==waveFinal){
					// After wave 3, stage becomes finalStage rather than 3, so stage < finalStage
					// then also fails in the single-enemy check.
					stage=finalStage;
					wave=0;
				}
				else
					wave+=1;
                break;

                case 3:
                   if (wave == 0)
					{
						panicSpeedMin = 2.3f;
						panicSpeedMax = 3.3f;
						maxEnemyTypes++;
					}
				GetSuitableLocs();
                startTime = 6;
                   for (int j = 0; j < maxEnemies; j++)
				{
                    StartCoroutine(CreateEnemy((Random.Range(0, (maxEnemyTypes - 1))), startTime));
                    startTime += incr;
                }
                enemiesNumb += maxEnemies;
                phase = 0;
                   if (wave == waveFinal)
				{
                    wave = 0;
                    stage += 1;
                }
                else
                    wave += 1;
                break;
				
            }

            if (stage == finalStage)
			{
                SetLevelCompleted();
            }
        }
		else if (phase != phaseFinal && stage < finalStage)
		{
            GetSuitableLocs();
            startTime = 0.5f;
            // Single spawns use the same type range as the batches of stages 0 and 1.
            StartCoroutine(CreateEnemy((Random.Range(0, (maxEnemyTypes - 1))), startTime));
            enemiesNumb++;	
            phase  += 1;
        }
    }
}
