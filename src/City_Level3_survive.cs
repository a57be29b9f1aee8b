/*
 * Runs a four-stage survival level on LEVELCNTRL, and Start sets tuning values and schedules
 * ManageEnemies after five seconds. Each call with enemiesNumb at zero or below runs the current
 * stage's wave: it configures on the stage's first wave and advances the stage when wave equals
 * waveFinal. Other calls add one reinforcement until phase reaches phaseFinal. Stages grow in
 * enemy variety, speed and sight range, and the final stage runs two waves with enemyType -1.
 * WaypointReached can also advance the stage at waypoint 4, and stage 4 completes the level.
 */
using UnityEngine;

public class City_Level3_survive : LEVELCNTRL {

    // Use this for initialization
    void Start()
    {
        ammoProb=9;
        stage=0;
        phaseFinal=5;
        finalStage=99;
        maxEnemies=1;
        wave=0;
        waveFinal=2;
        getPlayerMult=0.5f;
        getFriendMult=3;
		speedAdj =true;
        maxEscapes=0;
        healthMultiplier=1;

        minSpawnDistanceSqr=900;
        maxSpawnDistanceSqr=5000;
        minGroupSpawnDistSqr=3600;
        maxGroupSpawnDistSqr=10000;

        speedMin=1;
        speedMax=1;

        panicSpeedMin=1;
        panicSpeedMax=1;

        minIdle=1f;
        maxIdle=0;

        sightRangeMin=700;
        sightRangeMax=1000;

        escapeProb=999999;
        fightProb=1;
        huntProb=999;

        retaliationRad=400;


        Invoke("ManageEnemies",5f);
        waveTxt.text="Level 4";
        waveObj.SetActive(true);
    }

		protected override void ManageEnemies () {
		if(enemiesNumb<=0)
		{
			switch(stage){
			case 0:
				startTime=5;
				if (wave==0)
				{
					waveTxt.text="Wave 1";
					waveObj.SetActive(true);
					maxEnemies=4;
					maxEnemyTypes=5;
					panicSpeedMin=1.5f;
					panicSpeedMax=2;
					phaseFinal=10;
					waveFinal=0;
					enemyType=5;
					// This replaces the 5 set above, so the first enemy spawns after one incr.
					startTime=0;


				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					startTime+=incr;
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes),
						startTime,0,0,0,0));
				}
				enemiesNumb+=maxEnemies;
				phase=0;
				if(wave==waveFinal)
				{
					wave=0;
					stage++;

				}
				else wave++;
				break;
			case 1:
				startTime=5;
				if (wave==0)
				{
					waveTxt.text="Wave 2";
					waveObj.SetActive(true);
					maxEnemies=4;
					maxEnemyTypes=6;
					panicSpeedMin=2;
					panicSpeedMax=2.5f;
					phaseFinal=10;
					waveFinal=0;
					enemyType=5;
					// The first wave starts its stagger from 3 instead of the 5 assigned above, so
					// four enemies arrive at 3 + incr through 3 + 4×incr.
					startTime=3;
					// From this stage on, huntProb stays at 1, since no later stage resets it.
					huntProb=1;



				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					startTime+=incr;
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes),
						startTime,0,0,0,0));

				}

				enemiesNumb+=maxEnemies;
				phase=0;
				if(wave==waveFinal)
				{
					wave=0;
					stage++;

				}
				else wave++;
				break;
			case 2:
				startTime=3;
				if (wave==0)
				{
					waveTxt.text="Wave 3";
					waveObj.SetActive(true);
					maxEnemies=4;
					maxEnemyTypes=7;
					// Speed and sight range are raised together for this stage and carried into
					// the final stage, which does not set them.
					speedMin=1.5f;
					speedMax=1.5f;
					sightRangeMin=1100;
					sightRangeMax=1600;
					panicSpeedMin=2.3f;
					panicSpeedMax=2.5f;
					phaseFinal=10;
					waveFinal=0;
					enemyType=5;
					startTime=3;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					startTime+=incr;
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes),
						startTime,0,0,0,0));

				}

				enemiesNumb+=maxEnemies;
				phase=0;
				if(wave==waveFinal)
				{
					wave=0;
					stage++;

				}
				else wave++;
				break;
			case 3:
				// The second wave of the final stage keeps this 2, while the first wave's setup
				// raises it to 3.
				startTime=2;
				if (wave==0)
				{
					waveTxt.text="Final wave";
					waveObj.SetActive(true);
					maxEnemies=5;
					maxEnemyTypes=7;
					panicSpeedMin=2.2f;
					panicSpeedMax=2.5f;
					phaseFinal=10;
					// With waveFinal 1, the first call sets up, spawns and moves wave to 1. The
					// next call with no enemies finds wave equal to waveFinal, skips the setup,
					// spawns from startTime 2 and moves stage to 4.
					waveFinal=1;
					enemyType=-1;
					startTime=3;

				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					startTime+=incr;
					// Random.Range(-2,2) with int arguments gives -2, -1, 0 or 1, and the
					// reinforcement call below uses the same -0.1 and 1200.
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes),
						startTime,Random.Range(-2,2),-0.1f,1200,0));

				}

				enemiesNumb+=maxEnemies;
				phase=0;
				if(wave==waveFinal)
				{
					wave=0;
					stage++;

				}
				else wave++;
				break;

			case 4:

				waveTxt.text="Level Completed";
				waveObj.SetActive(true);
				// There is no stage++ here, so later calls with no enemies left reach this case
				// again.
				SetLevelCompleted();

				break;
			}

		}
		else if (phase!=phaseFinal)
			if(stage<finalStage)
		{
			// startTime is set to 0.5 below and passed only in the enemyType -1 branch, while the
			// other branch passes delay 0.
			GetSuitableLocs();
			startTime=0.5f;
			if(enemyType==-1) StartCoroutine(CreateEnemy(
				Random.Range(0,maxEnemyTypes),startTime,Random.Range(-2,2),-0.1f,1200,0));
			else
				StartCoroutine(CreateEnemy(
					Random.Range(0,maxEnemyTypes),0,0,0,0,0));
			enemiesNumb++;
			phase++;
		}
	}
	/// <summary>
	/// A stage change here is acted on by the next ManageEnemies call that finds enemiesNumb at
	/// zero or below, even if that call comes mid-stage.
	/// </summary>
	public override void WaypointReached(){
		switch(currentWP){
		case 4:
			friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(999,999);
			// wave is reset so the next stage's wave-0 setup block runs.
			wave=0;
			stage++;
			break;
		// Waypoint 5 is matched but changes nothing.
		case 5:
			break;
		}
	}
}
