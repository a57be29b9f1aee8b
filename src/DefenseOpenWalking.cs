/*
 * Drives a five-stage escort level in which the enemy stages and the waypoints reached interlock.
 * Start sets the tuning fields and runs ManageEnemies at once. ManageEnemies spawns a batch
 * whenever enemiesNumb is zero or less; otherwise it adds single reinforcements until phase
 * reaches phaseFinal. Each stage's wave-0 block swaps spawn groups and retunes fields. Stages 0
 * and 3 set waveFinal to 99, so they keep spawning batches unless WaypointReached raises stage
 * through its cases 3 and 7, and that method also pauses or releases the friend's AIProtector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DefenseOpenWalking : LEVELCNTRL
{
	void Start()
	{

		ammoProb = 9;
		stage = 0;
		phaseFinal = 7;
		finalStage = 99;
		maxEnemies = 5;
		wave = 0;
		waveFinal = 2;
		
		speedAdj = true;
		maxEscapes = 0;
		healthMultiplier = 1;
		minSpawnDistanceSqr = 600;
		maxSpawnDistanceSqr = 3600;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		speedMin = 1;
		speedMax = 1;
		panicSpeedMin = 1;
		panicSpeedMax = 1;
		minIdle = 1;
		maxIdle = 0;
		sightRangeMin = 40 * 30;
		sightRangeMax = 1600;
		escapeProb = 999999;
		fightProb = 2;
		huntProb = 1;
		retaliationRad = 400;
		
		ManageEnemies();
		waveTxt.text = "Level 7";
		waveObj.SetActive(true);
	}
	
	protected override void ManageEnemies()
	{
		if (enemiesNumb <= 0)
		{
			switch (stage)
			{
			case 0:
				if(wave == 0)
				{
					maxEnemies = 3;
					maxEnemyTypes = 5;
					panicSpeedMin = 1.3f;
					panicSpeedMax = 1.8f;
					// waveFinal 99 keeps stage 0 running batches of three for up to 100 waves,
					// unless WaypointReached case 3 raises stage first.
					waveFinal = 99;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				startTime = 5;
				
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, 0, 0, 0, 0));
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
			break;
				
			case 1:
				startTime = 5;
				if(wave == 0)
				{
					panicSpeedMin = 1.5f;
					panicSpeedMax = 2.1f;
					waveFinal = 0;
					phase = 0;
					phaseFinal = 10;
					maxEnemies = 3;
					startTime = 5;
					// enemyType 1 makes every batch and reinforcement in this stage type 1,
					// through the last else of the reinforcement branch.
					enemyType = 1;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					StartCoroutine(CreateEnemy(enemyType, startTime, 0, 0, 0, 0));
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
			break;
				
			case 2:
				startTime = 1;
				if(wave == 0)
				{
					// The first child of friends[0] must carry an AIProtector, whose InterruptWait
					// is invoked by its string name after 1 second.
					friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait", 1);
					weapons[1].SetActive(true);
					grouplocs[0].SetActive(false);
					grouplocs[1].SetActive (true);
					// FindGameObjectsWithTag returns only active objects, so it must run after the
					// group toggles for _locs to reflect the newly enabled group.
					_locs = GameObject.FindGameObjectsWithTag("Respawn");
					getPlayerMult = 0.5f;
					getFriendMult = 2;
					minSpawnDistanceSqr = 20 * 30;
					maxSpawnDistanceSqr = 99999;
					panicSpeedMin = 0;
					panicSpeedMax = 0;
					phaseFinal = 6;
					waveFinal = 0;
					maxEnemies = 4;
					enemyType = 5;
					startTime = 5;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					// The reinforcement branch repeats this call for enemyType 5 but passes 0
					// where this passes 0.5f.
					StartCoroutine(CreateEnemy(enemyType, startTime, 1, 0.5f, 9999, 70));
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
			break;
				
			case 3:
				if(wave == 0)
				{
					getPlayerMult = 2;
					getFriendMult = 1.5f;
					friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait", 3);
					friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().SetWaitTime(0,0);
					// maxEnemies is not set here, so stage 3 batches keep stage 2's four enemies,
					// and random types use whatever maxEnemyTypes holds (5 after stage 0's setup).
					waveFinal = 99;
					phaseFinal = 7;
					phase = 0;
					minSpawnDistanceSqr = 30 * 30;
					maxSpawnDistanceSqr = 60*60;
					panicSpeedMin = 2.3f;
					panicSpeedMax = 2.5f;
					grouplocs[1].SetActive(false);
					grouplocs[0].SetActive (true);
					_locs = GameObject.FindGameObjectsWithTag("Respawn");
					enemyType = -1;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				startTime = 6;
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, 0, 0, 0, 0));
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
			break;
			
			case 4:
				if(wave == 0)
				{
					getPlayerMult = 2;
					getFriendMult = 1.5f;
					friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait", 3);
					friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().SetWaitTime(0,0);
					phaseFinal = 4;
					// waveFinal 1 gives two batches in this stage before stage 5 reports
					// completion.
					waveFinal = 1;
					phase = 0;
					minSpawnDistanceSqr = 0;
					maxSpawnDistanceSqr = 99999;
					panicSpeedMin = 2.3f;
					panicSpeedMax = 2.5f;
					grouplocs[0].SetActive(false);
					grouplocs[2].SetActive(true);
					_locs = GameObject.FindGameObjectsWithTag("Respawn");
					enemyType = -1;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				startTime = 6;
				for(int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, 0, 0, 0, 0));
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if(wave == waveFinal)
				{
					wave = 0;
					stage ++;
				}
				else wave ++;
			break;
			
			
			case 5:
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				break;
			}
		}
		else if (phase != phaseFinal && stage < finalStage)
		{

			// Unlike most batches, reinforcements call the parameterless GetSuitableLocs directly
			// and pass a startTime of 0.5.
			GetSuitableLocs();
			startTime = 0.5f;
			if(enemyType == -1) StartCoroutine(CreateEnemy(Random.Range(0,maxEnemyTypes), startTime, 0, 0, 0, 0));
			else if (enemyType == 5) StartCoroutine(CreateEnemy(enemyType, startTime, 1, 0, 9999, 70));
			else StartCoroutine(CreateEnemy(enemyType, startTime, 0, 0, 0, 0));
			enemiesNumb ++;
			phase ++;
		}
	}
	/// <summary>
	/// Reacts to the waypoint number in currentWP. Only cases 3 and 7 move the enemy schedule
	/// forward; the others only set the friend's wait time.
	/// </summary>
	public override void WaypointReached()
	{
		switch(currentWP)
		{
		case 1:
			break;
		case 2:
			friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().SetWaitTime(0,0);
			break;
		case 3:
			friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
			weapons[0].SetActive(true);
			// Case 3 ends stage 0. It raises stage and clears wave so that stage 1's wave-0 setup
			// runs next. It also sets phase to phaseFinal, so no more reinforcements join the
			// current batch.
			enemyDeaths = 0;
			giveAmmo = true;
			stage ++;
			wave = 0;
			phase = phaseFinal;
			break;
		case 4:
			friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
			break;
		case 7:
			friends[0].transform.GetChild (0).gameObject.GetComponent<AIProtector>().SetWaitTime(999, 999);
			// Case 7 also raises stage and clears wave, so the next stage's wave-0 block runs. It
			// leaves phase alone, so reinforcements can continue until the current batch is
			// cleared.
			stage ++;
			wave = 0;
			break;
		}
	}
}
