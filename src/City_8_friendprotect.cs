/*
 * Drives a level as a sequence of enemy waves on top of LEVELCNTRL. Start sets the inherited
 * tuning values and schedules ManageEnemies by name for five seconds later. Whenever enemiesNumb
 * is zero or below, ManageEnemies runs the case for the current stage: it configures on the
 * stage's first wave, starts the location search, schedules the spawns, then advances wave or
 * stage. While enemies remain, each call adds a single reinforcement until phase reaches
 * phaseFinal, and the enemyType set by the current stage chooses its kind. Stages 0 to 3 are
 * waves, and stage 4 completes the level.
 */
using UnityEngine;

public class City_8_friendprotect : LEVELCNTRL {

    // Use this for initialization
    void Start()
    {
        ammoProb=8;
        stage=0;
        phaseFinal=5;
        finalStage=99;
        maxEnemies=1;
        wave=0;
        waveFinal=2;
		speedAdj =true;
        maxEscapes=0;
        healthMultiplier=1;

        minSpawnDistanceSqr=1600;
        maxSpawnDistanceSqr=4000;
        minGroupSpawnDistSqr=3600;
        maxGroupSpawnDistSqr=10000;

        speedMin=1;
        speedMax=1;

        panicSpeedMin=1;
        panicSpeedMax=1;

        minIdle=1f;
        maxIdle=0;

        sightRangeMin=1200;
        sightRangeMax=1200;

        escapeProb=999999;
        fightProb=1;
        huntProb=1;

        retaliationRad=900;


        Invoke("ManageEnemies",5f);
        waveTxt.text="Level 9";
        waveObj.SetActive(true);
    }
		/// <summary>
		/// A stage with waveFinal 0 runs once, because wave 0 already equals waveFinal, so wave
		/// resets and stage advances on the same call.
		/// </summary>
		protected override void ManageEnemies () {
		if(enemiesNumb<=0)
		{
			switch(stage){
			case 0:
				startTime=6;
				if (wave==0)
				{
					waveTxt.text="Wave 1";
					waveObj.SetActive(true);
					maxEnemies=4;
					maxEnemyTypes=5;
					panicSpeedMin=2.1f;
					panicSpeedMax=2.3f;
					waveFinal=0;
					enemyType=5;
					// This overrides the 6 above, so the first enemy spawns after one incr.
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
					enemyType=-1;
					phaseFinal=5;
					waveFinal=0;
					wave=0;
					// giveAmmo, the enemyDeaths reset and the activation of weapons[0] happen
					// together on the first wave of stage 1.
					giveAmmo=true;
					enemyDeaths=0;
					weapons[0].SetActive(true);

				}
				StartCoroutine(GetSuitableLocs(startTime));
				startTime+=incr;
				// The three type 5 enemies share one delay, and this stage's reinforcements use
				// 1600 where these calls pass 1300.
				StartCoroutine(CreateEnemy(5,
					startTime,1,0.1f,1300,45));
				StartCoroutine(CreateEnemy(5,
					startTime,1,0.1f,1300,45));
				StartCoroutine(CreateEnemy(5,
					startTime,1,0.1f,1300,45));

				enemiesNumb+=3;
				phase=0;
				if(wave==waveFinal)
				{
					wave=0;
					stage++;

				}
				else wave++;
				break;
			case 2:
				// Later waves of this stage keep this 2, while the first wave raises it to 5. With
				// waveFinal 1, the first call moves wave from 0 to 1; the next call finds wave
				// equal to waveFinal, resets it and moves to stage 3.
				startTime=2;
				if (wave==0)
				{
					waveTxt.text="Wave 3";
					waveObj.SetActive(true);
					waveFinal=1;
					maxEnemies=5;
					maxEnemyTypes=6;
					enemyType=2;
					panicSpeedMin=2.5f;
					panicSpeedMax=2.8f;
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
				startTime=5;
				if (wave==0)
				{
					waveTxt.text="Final wave";
					waveObj.SetActive(true);
					waveFinal=0;
					// A phaseFinal of 1 allows only one reinforcement in the final wave.
					phaseFinal=1;
					maxEnemies=2;
					enemyType=-2;
					speedMin=1;
					speedMax=1;
					healthMultiplier=1.25f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					startTime+=incr;
					StartCoroutine(CreateEnemy(7,
						startTime,666,0.1f,1600,45));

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
				// Stage does not change here, so any later call with no enemies left reaches this
				// case again.
				SetLevelCompleted();
				break;
			}

		}
		else if (phase!=phaseFinal) if(stage<finalStage)
		{
			// The location search starts with the previous call's startTime, before the next line
			// sets it to 0.5.
			StartCoroutine(GetSuitableLocs(startTime));
			startTime=0.5f;
			if(enemyType==-1) StartCoroutine(CreateEnemy(
				5,startTime,1,0.1f,1600,45));
			else if (enemyType==-2) StartCoroutine(CreateEnemy(
				7,startTime,666,0.1f,1600,45));
			else
				StartCoroutine(CreateEnemy(
					Random.Range(0,maxEnemyTypes),0,0,0,0,0));
			// phase rises by one per reinforcement, so phaseFinal caps how many extra enemies a
			// wave can get.
			enemiesNumb++;
			phase++;
		}
	}
}
