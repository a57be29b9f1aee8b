/*
 * Runs a wave level alongside a friend. Start sets the shared fields, clears friend and schedules
 * ManageEnemies five seconds later. ManageEnemies steps through stages 0 to 5, and each stage here
 * is a single wave with waveFinal 0. It opens a wave when enemiesNumb is zero, and otherwise adds
 * one enemy per call until phase reaches phaseFinal. The stage 1 and stage 3 setups also enable
 * weapons entries, and stage 3 raises huntProb and speed. WaypointReached at waypoint 4 holds the
 * first friend and moves stage on.
 */
using UnityEngine;

public class City_5_friendsniper : LEVELCNTRL {
	
	// Use this for initialization
	void Start () {
		// CITY
		
		ammoProb = 9;

		// level
		stage = 0;
		phaseFinal = 5;
		finalStage = 99;
		maxEnemies =  1;
		wave = 0;
		waveFinal = 2;

		getPlayerMult = 0.5f;
		getFriendMult = 3;

		// friend is cleared here, and WaypointReached reaches the friend through friends[0]
		// instead.
		friend = null;

		// common
		speedAdj = true;
		maxEscapes = 0;		//number of enemies that can escape
		healthMultiplier = 1.0f;

		minSpawnDistanceSqr = 900;
		maxSpawnDistanceSqr = 5000;

		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;

		speedMin = 1.0f;
		speedMax = 1.0f;
		panicSpeedMin = 1.0f;
		panicSpeedMax = 1.0f;
		minIdle = 1.0f;
		maxIdle = 0.0f;

		sightRangeMin = 99999;
		sightRangeMax = 99999;

		escapeProb = 999999;
		fightProb = 1;
		huntProb = 1;

		retaliationRad = 400;
		// waveTxt shows "Level 5" until the first ManageEnemies call replaces it with "Wave 1".
		Invoke("ManageEnemies",5);
		waveTxt.text = "Level 5";
		waveObj.SetActive(true);

	}
	
	protected override void ManageEnemies () {
		
		if( enemiesNumb <= 0 ){ // killed all the enemies in the current wave
			switch( stage ){	
				case 0: // level start, first wave
					startTime = 5;

					if( wave == 0 ){
						waveTxt.text = "Wave 1";
						waveObj.SetActive(true);	
						maxEnemies = 4;
						maxEnemyTypes = 5;
						panicSpeedMin = 1.5f;
						panicSpeedMax = 2.0f;
						phaseFinal = 8;
						waveFinal = 0;	
						enemyType = 5;
						// startTime is 0 for the first wave only. With four enemies, the delays
						// become incr, 2*incr, 3*incr and 4*incr.
						startTime = 0;
					}

					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;

						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,0, 0, 0,0) );
					}
					enemiesNumb += maxEnemies;

					phase = 0;
					if( wave == waveFinal ){
						wave = 0;
						stage++;
					}
					else
						wave++;
					break;

				case 1:	// second wave
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Wave 2";
						waveObj.SetActive(true);	
						maxEnemies = 5;
						maxEnemyTypes = 6;
						panicSpeedMin = 2.2f;
						panicSpeedMax = 2.5f;
						phaseFinal = 6;
						waveFinal = 0;
						
						enemyType = 5;
						startTime = 5;

						// These three steps run once, when stage 1 opens, not on every spawn.
						weapons[0].SetActive(true);
						enemyDeaths = 0;
						giveAmmo = true;
					}

					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;

						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,0, 0, 0,0) );
					}
					enemiesNumb += maxEnemies;

					phase = 0;
					if( wave == waveFinal ){
						wave = 0;
						stage++;
					}
					else
						wave++;
					break;
				
				case 2: // last wave
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Wave 3";
						waveObj.SetActive(true);	
						maxEnemies = 5;
						maxEnemyTypes = 7;
						panicSpeedMin = 1.8f;
						panicSpeedMax = 2.2f;
						phaseFinal = 10;
						waveFinal = 0;
						
						startTime = 5;
					}

					// Stage 2 sets no enemyType, so it keeps 5 from stage 1 and its top-ups take
					// the last branch below.
					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;

						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,0, 0, 0,0) );
					}
					enemiesNumb += maxEnemies;

					phase = 0;
					if( wave == waveFinal ){
						wave = 0;
						stage++;
					}
					else
						wave++;
					break;

				case 3: // boss fight
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Wave 4";
						waveObj.SetActive(true);
						maxEnemies = 5;
						maxEnemyTypes = 7;
						phaseFinal = 10;
						waveFinal = 0;
						enemyType = -1;

						startTime = 5;

						weapons[1].SetActive(true);

						// These values stay in place for stage 4, whose setup does not change
						// them.
						huntProb = 999;
						speedMin = 4.0f;
						speedMax = 4.0f;

						panicSpeedMin = -1;
						panicSpeedMax = -0.5f;

						sightRangeMin = 1000;
						sightRangeMax = 1000;

					}

					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;

						// Random.Range(-1,2) gives -1, 0 or 1, so each enemy in this wave can get
						// a different third argument.
						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,Random.Range(-1,2), -2.5f, 2500,14) );
					}
					enemiesNumb += maxEnemies;

					phase = 0;
					if( wave == waveFinal ){
						wave = 0;
						stage++;
					}
					else
						wave++;
					break;

				case 4: // platform cleared
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Final wave";
						waveObj.SetActive(true);	
						maxEnemies = 4;
						maxEnemyTypes = 7;
						phaseFinal = 10;
						waveFinal = 0;	
						enemyType = -2;
						startTime = 5;

					}

					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;

						// Random.Range(1,2) always returns 1, because the integer overload
						// excludes its upper bound.
						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,Random.Range(1,2), -2.50f, 2500,14) );
					}
					enemiesNumb += maxEnemies;

					phase = 0;
					if( wave == waveFinal ){
						wave = 0;
						stage++;
					}
					else
						wave++;
					break;
					
				case 5: // level end
					waveTxt.text = "Level Completed";
					waveObj.SetActive(true);
					SetLevelCompleted();
				break;
					
			}
		}
		else if( phase != phaseFinal && stage < finalStage ){ // keeping the wave going
			// Each top-up keeps the random range of its stage's spawns. The exception is the -2
			// top-up, which passes 2000 where the stage 4 spawns pass 2500.
			GetSuitableLocs();
			startTime = 0.5f;
			if( enemyType == -1 ){
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime, Random.Range(-1,2), -2.5f, 2500,14) );
			}
			else if( enemyType == -2 ){
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime, Random.Range(1,2), -2.5f, 2000,14) );
			}
			else
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),0,0, 0, 0, 0) );
			
			enemiesNumb += 1;
			// With phaseFinal 10, a stage of five initial spawns can reach fifteen enemies at
			// most.
			phase++;
		}
	}

	public override void WaypointReached(){
		switch( currentWP ){

			// Waypoint 4 sets the first friend's wait to 999 and advances stage. Waypoint 5 is
			// matched but does nothing.
			case 4: // upper house top
				friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime( 999,999 );
				wave = 0;
				stage++;
				break;

			case 5: // shoot out
				break;
		}
	}
}
