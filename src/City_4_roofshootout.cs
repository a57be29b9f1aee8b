/*
 * Drives a rooftop shoot-out through five enemy stages and an end stage. Start sets the shared
 * LEVELCNTRL fields and schedules the first ManageEnemies call one second later. Each
 * ManageEnemies call either opens the next wave when enemiesNumb is zero, or adds one enemy while
 * phase differs from phaseFinal. Every stage uses waveFinal 0 except stage 4, so most stages last
 * one wave. WaypointReached at waypoint 4 holds the friend and also moves stage on.
 */
using UnityEngine;

// level 4
public class City_4_roofshootout : LEVELCNTRL {

	// Use this for initialization
	void Start () {
		// CITY

		ammoProb = 6;

		// level
		stage = 0;
		phaseFinal = 5;
		finalStage = 99;
		maxEnemies =  1;
		wave = 0;
		waveFinal = 2;

		getPlayerMult = 0.5f;
		getFriendMult = 3;

		// common
		speedAdj = true;
		maxEscapes = 0;		//number of enemies that can escape
		healthMultiplier = 1.0f;

		minSpawnDistanceSqr = 0;
		maxSpawnDistanceSqr = 500000;

		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;

		speedMin = 1.0f;
		speedMax = 1.0f;
		panicSpeedMin = 1.0f;
		panicSpeedMax = 1.0f;
		minIdle = 1.0f;
		maxIdle = 0.0f;

		sightRangeMin = 9999;
		sightRangeMax = 9999;

		escapeProb = 999999;
		fightProb = 1;
		huntProb = 1;

		retaliationRad = 600;
		// Invoke finds the method by its name, so renaming ManageEnemies would break this call
		// without any compile error.
		Invoke("ManageEnemies",1);

		player.GetComponent<PlayerShoot>().sniperTotAmmo = 500;
		player.GetComponent<PlayerShoot>().grenadeAmmo = 15;

	}

	protected override void ManageEnemies () {

		if( enemiesNumb <= 0 ){ // killed all the enemies in the current wave
			switch( stage ){	
				case 0: // level start, rushing cops
					startTime = 5;

					// The stage parameters are set only on wave 0. Later waves of the same stage
					// reuse them.
					if( wave == 0 ){
						waveObj.SetActive(true);
						maxEnemies = 3;
						maxEnemyTypes = 5;
						panicSpeedMin = 1.5f;
						panicSpeedMax = 2.0f;
						phaseFinal = 10;
						waveFinal = 0;	
						// Setting enemyType to -1 selects the top-up branch that spawns a random
						// type with 1 as its third argument.
						enemyType = -1;
						startTime = 4;
					}

					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;

						// The integer Random.Range excludes its upper bound, so with maxEnemyTypes
						// 5 the type is 0 to 4. With phaseFinal 10, this wave can grow from 3 to
						// 13 enemies.
						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,1, -0.5f, 99999,18) );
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

				case 1:	// rushing swat
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Stage 2";
						waveObj.SetActive(true);	
						maxEnemies = 4;
						maxEnemyTypes = 7;
						panicSpeedMin = 2.0f;
						panicSpeedMax = 2.5f;
						phaseFinal = 10;
						waveFinal = 0;
						
						startTime = 5;
					}

					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;

						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,1, -0.5f, 99999,18) );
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
				
				case 2: // swat shooters
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Stage 3";
						waveObj.SetActive(true);	
						maxEnemies = 4;
						maxEnemyTypes = 7;
						
						// These speed and sight values stay in force for stages 3 and 4, because
						// neither of those setup blocks resets them.
						speedMin = 1.5f;
						speedMax = 1.5f;
						sightRangeMin = 1100;
						sightRangeMax = 1600;
						panicSpeedMin = 2.0f;
						panicSpeedMax = 2.5f;
						phaseFinal = 10;
						waveFinal = 0;
						
						startTime = 5;
					}

					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;

						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,1, -0.5f, 99999,18) );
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

				case 3: // swat hunters
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Stage 4";
						waveObj.SetActive(true);
						maxEnemies = 4;
						maxEnemyTypes = 7;
						panicSpeedMin = 2.0f;
						panicSpeedMax = 2.5f;
						phaseFinal = 10;
						waveFinal = 0;
						enemyType = -2;
						
						startTime = 5;
					}

					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;

						// Random.Range(-2,2) gives -2, -1, 0 or 1 for the third argument. The -2
						// top-up branch uses 1 or 2 instead.
						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,Random.Range(-2,2), -0.5f, 99999,24) );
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

				case 4: // lonely rush
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Stage 5";
						waveObj.SetActive(true);	
						maxEnemies = 4;
						maxEnemyTypes = 7;
						panicSpeedMin = 2.0f;
						panicSpeedMax = 2.5f;
						// phaseFinal 0 equals the phase reset below, so the top-up branch never
						// runs in this stage and each wave has a single enemy.
						phaseFinal = 0;
						// waveFinal 1 gives this stage two waves. Wave 0 moves to 1, and then wave
						// 1 equals waveFinal, which moves stage to 5.
						waveFinal = 1;		
						enemyType = -2;
						startTime = 5;
						// No later stage in this class changes this value, so the doubled health
						// stays for the rest of the level.
						healthMultiplier = 2.0f;
					}

					StartCoroutine( GetSuitableLocs(startTime) );

						// Type 7 lies outside the 0 to 6 range that the random picks give when
						// maxEnemyTypes is 7.
						StartCoroutine( CreateEnemy(7,startTime,666, -0.5f, 99999,50) );
					
					// Only one enemy is created, so the counter is raised by one.
					enemiesNumb += 1;

					phase = 0;
					if( wave == waveFinal ){
						wave = 0;
						// Case 5 ends the level once this last wave is cleared.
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
			// Each top-up spawns a single enemy with a 0.5 startTime, and the branch taken depends
			// on the enemyType set by the current stage.
			GetSuitableLocs();
			startTime = 0.5f;
			if( enemyType == -1 ){
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,1, -0.5f, 99999,0) );
			}
			else if( enemyType == -2 ){
				// Random.Range(1,3) yields 1 or 2.
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,Random.Range(1,3), -0.5f, 99999,0) );
			}
			else
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),0,0, 0, 0, 0) );

			enemiesNumb += 1;
			phase++;
		}
	}

	public override void WaypointReached(){
		// Only waypoint 4 changes state. Waypoint 5 is matched but does nothing.
		switch( currentWP ){
			case 4: // stair platform

			// This call needs friend to have at least one child with an AIProtector, because
			// GetChild(0) throws when the transform has no children.
			friend.transform.GetChild(0).gameObject.GetComponent<AIProtector>().SetWaitTime( 999,999 );
			// Resetting wave makes the next call that finds no enemies run the new stage's setup
			// block.
			wave = 0;
			stage++;
			break;

			case 5: // platform end
			break;
		}
	}
}
