/*
 * Controls a level's enemy flow. It listens to enemy and civilian events, keeps kill, hit and
 * escape tallies, and spawns pooled enemies at points picked by distance from the player or a
 * friend. Awake gathers the Respawn-tagged points and UI objects the rest depends on, so
 * subclasses set their tuning fields in Start before they first call ManageEnemies. Each enemy
 * death or escape lowers enemiesNumb and calls back into the subclass's ManageEnemies, which
 * either refills one enemy or, once the count reaches zero, starts the next wave. Spawning takes
 * two steps: GetSuitableLocs fills suitableLocs, then CreateEnemy picks from it after its delay,
 * unless SetSpawnPoint has moved spawning to a group location.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

//a class to control aspects of a level like handling of events and spawning enemies
public abstract class LEVELCNTRL : MonoBehaviour
{
	/// <summary>
	/// Set by SetSpawnPoint and cleared by DeSetSpawnPoint; while true, CreateEnemy clusters spawns
	/// around one group location instead of picking from suitableLocs.
	/// </summary>
	bool spawnPointSet = false;
	public bool isCity = false;
	public int levelNmbr;
	public GameObject[] grouplocs;

	protected GameObject[] _locs;
	/// <summary>
	/// Holds indices into _locs, not positions; GetSuitableLocs leaves at least index 0 in it.
	/// </summary>
	protected List<int> suitableLocs;
	protected GameObject enemy;
	public GameObject wpSet;

	protected Text killsTxt;
	protected Text civEscNumb;

	[HideInInspector]
	public int kills;
	[HideInInspector]
	public int guyKills;
	[HideInInspector]
	public int girlKills;
	[HideInInspector]
	public int phaseFinal;
	[HideInInspector]
	public int waveFinal;
	[HideInInspector]
	public int maxEscapes;
	[HideInInspector]
	public int ammoProb = 9;
	[HideInInspector]
	public int finalStage = 10;
	[HideInInspector]
	public int escaped = 0;
	[HideInInspector]
	public int civs;
	[HideInInspector]
	public int civDied = 0;
	[HideInInspector]
	public int shotsFired;
	[HideInInspector]
	public int shotsMissed;
	[HideInInspector]
	public int shotsHit;
	[HideInInspector]
	public int enemiesMax;

	protected int maxEnemies = 4;
	protected int enemyType = -1;
	/// <summary>
	/// Spawn distances are squared so they can be compared with sqrMagnitude: 900 and 6000 mean
	/// roughly 30 to 77 units.
	/// </summary>
	protected int minSpawnDistanceSqr = 900;
	protected int minGroupSpawnDistSqr = 900;
	protected int maxSpawnDistanceSqr = 6000;
	protected int maxGroupSpawnDistSqr = 6000;
	protected float speedMin = 1f;
	protected float speedMax = 2f;
	protected float panicSpeedMin = 1f;
	protected float panicSpeedMax = 2f;
	protected float minIdle = 3f;
	protected float maxIdle = 7f;
	protected float healthMultiplier = 1f;
	protected int sightRangeMin = 400;
	protected int sightRangeMax = 900;
	protected int escapeProb = 99999;
	protected int fightProb = 2;
	protected int huntProb = 2;
	protected int retaliationRad = 100;
	/// <summary>
	/// Delay step between enemies of one wave; with 0.5 and a start of 1 s, four enemies appear at
	/// 1.5, 2, 2.5 and 3 s.
	/// </summary>
	protected float incr = 0.5f;

	public int stage = 0;
	/// <summary>
	/// phase counts single-enemy refills within the current wave, up to phaseFinal; wave counts
	/// waves within a stage, up to waveFinal.
	/// </summary>
	public int phase = 0;
	public int wave = 0;

	protected int i = 0;
	protected int[] sign;
	/// <summary>
	/// The last two choices, as indices into suitableLocs, that CreateEnemy tries not to repeat.
	/// </summary>
	protected int lastLoc;
	protected int secLastLoc;
	protected int spawnLoc;
	
	public bool giveAmmo = true;
	public bool giveGrens = true;
	/// <summary>
	/// Counts enemies spawned or scheduled but not yet dead or escaped; subclasses add a wave's
	/// count at once, before the delayed coroutines actually spawn them.
	/// </summary>
	public int enemiesNumb;
	protected int maxEnemyTypes = 1;
	protected Transform player;
	protected int newLoc;
	[HideInInspector]
	public float getPlayerMult = 2;
	[HideInInspector]
	public float getFriendMult = 1.5f;
	protected int toEndStage;
	protected Text stagetxt;
	protected Text round;
	protected GameManager gm;
	protected AIScript.curGun weapon = AIScript.curGun.none;
	[HideInInspector]
	public int guyHitHead;
	[HideInInspector]
	public int girlHitHead;
	[HideInInspector]
	public int hitHead;
	[HideInInspector]
	public int hitLArm;
	[HideInInspector]
	public int hitRArm;
	[HideInInspector]
	public int hitAbs;
	[HideInInspector]
	public int hitLLeg;
	[HideInInspector]
	public int hitRLeg;
	protected bool speedAdj = false;
	protected GameObject canvas;
	public int giveAmmoDeaths = 8;
	public List<GameObject> enemiesList = new List<GameObject>();
	public Transform[] friends;
	public Transform friend;
	protected float startTime;
	private Vector3 vec;
	public int currentWP;
	public GameObject[] weapons;

	[HideInInspector]
	public GameObject waveObj;
	[HideInInspector]
	public TextMeshProUGUI waveTxt;
	[HideInInspector]
	public int enemyDeaths;
	private TextMeshProUGUI killsTMpro;
	private GameObject killsFlash;

	void Awake()
	{
		
		// Only active objects are returned, so spawn points under inactive parents are left out
		// until this list is collected again.
		_locs = GameObject.FindGameObjectsWithTag("Respawn");
		gm = GetComponent<GameManager>();
		// One fewer than the civilian target count, so with 5 targets the fourth civilian death
		// ends the game.
		civs = gm.GetComponent<CivilianMngr>()._targets.Count-1;
		player = GameObject.Find("Player").GetComponent<Transform>();
		// Objects on layer 16 are batched under the TREES object; GetStaticObjects returns an
		// empty array when none are found.
		StaticBatchingUtility.Combine(GetStaticObjects(), GameObject.Find("TREES"));
		if (friends.Length > 0) {
			friend = friends[0].GetComponent<Transform>();
		}
		suitableLocs = new List<int>();
		waveObj = GameObject.Find("Wave");
		waveTxt = waveObj.GetComponent<TextMeshProUGUI>();
		// The wave banner and kills flash start hidden; CheckForEvents and the subclasses switch
		// them on.
		waveObj.SetActive(false);
		killsTMpro = GameObject.Find("killamount").GetComponent<TextMeshProUGUI>();
		killsFlash = GameObject.Find("KillsText");
		killsFlash.SetActive(false);
		civEscNumb = GameObject.Find("civEscNumb").GetComponent<Text>();
		
	}

	/// <summary>
	/// Collects every object on layer 16 for static batching, an empty array when there are none.
	/// </summary>
	GameObject[] GetStaticObjects()
	{
		GameObject[] allGO = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		List<GameObject> trees = new List<GameObject>();
		for (int i = 0; i < allGO.Length; i++)
		{
			if (allGO[i].layer == 16)
				trees.Add(allGO[i]);
		}
		if (trees.Count == 0)
			return new GameObject[0];
		else
			return trees.ToArray();
	}

	void OnEnable()
	{
		// Unsubscribing in OnDisable with a new delegate works because delegates for the same
		// method and target compare equal; without it a disabled controller would keep receiving
		// events.
		RelayEvents.EnemyRemoved += new RelayEvents.EnemyDied(CheckForEvents);
		RelayEvents.CivilianDied += new RelayEvents.CivDied(CivDiedEvent);
	}

	void OnDisable()
	{
		RelayEvents.EnemyRemoved -= new RelayEvents.EnemyDied(CheckForEvents);
		RelayEvents.CivilianDied -= new RelayEvents.CivDied(CivDiedEvent);
	}

	//if an enemy dies, count the kill and headshot for its killer
	//if an enemy reaches the end point, count the escape and end the game when too many escaped
	protected virtual void CheckForEvents(RelayEvents.CurrentEvent currEvent, Transform t, int killer)
	{
		if (currEvent == RelayEvents.CurrentEvent.EnemyDied)
		{
			// The killer code is two digits: 10/11 is the player, 20/21 and 30/31 are the other
			// shooters, and a trailing 1 marks a headshot. Only the player's kills update the kill
			// counter text.
			switch (killer)
			{
				case 10:
					kills++;
					killsFlash.SetActive(true);
					killsTMpro.text = kills + string.Empty;
					break;
				case 11:
					kills++;
					hitHead++;
					killsFlash.SetActive(true);
					killsTMpro.text = kills + string.Empty;
					break;
				case 20:
					guyKills++;
					break;
				case 21:
					guyKills++;
					guyHitHead++;
					break;
				case 30:
					girlKills++;
					break;
				case 31:
					girlKills++;
					girlHitHead++;
					break;
			}
			// Every death, whoever the killer, lowers the live count and hands control straight to
			// ManageEnemies, which decides between a refill and the next wave.
			enemiesNumb--;
			enemiesList.Remove(t.gameObject);
			enemyDeaths++;
			ManageEnemies();
		}
		else if (currEvent == RelayEvents.CurrentEvent.ReachedEndPoint)
		{
			enemiesNumb--;
			enemiesList.Remove(t.gameObject);
			// An escape counts against maxEscapes; with maxEscapes 0, as the shown subclasses set
			// it, the first escape ends the game.
			escaped++;
			if (escaped >= maxEscapes)
			{
				gm.GameOver();

			}
			else if (enemiesNumb == 0 && phase == 0)
			{
				// When the last enemy is gone and no refills were used, the stage banner comes
				// after 2 s and the next wave after 5 s; otherwise ManageEnemies runs through an
				// Invoke with no delay.
				Invoke("DisplayNextStage", 2f);
				Invoke("ManageEnemies", 5f);
			}
			else
			{
				Invoke("ManageEnemies", 0f);
			}
			civEscNumb.text = escaped + "/" + maxEscapes;
			
		}
	}

	/// <summary>
	/// Makes the same timing choice as the escape branch of CheckForEvents.
	/// </summary>
	protected virtual void CheckEnemiesKilled()
	{

		if (enemiesNumb == 0 && phase == 0)
		{
			Invoke("DisplayNextStage", 2f);
			Invoke("ManageEnemies", 5f);
		}
		else
		{
			Invoke("ManageEnemies", 0f);
		}
	}

	protected void SetLevelCompleted()
	{
		// Missed shots are copied from the player before the game-over check, so they are updated
		// even when the method returns early.
		shotsMissed = GameObject.Find("Player").GetComponent<PlayerShoot>().shotsMissed;

		if (GetComponent<GameManager>().gameover)
			return;

		if (isCity)
		{
			//If city level is completed, save progress
			if (PlayerPrefs.HasKey("CityLevelsCompleted"))
			{
				// Progress only rises: with 3 stored and levelNmbr 2 the key stays at 3, and a
				// missing key is simply written.
				if (PlayerPrefs.GetInt("CityLevelsCompleted") < levelNmbr)
				{
					PlayerPrefs.SetInt("CityLevelsCompleted", levelNmbr);
				}
			}
			else
			{
				PlayerPrefs.SetInt("CityLevelsCompleted", levelNmbr);
			}
		}
		else
		{
			// Forest levels use their own key with the same only-rises rule.
			if (PlayerPrefs.HasKey("ForestLevelsCompleted"))
			{
				if (PlayerPrefs.GetInt("ForestLevelsCompleted") < levelNmbr)
				{
					PlayerPrefs.SetInt("ForestLevelsCompleted", levelNmbr);
				}
			}
			else
			{
				PlayerPrefs.SetInt("ForestLevelsCompleted", levelNmbr);
			}
		}

		gm.LevelCompleted();
	}

	/// <summary>
	/// Public entry that lets other objects make the controller re-evaluate its enemies.
	/// </summary>
	public void FriendSetEnemies()
	{
		ManageEnemies();
	}

	protected virtual void CivDiedEvent(Transform t)
	{
		civDied++;
		// Uses >=, so the game ends on the death that brings civDied up to civs.
		if (civDied >= civs)
		{
			gm.GameOver();
		}
		else
		{

		}

	}

	/// <summary>
	/// Index 0 to 5 picks the body part; any other value still counts in shotsHit but in no part
	/// tally.
	/// </summary>
	protected void EnemyHitEvent(Transform t, int i)
	{
		shotsHit++;
		switch (i)
		{
			case 0:
				hitHead++;
				break;
			case 1:
				hitLArm++;
				break;
			case 2:
				hitRArm++;
				break;
			case 3:
				hitAbs++;
				break;
			case 4:
				hitLLeg++;
				break;
			case 5:
				hitRLeg++;
				break;
			default:
				break;
		}
	}

	protected void IncreaseKills()
	{
		killsTxt.text = kills + string.Empty;
	}

	/// <summary>
	/// A negative index picks a random group location whose squared distance from the player lies
	/// between minGroupSpawnDistSqr and maxGroupSpawnDistSqr, falling back to any group location
	/// when none qualify; a non-negative index is used as given. Nothing happens when wpSet is
	/// unassigned.
	/// </summary>
	protected void SetSpawnPoint(int spawni)
	{
		if (wpSet)
		{
			if (spawni < 0)
			{
				suitableLocs.Clear();
				for (int i = 0; i < grouplocs.Length; i++)
				{
					if ((grouplocs[i].transform.position - player.position).sqrMagnitude > minGroupSpawnDistSqr)
					{
						if ((grouplocs[i].transform.position - player.position).sqrMagnitude < maxGroupSpawnDistSqr)
						{
							suitableLocs.Add(i);
						}
					}
				}
				if (suitableLocs.Count == 0)
				{
					spawnLoc = Random.Range(0, grouplocs.Length);
				}
				else
				{
					newLoc = Random.Range(0, suitableLocs.Count);
					spawnLoc = suitableLocs[newLoc];
				}

				// wpSet moves onto the chosen location, and spawnLoc now indexes grouplocs, which
				// CreateEnemy relies on while spawnPointSet is true.
				wpSet.transform.position = grouplocs[spawnLoc].transform.position;

			}
			else
			{
				newLoc = spawni;
				spawnLoc = spawni;
				wpSet.transform.position = grouplocs[newLoc].transform.position;
			}
			wpSet.SetActive(true);
			spawnPointSet = true;
		}

	}

	/// <summary>
	/// Returns CreateEnemy to picking from suitableLocs.
	/// </summary>
	protected void DeSetSpawnPoint()
	{
		wpSet.SetActive(false);
		spawnPointSet = false;
	}

	/// <summary>
	/// Shows the completion text for 4 s, then sets the round label to the same stage number.
	/// </summary>
	protected IEnumerator StageShow(int stage)
	{

		stagetxt.gameObject.SetActive(true);
		stagetxt.text = "STAGE " + stage + " COMPLETED";
		yield return new WaitForSeconds(4f);
		stagetxt.gameObject.SetActive(false);
		round.text = "Round " + stage;

	}

	/// <summary>
	/// Delayed form of GetSuitableLocs. The shown subclasses start it with a delay below every
	/// CreateEnemy delay of the same wave, so the list is rebuilt before the first spawn reads it.
	/// </summary>
	protected IEnumerator GetSuitableLocs(float time)
	{
		yield return new WaitForSeconds(time);
		suitableLocs.Clear();
		//it friend is existing, set locs near it, else set near player
		if (friend)
		{
			for (int i = 0; i < _locs.Length; i++)
			{
				if ((_locs[i].transform.position - friend.position).sqrMagnitude > minSpawnDistanceSqr)
				{
					if ((_locs[i].transform.position - friend.position).sqrMagnitude < maxSpawnDistanceSqr)
					{
						// Even when spawning around a friend, points within 10 units of the player
						// (squared 100) are skipped.
						if ((_locs[i].transform.position - player.position).sqrMagnitude > 100)
						{
							suitableLocs.Add(i);
						}
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < _locs.Length; i++)
			{
				if ((_locs[i].transform.position - player.position).sqrMagnitude > minSpawnDistanceSqr)
				{
					if ((_locs[i].transform.position - player.position).sqrMagnitude < maxSpawnDistanceSqr)
					{

						suitableLocs.Add(i);
					}
				}
			}
		}
		// Index 0 is the fallback, so CreateEnemy has an entry to pick; this needs at least one
		// Respawn point.
		if (suitableLocs.Count == 0)
		{
			suitableLocs.Add(0);
		}
	}

	/// <summary>
	/// Immediate form used for single refills, so the list reflects positions at the moment of the
	/// death.
	/// </summary>
	protected void GetSuitableLocs()
	{
		suitableLocs.Clear();
		if (friend)
		{
			for (int i = 0; i < _locs.Length; i++)
			{
				if ((_locs[i].transform.position - friend.position).sqrMagnitude > minSpawnDistanceSqr)
				{
					if ((_locs[i].transform.position - friend.position).sqrMagnitude < maxSpawnDistanceSqr)
					{
						if ((_locs[i].transform.position - player.position).sqrMagnitude > 100)
						{
							suitableLocs.Add(i);
						}
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < _locs.Length; i++)
			{
				if ((_locs[i].transform.position - player.position).sqrMagnitude > minSpawnDistanceSqr)
				{
					if ((_locs[i].transform.position - player.position).sqrMagnitude < maxSpawnDistanceSqr)
					{

						suitableLocs.Add(i);
					}
				}
			}
		}
		if (suitableLocs.Count == 0)
		{
			suitableLocs.Add(0);
		}
	}

	/// <summary>
	/// After the delay, spawns one pooled enemy of the given type and configures its AI. weap 1, 2
	/// and 666 arm it, and a zero weapspeed, shootRange or accuracy keeps the AI's own value.
	/// </summary>
	protected IEnumerator CreateEnemy(int type, float delay = 0f, int weap = 0, float weapspeed = 0f, float shootRange = 0f, int accuracy = 0)
	{
		yield return new WaitForSeconds(delay);
		GameObject newEnemy;
		if (!spawnPointSet)
		{
			// lastLoc and secLastLoc are positions in suitableLocs, so repeats are judged against
			// whatever list is current.
			newLoc = Random.Range(0, suitableLocs.Count);
			int watchdog = 0;
			//making sure enemy does not spawn on same location on same spot twice
			while (newLoc == lastLoc || newLoc == secLastLoc)
			{
				newLoc = Random.Range(0, suitableLocs.Count);
				watchdog++;
				// With only one or two entries there is no other choice, so after 31 tries the
				// repeat is accepted with a warning.
				if (watchdog > 30)
				{
					Debug.LogWarning("Suitable spawn not found.");
					break;
				}
			}
			secLastLoc = lastLoc;
			lastLoc = newLoc;
			spawnLoc = suitableLocs[newLoc];
			newEnemy = ObjectPoolController.Instance.GiveZombie(_locs[spawnLoc].transform.position, _locs[spawnLoc].transform.rotation, type);
		}
		else
		{
			// Group spawns scatter up to 3 units on x and z and start 1 unit up, so several
			// enemies at one location do not overlap.
			vec = Vector3.right * Random.Range(-3f, 3f) + Vector3.forward * Random.Range(-3f, 3f) + Vector3.up;
			if (grouplocs.Length > 0)
			{
				// grouplocs is used when it has entries; otherwise spawnLoc indexes _locs.
				newEnemy = ObjectPoolController.Instance.GiveZombie(grouplocs[spawnLoc].transform.position + vec, grouplocs[spawnLoc].transform.rotation, type);
			}
			else
			{
				newEnemy = ObjectPoolController.Instance.GiveZombie(_locs[spawnLoc].transform.position + vec, _locs[spawnLoc].transform.rotation, type);
			}
		}

		
		// Registered here so that CheckForEvents can later remove it from enemiesList.
		enemiesList.Add(newEnemy);
		Radar.Instance.GotNewEnemy(newEnemy);
		AIScript ai = newEnemy.GetComponent<AIScript>();

		//AI that carries a gun gets custom values
		ai.SetPanicSpeed(panicSpeedMin, panicSpeedMax);
		ai.SetHealth(healthMultiplier);
		// Base panic speeds are set just above, so a nonzero weapspeed here overwrites both
		// bounds.
		if (weap == 1)
		{
			ai.SetGun(AIScript.curGun.ak47);
			if (weapspeed != 0)
				ai.SetPanicSpeed(weapspeed, weapspeed);
			if (shootRange != 0)
				ai.shootMaxRange = shootRange;
			if (accuracy != 0)
				ai.accuracy = accuracy;
		}
		else if (weap == 2)
		{
			ai.SetGun(AIScript.curGun.m60);
			if (weapspeed != 0)
				ai.SetPanicSpeed(weapspeed, weapspeed);
			if (shootRange != 0)
				ai.shootMaxRange = shootRange;
			if (accuracy != 0)
				ai.accuracy = accuracy;
		}
		else if(weap == 666){
			ai.SetGun(AIScript.curGun.rocket);
			if (weapspeed != 0)
				ai.SetPanicSpeed(weapspeed, weapspeed);
			if (shootRange != 0)
				ai.shootMaxRange = shootRange;
			if (accuracy != 0)
				ai.accuracy = accuracy;
		}
		

		ai.SetRangeOfSightSqr(sightRangeMin, sightRangeMax);
		ai.SetEscapeProbability(escapeProb);
		ai.SetFightProbability(fightProb);
		ai.SetRetaliationRAdiusSqr(retaliationRad);
		ai.SetIdleTime(minIdle, maxIdle);
		// The current player kill count goes to OnCreate together with a speed drawn between
		// speedMin and speedMax.
		ai.OnCreate(Random.Range(speedMin, speedMax), kills);
		ai.SetFollowPlayer(huntProb);

	}

	/// <summary>
	/// Only waits 0.2 s and sets nothing.
	/// </summary>
	protected IEnumerator SetMovement(GameObject newE)
	{
		yield return new WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Hooks for subclasses; the base versions do nothing.
	/// </summary>
	protected virtual void ManageEnemies()
	{ }
	
	public virtual void TriggerManageEnemies()
	{ }

	public virtual void WaypointReached() { }

}
