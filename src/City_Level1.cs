/*
 * Sets up the first city level's spawn and AI tuning in Start, then paces spawning through
 * ManageEnemies, a stage and wave state machine whose shared counters come from LEVELCNTRL. When
 * enemiesNumb is zero or below, the current stage spawns a batch of maxEnemies through staggered
 * CreateEnemy coroutines and advances wave or stage. While enemies remain, each call adds one
 * enemy until phase reaches phaseFinal. StartLevel arms the protector and schedules the first
 * ManageEnemies call, and WaypointReached at waypoint 99 also advances the stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class City_Level1 : LEVELCNTRL
{
    /// <summary>
    /// Analytics payload; only the current_level key is filled before the CityFirstLevelStarted
    /// event is sent.
    /// </summary>
    private Dictionary<string, object> dict = new Dictionary<string, object>();

    // Use this for initialization
    void Start ()
	{
        ammoProb = 9;
        stage = 0;
        phaseFinal = 5;
        finalStage = 99;
        maxEnemies = 1;
        wave = 0;
        waveFinal = 2;
        getPlayerMult = 0.5f;
        getFriendMult = 3f;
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
        sightRangeMin = 1200;
        sightRangeMax = 1600;
        escapeProb = 999999;
        fightProb = 1;
        huntProb = 1;
        retaliationRad = 400;
        GetComponent<GameManager>().LevelCompleted(0, true);
        player.GetComponent<PlayerShoot>().grenadeAmmo = 3;
        // The weapon is shown from a coroutine, so giveAmmo, enemyDeaths and weapons[0] are set
        // after the current frame ends rather than inside Start.
        StartCoroutine(ShowWep());

        // Send analytics event
        dict["current_level"] = 1;
        Analytics.CustomEvent("CityFirstLevelStarted", dict);
    }

    IEnumerator ShowWep ()
	{
        yield return new WaitForEndOfFrame();
        giveAmmo = true;
        enemyDeaths = 0;
        weapons[0].SetActive(true);
    }

    void StartLevel ()
	{
        // The protector AI sits on the first child of friends[0]; stages 1 and 2 later raise
        // rangeSq and damage on this same component.
        friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().enabled = true;
        Invoke("ManageEnemies", 4f);
    }

	void ShowTask ()
	{
		waveTxt.text = "Kill all zombies";
		waveObj.SetActive(true);
	}

    protected override void ManageEnemies ()
	{
        // Every spawn here raises enemiesNumb; at zero or less the next stage batch is spawned,
        // otherwise the single-enemy branch below runs.
        if (enemiesNumb <= 0)
		{
            switch (stage)
			{
                case 0:
                    startTime = 6f;
                    // Wave 0 of stage 0 overrides startTime to 0, so with maxEnemies 2 the enemies
                    // spawn after incr and 2*incr, because startTime grows before each CreateEnemy
                    // call.
                    if (wave == 0)
					{
						maxEnemies = 2;
						maxEnemyTypes = 5;
                        panicSpeedMin = 1.2f;
                        panicSpeedMax = 1.5f;
						waveFinal = 0;
						enemyType = 5;
						startTime = 0f;
                        phaseFinal = 2;
					}
				StartCoroutine(GetSuitableLocs(startTime));
                for (int j = 0; j < maxEnemies; j++)
				{
                    startTime += incr;
                    StartCoroutine(CreateEnemy((Random.Range(0, maxEnemyTypes)), startTime));
                }
                enemiesNumb += maxEnemies;
                phase = 0;
                // Every stage here sets waveFinal to 0, so wave 0 already equals waveFinal and
                // each stage spawns one batch before stage advances.
                if (wave == waveFinal)
				{
                    wave = 0;
                    stage   += 1;
                }
                else
                    wave   += 1;
                break;

                case 1:
					startTime = 4f;
                    if (wave == 0)
					{
						waveTxt.text="Wave 2";
						waveObj.SetActive(true);
                        panicSpeedMin = 1.5f;
                        panicSpeedMax = 1.6f;
                        waveFinal = 0;
                        phaseFinal = 6;
                        friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().rangeSq = 400;
                        friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().damage = 0.6f;
                        maxEnemies = 3;
                    }
				StartCoroutine(GetSuitableLocs(startTime));
                for (int j = 0; j < maxEnemies; j++)
				{
                    startTime += incr;
                    StartCoroutine(CreateEnemy((Random.Range(0, maxEnemyTypes)), startTime));
                }
                enemiesNumb+=maxEnemies;
                phase = 0;
                if (wave == waveFinal)
				{
                    wave = 0;
                    stage++;
                }
				else
                    wave++;
                break;
				
                case 2:
				startTime = 4f;
                    if (wave == 0)
					{
						waveTxt.text="Final wave";
						waveObj.SetActive(true);
                        panicSpeedMin = 1.5f;
                        panicSpeedMax = 1.7f;
                        phaseFinal = 5;
					
                        waveFinal = 0;
                        maxEnemies = 4;
                        maxEnemyTypes = 6;
                        friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().rangeSq = 500;
                        friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().damage = 0.75f;
                    }
				
					StartCoroutine(GetSuitableLocs(startTime));
                for (int j = 0; j < maxEnemies; j++)
				{
                    startTime += incr;
                    StartCoroutine(CreateEnemy((Random.Range(0, maxEnemyTypes)), startTime));
                }
                enemiesNumb += maxEnemies;
                phase = 0;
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

			// With enemies still alive, each call adds one enemy and bumps phase, so stage 1 with
			// phaseFinal 6 can add six more. finalStage is 99, so the stage check never blocks
			// here.
			GetSuitableLocs();
            startTime = 0.5f;
            // enemyType -1 gives the new enemy a 0.5 second delay; any other value uses the
            // CreateEnemy overload without one.
            if (enemyType == -1)
                StartCoroutine(CreateEnemy((Random.Range(0, maxEnemyTypes)), startTime));
            else
                StartCoroutine(CreateEnemy((Random.Range(0, maxEnemyTypes))));
            enemiesNumb++;
            phase++;
        }
    }
	
	/// <summary>
	/// Waypoint 99 holds the protector with SetWaitTime(999, 999) and moves to the next stage from
	/// wave 0; waypoint 2 is matched but changes nothing.
	/// </summary>
	public override void WaypointReached()
	{
		switch (currentWP)
		{
		case 2:
            break;
		case 99:
			friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
			wave = 0;
			stage++;
			break;
		}
	}
}
