/*
 * Runs a three-wave level on LEVELCNTRL with a two-path ManageEnemies: it starts a new wave when
 * enemiesNumb is zero or below, and otherwise adds one reinforcement per call until phase reaches
 * phaseFinal. Each stage opens with a setup block that raises enemy variety, panic speed and
 * phaseFinal. The second stage also widens the sight range from the 700–1000 set in Start to
 * 1100–1600. The final stage sets enemyType to -1, which gives its spawns and reinforcements a
 * random integer argument and 2000; stage 3 completes the level.
 */
using UnityEngine;

public class City_8b_snipersolo : LEVELCNTRL {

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

        // These values are squared: 2500 and 6400 are 50 and 80 squared.
        minSpawnDistanceSqr=2500;
        maxSpawnDistanceSqr=6400;
        minGroupSpawnDistSqr=3600;
        maxGroupSpawnDistSqr=10000;

        speedMin=1f;
        speedMax=1f;

        panicSpeedMin=1;
        panicSpeedMax=1;

        minIdle=1f;
        maxIdle=0;

        sightRangeMin=700;
        sightRangeMax=1000;

        escapeProb=999999;
        fightProb=1;
        huntProb=1;

        retaliationRad=400;


        Invoke("ManageEnemies",5f);
        waveTxt.text="Level 10";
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
					// phaseFinal grows from stage to stage (10, 15, then 17), so later waves can
					// take more reinforcements.
					phaseFinal=10;
					waveFinal=0;
					enemyType=5;
					startTime=5;


				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					// Each enemy waits one incr longer than the one before it, counting from 5.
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
					panicSpeedMax=2.7f;
					// With 4 wave enemies and up to 15 reinforcements, this wave can produce as
					// many as 19 enemies.
					phaseFinal=15;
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
					waveTxt.text="Final wave";
					waveObj.SetActive(true);
					maxEnemies=5;
					maxEnemyTypes=8;
					panicSpeedMin=2.7f;
					panicSpeedMax=3;
					phaseFinal=17;
					waveFinal=0;
					enemyType=-1;
					startTime=5;

				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i=0;i<maxEnemies;i++){

					startTime+=incr;
					// Random.Range(-2,3) gives an integer from -2 to 2. The reinforcement call
					// below uses Random.Range(-2,2), which gives -2 to 1, and passes -0.5 in place
					// of 0.5.
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes),
						startTime,Random.Range(-2,3),0.5f,2000,0));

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
				// There is no stage++, so later calls with no enemies left repeat this case.
				SetLevelCompleted();

				break;
			}

		}
		else if (phase!=phaseFinal)
			if(stage<finalStage)
		{
			GetSuitableLocs();
			startTime=0.5f;
			// enemyType chooses the form: -1, set only by the final stage, uses the
			// argument-carrying call, and any other value uses a random type with all zeros.
			if(enemyType==-1) StartCoroutine(CreateEnemy(
				Random.Range(0,maxEnemyTypes),startTime,Random.Range(-2,2),-0.5f,2000,0));
			else
				StartCoroutine(CreateEnemy(
					Random.Range(0,maxEnemyTypes),0,0,0,0,0));
			enemiesNumb++;
			phase++;
		}
	}
}
