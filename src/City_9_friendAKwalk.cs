/*
 * Runs an escort level in which waypoint events, not a wave count, move the stage on. Start calls
 * ManageEnemies at once. When enemiesNumb is zero or below, that call spawns a wave for the
 * current stage; otherwise it adds one reinforcement per call up to phaseFinal. waveFinal is 999
 * in both spawning stages, so a wave repeats as enemies are cleared, and WaypointReached raises
 * stage at waypoints 3 and 7. On its first wave, stage 1 swaps the spawn group, refreshes _locs
 * and adjusts the friend's AIProtector wait; stage 2 completes the level.
 */
using UnityEngine;

public class City_9_friendAKwalk : LEVELCNTRL {

    // Use this for initialization
    void Start()
    {
        ammoProb=10;
        stage=0;
        wave=0;
        phaseFinal=5;
        finalStage=99;
        maxEnemies=1;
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


        // ManageEnemies is called directly instead of through Invoke, so the first wave is
        // scheduled during Start, with its spawns still staggered by incr from 0.
        ManageEnemies();
        waveTxt.text="Level 11";
        waveObj.SetActive(true);
    }

    protected override void ManageEnemies () {
		if(enemiesNumb<=0)
		{
			switch(stage){
			case 0:
				startTime=6;
				if (wave==0)
				{

					maxEnemies=5;
					maxEnemyTypes=5;
					panicSpeedMin=2;
					panicSpeedMax=2.3f;
					// The wave==waveFinal test would advance only after 1000 waves, so in practice
					// WaypointReached ends this stage.
					waveFinal=999;
					enemyType=5;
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
				startTime=4;
				if (wave==0)
				{

					maxEnemies=5;
					maxEnemyTypes=6;
					panicSpeedMin=2.3f;
					panicSpeedMax=2.3f;
					waveFinal=999;
					enemyType=5;
					startTime=0;
					// FindGameObjectsWithTag returns only active objects, so the swap has to
					// happen first for the search to see the state after it.
					grouplocs[0].SetActive(false);
					grouplocs[1].SetActive(true);
					_locs=GameObject.FindGameObjectsWithTag("Respawn");
					// Invoke runs InterruptWait by name two seconds from now, and SetWaitTime(0,0)
					// on the next line takes effect right away.
					friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait",2f);
					friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(0,0);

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

				waveTxt.text="Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();

				break;
			}

		}
		else if (phase!=phaseFinal)
			if(stage<finalStage)
		{
			StartCoroutine(GetSuitableLocs(startTime));
			startTime=0.5f;
			// The reinforcement kind comes from enemyType: 3 repeats that type, -2 gives type 7
			// with fixed arguments, and anything else gives a random type below maxEnemyTypes.
			if(enemyType==3) StartCoroutine(CreateEnemy(
				enemyType,startTime,0,0,0,0));
			else if (enemyType==-2) StartCoroutine(CreateEnemy(
				7,startTime,666,0.1f,9999,40));
			else
				StartCoroutine(CreateEnemy(
					Random.Range(0,maxEnemyTypes),0,0,0,0,0));
			enemiesNumb++;
			phase++;
		}
	}
	/// <summary>
	/// A stage change here takes effect on the next ManageEnemies call that finds enemiesNumb at
	/// zero or below.
	/// </summary>
	public override void WaypointReached(){
		switch(currentWP){
		case 3:
			friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime(999,999);
			// Resetting wave to 0 makes stage 1's setup block run on its first call.
			wave=0;
			stage++;
			break;
		case 7:
			// No wave reset is made here because stage 2 does not read wave.
			stage++;
			break;
		}
	}
}
