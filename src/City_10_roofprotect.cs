/*
 * Runs a rooftop escort level as a stage machine. Start fills the shared LEVELCNTRL fields, points
 * friend at ActiveFriend and calls ManageEnemies at once. Each later ManageEnemies call does one
 * of two things: when enemiesNumb has dropped to zero it opens the next wave, and otherwise it
 * adds one enemy to the running wave until phase reaches phaseFinal. WaypointReached changes the
 * friend's AIProtector wait times as currentWP changes. At waypoint 3 it also moves stage on,
 * which is how stage 0, with waveFinal 999, is left.
 */
using UnityEngine;

// level 10
public class City_10_roofprotect : LEVELCNTRL {

	/// <summary>
	/// Start and every WaypointReached case read components from this object, so it has to be
	/// assigned before Start runs.
	/// </summary>
	public GameObject ActiveFriend;

	// Use this for initialization
	void Start () {
		// CITY

		ammoProb = 6;

		// level
		stage = 0;
		wave = 0;

		phaseFinal = 5;
		finalStage = 99;
		maxEnemies =  1;
		waveFinal = 2;

		friend = ActiveFriend.GetComponent<Transform>();

		// common
		speedAdj = true;
		maxEscapes = 0;		//number of enemies that can escape
		healthMultiplier = 1.0f;

		minSpawnDistanceSqr = 30*30;
		maxSpawnDistanceSqr = 4000;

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

		retaliationRad = 30*30;

		// ManageEnemies is called directly rather than through Invoke, so the first wave is queued
		// in the same frame as the setup above, and every field it reads must already be set at
		// this point.
		ManageEnemies();
		waveTxt.text = "Level 12";
		waveObj.SetActive(true);

		player.GetComponent<PlayerShoot>().ak47TotAmmo = 999;
		player.GetComponent<PlayerShoot>().grenadeAmmo = 7;

	}

	protected override void ManageEnemies () {

		// A new wave opens only when the count is at or below zero. Each spawn below raises
		// enemiesNumb, so the increment has to match the number of CreateEnemy calls made.
		if( enemiesNumb <= 0 ){ // killed all the enemies in the current wave
			switch( stage ){	
				case 0: // level start
					startTime = 6;

					// The wave == 0 block runs once per stage and sets that stage's parameters,
					// and later waves reuse them. Here it also lowers startTime from 6 to 3, so
					// only the first wave starts sooner.
					if( wave == 0 ){
						maxEnemies = 5;
						maxEnemyTypes = 5;
						panicSpeedMin = 2.0f;
						panicSpeedMax = 2.3f;

						waveFinal = 999;

						enemyType = 5;
						startTime = 3;
					}

					StartCoroutine( GetSuitableLocs(startTime) );
					// Spawn delays are staggered. With startTime 3 and five enemies, the delays
					// are 3+incr, 3+2*incr, and so on up to 3+5*incr.
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;
						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,0, 0, 0,0) );
					}
					enemiesNumb += maxEnemies;

					phase = 0;
					// Because waveFinal is 999, this stage keeps repeating. WaypointReached case 3
					// moves it on by resetting wave and incrementing stage.
					if( wave == waveFinal ){
						wave = 0;
						stage++;
					}
					else
						wave++;
					break;

				case 1:	// police rush
					startTime = 5;
					if( wave == 0 ){

						// The first group location is disabled before the re-query.
						// FindGameObjectsWithTag returns only active objects, so any Respawn
						// objects under it drop out of _locs.
						grouplocs[0].SetActive(false);
						_locs = GameObject.FindGameObjectsWithTag("Respawn");

						// Setting enemyType to -1 makes the top-up branch below spawn type 5 with
						// the same arguments as the three calls here, instead of a random type.
						enemyType = -1;

						phaseFinal = 6;
						waveFinal = 0;
						wave = 0;

						// These calls break the friend out of its current wait and set a range of
						// 4 to 7 for later waits.
						ActiveFriend.GetComponent<AIProtector>().InterruptWait();
						ActiveFriend.GetComponent<AIProtector>().SetWaitTime( 4, 7 );
					}

