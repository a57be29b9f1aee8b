/*
 * Runs a level in three enemy stages and an end stage. Stage 0 repeats waves of random enemies
 * until WaypointReached sees waypoint 4. Stage 1 sends a single enemy and hands over to stage 2
 * straight away. Stage 2 repeats waves until waypoint 8 moves stage on. Start sets the shared
 * fields, sets ak47TotAmmo and calls ManageEnemies at once. Waves open when enemiesNumb is zero,
 * and otherwise each call adds one enemy until phase reaches phaseFinal.
 */
using UnityEngine;


// level 6
public class City_6_friendhunt : LEVELCNTRL {
	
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
		
		// common
		speedAdj = true;
		maxEscapes = 0;		//number of enemies that can escape
		healthMultiplier = 1.0f;
		
		minSpawnDistanceSqr = 900;
		maxSpawnDistanceSqr = 4000;
		
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		
		speedMin = 4.0f;
		speedMax = 4.0f;
		panicSpeedMin = 1.0f;
		panicSpeedMax = 1.0f;
		minIdle = 1.0f;
		maxIdle = 0.0f;
		
		sightRangeMin = 900;
		sightRangeMax = 1200;
		
		escapeProb = 999999;
		fightProb = 1;
		huntProb = 9999;
		
		retaliationRad = 400;
		ManageEnemies();
		waveTxt.text = "Level 6";
		waveObj.SetActive(true);
		
		player.GetComponent<PlayerShoot>().ak47TotAmmo = 100;
		
		
	}
	
	protected override void ManageEnemies () {
		
		if( enemiesNumb <= 0 ){ // killed all the enemies in the current wave
			switch( stage ){	
				case 0: // level start
					startTime = 4;
					
					if( wave == 0 ){
						maxEnemies = 5;
						maxEnemyTypes = 5;
						panicSpeedMin = -1.0f;
						panicSpeedMax = -1.0f;
						
						// waveFinal 99 keeps stage 0 repeating, and WaypointReached case 4 ends it
						// by moving stage on.
						waveFinal = 99;
						
						enemyType = 5;
						startTime = 2;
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
					
				case 1:	// friend hunt
					startTime = 5;
					if( wave == 0 ){
						
						// Invoke on the AIProtector calls its InterruptWait by name after two
						// seconds, while the wait time is set to zero right away.
						friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().Invoke("InterruptWait",2);
						friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime( 0,0 );
						
						// phase is not reset in this case, so setting it to phaseFinal blocks
						// top-ups. Setting wave to waveFinal makes the check below advance stage
						// after this single spawn.
						phase = phaseFinal;
						wave = waveFinal;
						
						speedMin = 0.7f;
						speedMax = 0.7f;
						
						grouplocs[0].SetActive(false);
						grouplocs[1].SetActive(true);
						_locs = GameObject.FindGameObjectsWithTag("Respawn");
					}
					
					StartCoroutine( GetSuitableLocs(startTime) );
					startTime += incr;
					StartCoroutine( CreateEnemy(7,startTime,2, 0.1f, 900, 0) );	// rush the friend

					enemiesNumb += 1;

					if( wave == waveFinal ){
						wave = 0;
						stage++;
					}
					else
						wave++;
					break;
				
				case 2: // end level
					startTime = 5;
					if( wave == 0 ){
						
						// waveFinal 999 keeps stage 2 repeating, and waypoint 8 moves stage to 3,
						// the level end.
						waveFinal = 999;
						
						maxEnemies = 5;
						maxEnemyTypes = 7;
						
						speedMin = 4.0f;
						speedMax = 4.0f;
						// This restores the first group location and hides the second. The
						// re-query then makes _locs hold the Respawn objects that are now active.
						grouplocs[0].SetActive(true);
						grouplocs[1].SetActive(false);
						_locs = GameObject.FindGameObjectsWithTag("Respawn");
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

				case 3: // level end
					waveTxt.text = "Level Completed";
					waveObj.SetActive(true);
					SetLevelCompleted();
					break;
			}
		}
		else if( phase != phaseFinal && stage < finalStage ){ // keeping the wave going
			GetSuitableLocs();
			startTime = 0.5f;
			// In this class enemyType is set only to 5.
			if( enemyType == -1 ){
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,0, 0, 0, 0) );
			}
			else
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),0,0, 0, 0, 0) );
			
			enemiesNumb += 1;
			phase++;
		}
	}
	
	public override void WaypointReached(){
		switch( currentWP ){
			case 4: // sewers
				friends[0].transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime( 999, 999 );
				wave = 0;
				stage++;
				break;
				
			// Unlike waypoint 4, this case advances stage without resetting wave.
			case 8:
				stage++;
				break;
		}
	}
}
