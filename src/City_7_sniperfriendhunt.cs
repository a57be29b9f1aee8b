/*
 * Runs a level as a staged wave script on top of LEVELCNTRL. Start fills the inherited tuning
 * fields, sets the player's sniper ammo and schedules the first ManageEnemies call for five
 * seconds later. Each ManageEnemies call either opens the next wave, when enemiesNumb is zero or
 * below, or adds one reinforcement while phase is below phaseFinal. The two paths share stage,
 * wave, waveFinal, phase and enemyType, so a stage's setup decides what its reinforcements look
 * like. Start sets stage to 3, so the first call goes straight to the final wave, and stage 4
 * completes the level.
 */
using UnityEngine;

public class City_7_sniperfriendhunt : LEVELCNTRL {

    // Use this for initialization
    void Start()
    {
        ammoProb=9;
        // With stage at 3, the first ManageEnemies call lands in case 3, and the shown flow passes
        // over cases 0 to 2.
        stage=3;
        phaseFinal=5;
        // At 99, finalStage is above every stage used here, so the stage<finalStage test does not
        // hold back reinforcements.
        finalStage=99;
        maxEnemies=1;
        wave=0;
        waveFinal=2;
        getPlayerMult=0.5f;
        getFriendMult=3;
		speedAdj =true;
        maxEscapes=0;
        healthMultiplier=1;

        minSpawnDistanceSqr=1600;
        maxSpawnDistanceSqr=5000;
        minGroupSpawnDistSqr=3600;
        maxGroupSpawnDistSqr=10000;

        speedMin=1.5f;
        speedMax=1.5f;

        panicSpeedMin=1;
        panicSpeedMax=1;

        minIdle=1f;
        maxIdle=0;

        sightRangeMin=1200;
        sightRangeMax=1200;

        escapeProb=999999;
        fightProb=1;
        huntProb=9999;

        retaliationRad=900;


        // Invoke finds the method by its name string, so renaming ManageEnemies would leave this
        // call doing nothing.
        Invoke("ManageEnemies",5f);
        waveTxt.text="Level 8";
        waveObj.SetActive(true);
        // GetComponent returns null if the player has no PlayerShoot, and this line would then
        // throw.
        player.GetComponent<PlayerShoot>().sniperTotAmmo=24;

    }
		/// <summary>
		/// enemiesNumb is raised by the number of CreateEnemy coroutines started, at the moment
		/// they are started rather than when they spawn.
		/// </summary>
		protected override void ManageEnemies () {
		if(enemiesNumb<=0)
		{
			switch(stage){
			case 0:
				startTime=6;
				// The setup runs only on a stage's first wave, and later waves of the same stage
				// reuse these values.
				if (wave==0)
				{
					waveTxt.text="Wave 1";
					waveObj.SetActive(true);
					maxEnemies=5;
					maxEnemyTypes=5;
					panicSpeedMin=2;
					panicSpeedMax=2.3f;
					waveFinal=0;
					enemyType=5;
					// This replaces the 6 set above, so the first enemy waits one incr instead of
					// 6 + incr.
					startTime=0;


				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					// The delays stack: from startTime 0, five enemies come at incr, 2×incr, up to
					// 5×incr.
					startTime+=incr;
					// Random.Range with int arguments excludes the upper bound, so types 0 to
					// maxEnemyTypes-1 are picked, which is 0 to 4 here.
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes),
						startTime,0,0,0,0));

				}

				enemiesNumb+=maxEnemies;
				// Resetting phase lets this wave receive up to phaseFinal reinforcements from the
				// else branch below.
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
					// With enemyType at -1, this stage's reinforcements are type 5 with fixed
					// arguments rather than a random type.
					enemyType=-1;
					waveFinal=0;
					phaseFinal=10;
					wave=0;


				}
				StartCoroutine(GetSuitableLocs(startTime));
				// startTime advances only once, so all three enemies share the same delay.
				startTime+=incr;
				StartCoroutine(CreateEnemy(5,
					startTime,2,0.1f,99999,60));
				StartCoroutine(CreateEnemy(5,
					startTime,2,0.1f,99999,60));
				StartCoroutine(CreateEnemy(5,
					startTime,2,0.1f,99999,60));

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
				startTime=5;
				if (wave==0)
				{
					waveTxt.text="Wave 3";
					waveObj.SetActive(true);
					waveFinal=1;
					maxEnemies=6;
					maxEnemyTypes=7;
					enemyType=2;
					panicSpeedMin=2.5f;
					panicSpeedMax=2.5f;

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
					phaseFinal=3;
					huntProb=1;
					maxEnemies=2;
					// A value of -2 selects the type 7 reinforcement spawn below, and the
					// phaseFinal of 3 set above limits it to three per wave.
					enemyType=-2;
					speedMin=1;
					speedMax=1;
					healthMultiplier=1.25f;




				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					startTime+=incr;
					StartCoroutine(CreateEnemy(7,
						startTime,666,0.1f,99999,30));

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
				// This case has no stage++, so any later call that finds no enemies left comes
				// back here.
				SetLevelCompleted();

				break;
			}

		}
		else if (phase!=phaseFinal)
			if(stage<finalStage)
		{
			// The location search starts with the startTime left over from the previous call,
			// before the next line resets it to 0.5.
			StartCoroutine(GetSuitableLocs(startTime));
			startTime=0.5f;
			// The random-type branch passes 0 as the delay instead of startTime.
			if(enemyType==-1) StartCoroutine(CreateEnemy(
				5,startTime,2,0.1f,9999,50));
			else if (enemyType==-2) StartCoroutine(CreateEnemy(
				7,startTime,666,0.1f,9999,30));
			else
				StartCoroutine(CreateEnemy(
					Random.Range(0,maxEnemyTypes),0,0,0,0,0));
			enemiesNumb++;
			// The branch stops once phase equals phaseFinal. For example, phaseFinal 3 allows
			// phase 0, 1 and 2, which is three extra enemies.
			phase++;
		}
	}
}