					StartCoroutine( GetSuitableLocs(startTime) );
					startTime += incr;
					StartCoroutine( CreateEnemy(5,startTime,1, 0.1f, 1000, 25) );	// target the friend
					StartCoroutine( CreateEnemy(5,startTime,1, 0.1f, 1000, 25) );	// target the friend
					StartCoroutine( CreateEnemy(5,startTime,1, 0.1f, 1000, 25) );	// target the friend

					// This stage always spawns three enemies. With phaseFinal 6, a wave here can
					// reach nine enemies in total.
					enemiesNumb += 3;

					phase = 0;
					if( wave == waveFinal ){
						wave = 0;
						stage++;
					}
					else
						wave++;
					break;

				case 2: // swat rush
					startTime = 4;
					if( wave == 0 ){
						waveFinal = 1;
						phaseFinal = 5;
						maxEnemies = 6;
						maxEnemyTypes = 7;

						enemyType = 2;

						panicSpeedMin = 2.2f;
						panicSpeedMax = 2.5f;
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

				case 3: // sniper
					startTime = 3;
					if( wave == 0 ){
						waveFinal = 0;
						phaseFinal = 5;
						maxEnemies = 2;
						// Setting enemyType to -2 routes top-ups to type 7, using arguments that
						// differ from the initial spawns below.
						enemyType = -2;

						speedMin = 1.0f;
						speedMax = 1.0f;
						healthMultiplier = 1.25f;
					}

					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;
						StartCoroutine( CreateEnemy(7,startTime, 0, 0, 0,0) );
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
					
				case 4: // level end
					waveTxt.text = "Level Completed";
					waveObj.SetActive(true);
					SetLevelCompleted();
				break;
					
			}
		}
		else if( phase != phaseFinal && stage < finalStage ){ // keeping the wave going
			StartCoroutine( GetSuitableLocs(startTime) );
			startTime = 0.5f;
			if( enemyType == -1 ){
				StartCoroutine( CreateEnemy(5,startTime,1, 0.1f, 1000, 25) );	// target the friend
			}
			else if( enemyType == -2 ){
				StartCoroutine( CreateEnemy(7,startTime, 666, 0.1f, 9999,40) );	// target the friend
			}
			else
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),0,0, 0, 0, 0) );

			enemiesNumb += 1;
			phase++;
		}
	}

	public override void WaypointReached(){
		// Waypoint 7, and any value not listed, has no case and changes nothing.
		switch( currentWP ){
			case 1:
			ActiveFriend.GetComponent<AIProtector>().SetWaitTime( 20, 30 );
			break;

			case 2:
			ActiveFriend.GetComponent<AIProtector>().SetWaitTime( 0, 0 );
			break;

			case 3:
			// Stage moves on by one and wave is reset, so the next call that finds no enemies runs
			// the new stage's wave == 0 setup.
			ActiveFriend.GetComponent<AIProtector>().SetWaitTime( 999, 999 );
			wave = 0;
			stage++;
			break;

			case 4:
			ActiveFriend.GetComponent<AIProtector>().SetWaitTime( 0, 0 );
			break;

			case 5:
			ActiveFriend.GetComponent<AIProtector>().SetWaitTime( 20,20 );

			// Reaching this waypoint enables the first weapons entry and sets sniper ammo to 250
			// together.
			weapons[0].SetActive(true);
			player.GetComponent<PlayerShoot>().sniperTotAmmo = 250;
			break;

			case 6:
			ActiveFriend.GetComponent<AIProtector>().SetWaitTime( 0, 0 );
			break;

			case 8:
			ActiveFriend.GetComponent<AIProtector>().SetWaitTime( 999, 999 );
			break;
		}
	}
}
