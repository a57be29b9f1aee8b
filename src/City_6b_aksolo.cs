/*
 * Runs a level in three stages and an end stage. Start sets the shared fields, shows "Level 7" and
 * schedules ManageEnemies five seconds later. Each stage is a single wave with waveFinal 0, so
 * stages 0, 1 and 2 each open once when enemiesNumb is zero, and stage 3 completes the level.
 * Between openings, each call adds one enemy until phase reaches phaseFinal.
 */
using UnityEngine;

// level 6
public class City_6b_aksolo : LEVELCNTRL {
	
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
		
		sightRangeMin = 700;
		sightRangeMax = 1000;
		
		escapeProb = 999999;
		fightProb = 1;
		huntProb = 1;
		
		retaliationRad = 400;
		// Because of the five-second Invoke, stage 0 opens then rather than during Start.
		Invoke("ManageEnemies",5);
		waveTxt.text = "Level 7";
		waveObj.SetActive(true);
		
	}
	
	protected override void ManageEnemies () {
		
		if( enemiesNumb <= 0 ){ // killed all the enemies in the current wave
			switch( stage ){	
				case 0: // level start, feds
					startTime = 5;
					
					if( wave == 0 ){
						waveTxt.text = "Wave 1";
						waveObj.SetActive(true);	
						maxEnemies = 4;
						// Random.Range(0,6) picks types 0 to 5, both for these spawns and for
						// their top-ups.
						maxEnemyTypes = 6;
						panicSpeedMin = 2.0f;
						panicSpeedMax = 2.5f;
						phaseFinal = 10;
						waveFinal = 0;	
						enemyType = 5;
						startTime = 5;
					}
					
					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;
						
						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,0, 0,0,0) );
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
					
				case 1:	// swat
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Wave 2";
						waveObj.SetActive(true);	
						maxEnemies = 4;
						maxEnemyTypes = 7;
						
						speedMin = 1.0f;
						speedMax = 1.0f;
						// The sight values set here carry into stage 2, whose setup changes only
						// panic speeds, the minimum spawn distance and the counts.
						sightRangeMin = 1100;
						sightRangeMax = 1600;
						panicSpeedMin = 2.2f;
						panicSpeedMax = 2.5f;
						phaseFinal = 10;
						huntProb = 1;
						waveFinal = 0;
						
						enemyType = 5;
						startTime = 5;
					}
					
					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;
						
						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime, 0, 0,0,0) );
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
					
				case 2: // swat pseudo-boss
					startTime = 5;
					if( wave == 0 ){
						waveTxt.text = "Final wave";
						waveObj.SetActive(true);
						maxEnemies = 5;
						// maxEnemyTypes 8 lets the random pick return any type from 0 to 7.
						maxEnemyTypes = 8;
						panicSpeedMin = 2.2f;
						panicSpeedMax = 2.5f;
						minSpawnDistanceSqr = 1500;
						// phaseFinal 17 allows five initial enemies plus up to seventeen top-ups,
						// 22 in this wave.
						phaseFinal = 17;
						waveFinal = 0;	
						enemyType = -1;
						startTime = 5;
					}
					
					
					StartCoroutine( GetSuitableLocs(startTime) );
					for( int i = 0; i < maxEnemies; i++ ){
						startTime += incr;
						
						// Random.Range(-2,3) gives -2 to 2 here. The top-up call uses
						// Random.Range(-2,2), which gives -2 to 1, and passes -0.5 where this call
						// passes 0.5.
						StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,Random.Range(-2,3), 0.5f, 1600,0) );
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
			// Stages 0 and 1 set enemyType 5, so their top-ups take the last branch with no delay.
			// Only stage 2, with -1, uses the delayed call.
			GetSuitableLocs();
			startTime = 0.5f;
			if( enemyType == -1 ){
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),startTime,Random.Range(-2,2), -0.5f, 1600,0) );
			}
			else
				StartCoroutine( CreateEnemy(Random.Range(0,maxEnemyTypes),0,0, 0, 0, 0) );
			
			// Once phase equals phaseFinal, the wave stops growing and waits for enemiesNumb to
			// reach zero.
			enemiesNumb += 1;
			phase++;
		}
	}
}
