/*
 * Runs the rooftop level with the same LEVELCNTRL stage and wave pattern: Start tunes spawning,
 * grants grenades and sniper ammo, shows the level title and schedules ManageEnemies after five
 * seconds. Each cleared batch starts the next stage, with stage 1 spawning a fixed pair of type 5
 * enemies and stage 3 completing the level. WaypointReached retunes enemy counts and spawn areas
 * as waypoints 3, 7 and 9 are reached.
 */
using UnityEngine;

public class City_Level2Rooftop : LEVELCNTRL
{
    // Use this for initialization
    void Start ()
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
        healthMultiplier = 1;
        minSpawnDistanceSqr = 900;
        maxSpawnDistanceSqr = 5000;
        minGroupSpawnDistSqr = 3600;
        maxGroupSpawnDistSqr = 10000;
        speedMin = 1f;
        speedMax = 1f;
        panicSpeedMin = 1f;
        panicSpeedMax = 1f;
        minIdle = 1f;
        maxIdle = 0f;
        sightRangeMin = 900;
        sightRangeMax = 900;
        escapeProb = 999999;
        fightProb = 1;
        huntProb = 999;
        retaliationRad = 400;
        Invoke("ManageEnemies", 5f);
		waveTxt.text="Level 2";
		waveObj.SetActive(true);
        player.GetComponent<PlayerShoot>().grenadeAmmo = 5;
        player.GetComponent<PlayerShoot>().sniperTotAmmo = 500;
    }

    protected override void ManageEnemies ()
	{
        if (enemiesNumb <= 0)
		{
            switch (stage)
			{
                case 0:
                    startTime = 6f;
                    if (wave == 0)
					{
						waveTxt.text="Wave 1";
		waveObj.SetActive(true);
						maxEnemies = 3;
						maxEnemyTypes = 5;
						speedMin = 1.4f;
						speedMax = 1.6f;
						phaseFinal = 7;
						panicSpeedMin=0.7f;
						panicSpeedMax=1.3f;
						waveFinal = 0;
						enemyType = 1;
						startTime = 0f;
					}
                GetSuitableLocs();
                for (int j = 0; j < maxEnemies; j++)
				{
                    // CreateEnemy is started before startTime grows, so in wave 0 of stage 0 the
                    // three enemies appear at 0, incr and 2*incr.
                    StartCoroutine(CreateEnemy((Random.Range(0, maxEnemyTypes)), startTime));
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
                startTime = 1f;
				
                    if (wave == 0)
					{
						waveTxt.text="Wave 2";
						waveObj.SetActive(true);
                        startTime = 7f;
                        speedMin = 2.5f;
                        speedMax = 2.7f;
						waveFinal = 0;
						phaseFinal = 4;
						enemyType = 5;
					}
				GetSuitableLocs();

                // Stage 1 ignores maxEnemies and always spawns exactly two enemies of enemyType,
                // which is why enemiesNumb rises by a fixed 2.
                StartCoroutine(CreateEnemy(enemyType, startTime, 1, -2, 600, 20));
                StartCoroutine(CreateEnemy(enemyType, startTime, 1, -2, 600, 20));
                enemiesNumb += 2;
                phase = 0;
                if (wave == waveFinal)
				{
                    stage++;
                    wave = 0;
                }
                else
                    wave++;
                break;

                case 2:
                startTime = 6f;
				
                    if (wave == 0)
					{
						waveTxt.text="Final wave";
						waveObj.SetActive(true);
						speedMin = 1.3f;
						speedMax = 1.7f;
						
						maxEnemies = 4;
						maxEnemyTypes = 5;
						waveFinal = 0;
						// enemyType -1 makes the single-enemy branch pick random types with a
						// random third argument; int Random.Range(-2, 2) yields -2 to 1.
						enemyType = -1;
						phaseFinal = 3;
					}
					
					
					phase = 0;
					GetSuitableLocs();
                for (int j = 0; j < maxEnemies; j++)
				{
					StartCoroutine(CreateEnemy((Random.Range(0, maxEnemyTypes)), startTime, Random.Range(-2, 2), -1, 600, 25));
                    startTime += incr;
                }
                enemiesNumb += maxEnemies;
                if (wave == waveFinal)
				{
                    wave = 0;
                    stage++;
                }
				else
                    wave++;
                break;

                case 3:
                waveTxt.text = "Level Completed";
                waveObj.SetActive(true);
                SetLevelCompleted();
                break;
            }
        }
		else if (phase != phaseFinal && stage < finalStage)
		{
			
			// Single spawns follow enemyType: stage 0 leaves it at 1 and so uses the plain
			// overload, while stage 1 sets 5 and repeats the pair's arguments.
			startTime=0.5f;
			if(enemyType==-1)
			
				StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), startTime, Random.Range(-2, 2), -1, 1000, 35));
			
			else if(enemyType==-2){
				StartCoroutine(CreateEnemy(Random.Range(0, maxEnemyTypes), startTime, 1, -1, 1000, 35));
			
			}
			else if (enemyType==5)
				StartCoroutine(CreateEnemy(enemyType, startTime,1, -2, 600, 20));
			else				
				StartCoroutine(CreateEnemy((Random.Range(0, maxEnemyTypes))));
			
			enemiesNumb++;
			phase++;
		}
    }
	
	
	public override void WaypointReached()
	{
		switch (currentWP)
		{
		case 3:
			friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
			// These values can be overwritten when stage 2 starts, since its wave 0 resets
			// maxEnemies to 4 and maxEnemyTypes to 5.
			maxEnemies = 4;
			maxEnemyTypes = 7;
			break;
		case 7:
			maxSpawnDistanceSqr = 3600;
			grouplocs [0].SetActive (false);
			grouplocs [1].SetActive (true);
			// FindGameObjectsWithTag only returns active objects, so refreshing _locs after the
			// swap drops anything just deactivated with grouplocs[0] and includes what
			// grouplocs[1] activated.
			_locs = GameObject.FindGameObjectsWithTag("Respawn");
			break;
		case 9:
			maxSpawnDistanceSqr = 4900;
			maxEnemies = 5;
			break;
		}
	}
}
