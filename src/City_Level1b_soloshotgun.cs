/*
 * Defines a three-wave level on LEVELCNTRL. Start sets the inherited tuning and schedules
 * ManageEnemies for five seconds later. Each call either opens the current stage's wave once
 * enemiesNumb is zero or below, or adds one reinforcement until phase reaches phaseFinal. Every
 * stage runs a single wave because waveFinal is 0, and stage 3 reports the level complete. Stage 0
 * also activates grouplocs[0], and from stage 1 on huntProb drops from 999 to 1 and the sight
 * range widens.
 */
using UnityEngine;

public class City_Level1b_soloshotgun : LEVELCNTRL {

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

        // The squared minimum of 900 is 30 squared, closer than the 1600 minimum used by the
        // neighbouring levels.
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
        waveTxt.text="Level 3";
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
					maxEnemyTypes=6;
					panicSpeedMin=2;
					panicSpeedMax=2.5f;
					// The group of locations is switched on during the first wave's setup, before
					// the location search below starts.
					grouplocs[0].SetActive(true);
					phaseFinal=10;
					waveFinal=0;
					enemyType=5;
					startTime=5;


				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					// Each enemy's delay is one incr more than the last, so four enemies come at 5
					// + incr through 5 + 4×incr.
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
					maxEnemyTypes=7;
					speedMin=1;
					speedMax=1;
					sightRangeMin=1100;
					sightRangeMax=1600;
					panicSpeedMin=2.5f;
					panicSpeedMax=3f;
					phaseFinal=10;
					// From this stage on, huntProb stays at 1, because no later stage sets it
					// back.
					huntProb=1;
					waveFinal=0;
					enemyType=5;
					startTime=5;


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
				startTime=5;
				if (wave==0)
				{
					waveTxt.text="Wave 3";
					waveObj.SetActive(true);
					maxEnemies=4;
					maxEnemyTypes=7;
					panicSpeedMin=2.2f;
					panicSpeedMax=2.5f;
					// This stage does not set enemyType, so it keeps the 5 from stage 1, and its
					// up to 17 reinforcements take the random-type branch.
					phaseFinal=17;
					waveFinal=0;
					startTime=5;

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

				waveTxt.text="Level Completed";
				waveObj.SetActive(true);
				// With no stage++ here, any later call with no enemies left shows the completion
				// again.
				SetLevelCompleted();

				break;
			}

		}
		else if (phase!=phaseFinal)
			if(stage<finalStage)
		{
			GetSuitableLocs();
			startTime=0.5f;
			// Only enemyType -1 uses the argument-carrying spawn, and all other values spawn a
			// random type with zeros.
			if(enemyType==-1) StartCoroutine(CreateEnemy(
				Random.Range(0,maxEnemyTypes),startTime,Random.Range(-2,2),-0.5f,900,0));
			else
				StartCoroutine(CreateEnemy(
					Random.Range(0,maxEnemyTypes),0,0,0,0,0));
			enemiesNumb++;
			phase++;
		}
	}
}
