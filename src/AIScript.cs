using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AIScript : MonoBehaviour
{
	protected string panicPath = "panicpath";
    protected string strTag = "Path1";
	//-----PUBLIC-VARIABLES--------
	public float speed = 0.5f;				//movement speed
	/// <summary>
	/// Upper turn speed handed to SmoothDampAngle in LookTarget; OnCreate sets it to speed * 100
	/// and BlendSpeedChange keeps it between 100 and 300.
	/// </summary>
	public float maxRotSpeed = 2000f;
	/// <summary>
	/// Smooth time for SmoothDampAngle in LookTarget; a smaller value makes the AI turn onto
	/// moveTarget faster.
	/// </summary>
	public float minTime = 0.01f;
	/// <summary>
	/// Arrival radius for waypoints. Walk, GoingtoWP and Escape compare it with Vector3.Distance,
	/// while Hide compares it with a squared distance, so there 0.7 means about 0.84 units.
	/// </summary>
	public float range = 0.7f;
	public float playerHuntDist = 5f;
	/// <summary>
	/// Current target object; when it becomes null the states drop back to ScanTargets and SetIdle.
	/// </summary>
	public GameObject _target;
	private Vector3 dir = Vector3.zero;
	/// <summary>
	/// In Firing the unit aim vector is multiplied by accuracy before the random jitter is added,
	/// so a larger value shrinks the jitter's effect: at 20, a jitter of at most about 1.12 units
	/// tilts the shot by roughly 3.2 degrees.
	/// </summary>
	public int accuracy = 20;			//gun accuracy
	private float fireRate = 1; 	//roughly the interval bettwen shots
	/// <summary>
	/// Index in waypoints of the last random pick in Idle; 9999 cannot match any real index, so the
	/// first pick is never rerolled.
	/// </summary>
	int lastWPint = 9999;
	bool idleTimeSet = true;
	/// <summary>
	/// While true, Update neither moves nor turns the AI.
	/// </summary>
	bool idleOn = true;
	public AudioClip ak47Fire;
	public AudioClip m60Fire;
	/// <summary>
	/// Compared in IsVisual with targetDist, which is a squared distance. The large values written
	/// elsewhere (50000, 999999) lift the limit, and TakingDamage only reacts while this is below
	/// 9999.
	/// </summary>
	public float rangeOfSight = 9999999f;
	/// <summary>
	/// Compared with targetDist, which IsVisual measures squared from 1 unit above this AI. For a
	/// target whose position is at the same height, 2 means under 1 unit horizontally (h² + 1 &lt;
	/// 2), and Attack gives up beyond 4.5, about 1.87 units.
	/// </summary>
	private float attackRange = 2; //range at wich the "attackBit" is triggered.
	public AudioClip[] hits;
	//--------WEAPONS-----------
	public enum curGun {shotGun, m60, pistol, grenade, none,ak47,rocket};
	public curGun _gunn = curGun.none;
    /// <summary>
    /// Squared lower bound for shooting in Charge: with the same 1-unit offset, 18 means more than
    /// about 4.12 units horizontally.
    /// </summary>
    public int shootDist = 18;
    public GameObject ak47weapon;
    public ParticleSystem muzzleFireAK47;
    /// <summary>
    /// One cached wait object reused between ak47 shots, so each shot does not allocate a new one.
    /// </summary>
    WaitForSeconds ak47FireWait = new WaitForSeconds(1f);

    public GameObject m60weapon;
    public ParticleSystem muzzleFireM60;
    /// <summary>
    /// Interval between m60 shots; a 3 to 4 second burst gives at most about 15 to 20 rounds.
    /// </summary>
    WaitForSeconds m60FireWait = new WaitForSeconds(0.2f);

    public GameObject rocketweapon;
    public GameObject rocket;
    public AudioClip rocketFlush;
    public Transform aimRocket;
    public Transform aimTarget;

    /// <summary>
    /// UpdateTrack reruns A* at this interval, so a moving target's path is at most half a second
    /// old.
    /// </summary>
    WaitForSeconds astarWait = new WaitForSeconds(0.5f);
    /// <summary>
    /// Interval at which AdjustCrawl re-reads the ground normal.
    /// </summary>
    WaitForSeconds adjCrawlWait = new WaitForSeconds(0.07f);
    WaitForSeconds lerpShotMoveWait = new WaitForSeconds(0.03f);
    private const string ATTACK_HAND_PARAM = "hitHand";
    private const string ATTACK_BIT_PARAM = "Hit";

    /// <summary>
    /// Jitter bounds used in Firing, filled by SetGun; they stay at zero until a gun is set.
    /// </summary>
    float minAccX;
    float maxAccX;
    float minAccY;
    float maxAccY;


    /// <summary>
    /// Candidate cover points searched by LocateHide.
    /// </summary>
    [HideInInspector]
	public GameObject[] WPHides;			//if there are "Hide" position objects
	/// <summary>
	/// Escape points, filled in Start from objects tagged wpEscape and used by SetEscape.
	/// </summary>
	[HideInInspector]
    public GameObject[] WPEscapes;			//if there are "Escape" position objects

    bool coroutineOn;
	
	GameObject[] _targets;		//this will search for possible targets
	
	/// <summary>
	/// While true, ScanTargets keeps the current target and only refreshes targetDist; CheckPlayer
	/// and ScanTargets set it when they pick a target.
	/// </summary>
	bool targetLocked;
	/// <summary>
	/// Squared distance to the target. IsVisual refreshes it every 0.2 seconds through
	/// CalculateTDist; ScanTargets and CheckPlayer also write it in between.
	/// </summary>
	float targetDist;
	public Transform _targetTrans;
	public float setspeed;
	Transform _zombiwp;	//just so we don't set the same target twice... for dynamic worlds.
	
	Astar_algorithm _astar;
	/// <summary>
	/// Path last returned by ExecuteAstar; null means no path, and Walk and Hide then stop
	/// following it.
	/// </summary>
	public List<Transform> _waypoints;	//this is a nodelist
	int indx;	//this is a node index. Since this AI moves from waypoint to waypoint this index keeps track of what 
				//waypoint are we currently checking out
	bool coroutineRunning;
	public LayerMask lmask;         //collision mask so that linecast only checks for collisions against certain layers, for optimization.
	bool visualLeft;				//holds visual left wtih or without obsticles infront
	bool visualRight;				//Same thing except for right
	//particles and bullets and such...
	public Transform shotLine;		//position of particle effect
	public GameObject bulTrail;		//particle effect object
	/// <summary>
	/// Gate Charge checks before starting a shot; it is cleared while an Invoke of SetShoot is
	/// pending, so Charge does not schedule another on every tick.
	/// </summary>
	public bool startShooting = true;
	/// <summary>
	/// Speed saved before Attack or Hide set speed to 0, and restored when they end.
	/// </summary>
	float oldSpeed;
	float oldAnimSpeed;
	float firingSpeed;
	AudioSource aSource;
	public Transform _gun;
	public Transform curHideWP;								//the hide position the AI is currently heading
	/// <summary>
	/// Set while a hide is being pursued or occupied, so LocateHide does not pick a second one.
	/// </summary>
	bool goingHide;
	public int hideProb;
	public int hitHideProb;										//this is to either locate a hide position or not
	public Transform escLoc;									//escape position
	private Transform lastHide;									//holds the info for what hide was used last
	bool gotVisual;
	/// <summary>
	/// Point IsVisual linecasts to. It is usually the target, but during Hide it is the hide point
	/// and during Escape the escape point, so gotVisual means a clear line to that point.
	/// </summary>
	Transform visTarget;
	public LayerMask groundMask;								//floor collision mask, for crawling
	//------------------------------
	[HideInInspector]
	public bool isFiring;
	protected List<Transform> waypoint;		//used if there are static targets to move to
    protected List<Transform> waypointPanic;
    int hitState;
	protected GameObject [] zombiWP;		//if we look for target we want to avoid taking any targets that are not being tarckked already
	protected Transform _player;				//I use this a lot in childs because it will be constantly updated
	protected Transform _transform;			//cached transform
	protected CharacterController _controller;	//Physics just look better with a charachter controller	
	public Animator _animator;
	protected Vector3 moveDirection;			//Just using reference in case character controller doesn't work
	protected float velocity;					//used by SmoothDampAngle when rotating towards the target
	
	/// <summary>
	/// Current state method. Update2 calls it, and a null value leaves Update2 with nothing to do.
	/// Checks such as delFunc == Charge work because delegate equality compares the target object
	/// and the method.
	/// </summary>
	private DelFunc delFunc;
	// Using a delegate instead of booleans
	// Either had alot more bools or made a switch statement in the Update
    // Hated the extra if statements and switch statement in the Update seems like a lot to check for everytimeso i made this..
    GameObject bulObj;
    /// <summary>
    /// Scratch vector SetCrawl uses to rebuild a rotation that keeps only yaw.
    /// </summary>
    Vector3 zeroVec;

    public AudioClip[] growls;
	
	protected int index;
	protected PathScript _pathScript;
	/// <summary>
	/// What LookTarget turns toward each frame; since Update always moves along forward, changing
	/// it is how the states steer.
	/// </summary>
	Transform moveTarget;
	bool runUpdate;
    [HideInInspector]
    public bool isHiding;
    [HideInInspector]
    public static int destroyedFence;
    bool followingPlayer;
    /// <summary>
    /// Objects tagged node; TakingDamage switches waypoints to these when the AI panics.
    /// </summary>
    GameObject[] nodes;
    /// <summary>
    /// Random destinations for Idle; these are the objects tagged friend target, or the nodes when
    /// none carry that tag.
    /// </summary>
    GameObject[] waypoints;
    /// <summary>
    /// Waypoint chosen by the last random pick in Idle; GoingtoWP and Walk head for it when not
    /// following the target.
    /// </summary>
    GameObject lastWP;
    BPHealthZpmbie bpzombie;
    [HideInInspector]
    public float shootMaxRange = 2500f;
    Vector3 shootTarget = Vector3.zero;
    /// <summary>
    /// Guards SetPanicSpeed(bool) so that repeated calls do not start extra blends.
    /// </summary>
    bool panicSpeed;
    /// <summary>
    /// Extra speed added to baseSpeed while panicking; SetPanicSpeed(float, float) randomizes it.
    /// </summary>
    float paniSpdFloat;

    string attackType;

    /// <summary>
    /// Time.time after which Idle may pick another waypoint; 0 means no waiting.
    /// </summary>
    float idleTime;
    /// <summary>
    /// Speed without the panic boost; SetPanicSpeed(false) blends back to it.
    /// </summary>
    float baseSpeed;

    float playerDistance;
    /// <summary>
    /// Kept so that StopCoroutine can stop exactly the UpdateTrack instance that was started.
    /// </summary>
    IEnumerator aStartCR;

    bool isDead;
    LEVELCNTRL lvlCntrl;

    /// <summary>
    /// Time.time at which Update lands the next melee hit; attackRate then spaces hits 1.3 seconds
    /// apart.
    /// </summary>
    float attackTime;
    bool attacking;
    /// <summary>
    /// Shared by the burst loops in Firing: set while the state is not Charge, so that on return
    /// the burst waits one second and restarts its timer.
    /// </summary>
    bool enemyLost;

    //init parameters

    int retaliationRadiusSqr = 1;
    /// <summary>
    /// Used as Random.Range(0, escapeProb) == 0, so 9999999 makes escaping almost never happen
    /// until SetEscapeProbability lowers it.
    /// </summary>
    int escapeProb = 9999999;
    /// <summary>
    /// 1 makes the fight roll in TakingDamage always succeed.
    /// </summary>
    int fightProba = 1;
    /// <summary>
    /// Bounds of the random idle pause in Idle; TakingDamage sets maxIdleTime to 0, which switches
    /// the pause off.
    /// </summary>
    float minIdleTime = 3;
    float maxIdleTime = 7;
    /// <summary>
    /// Charge calls SetShoot directly only when this is 0; any other value, such as 1 here or -1
    /// after a burst starts, routes it through a one-second Invoke.
    /// </summary>
    int shootDelay = 1;
    float attackRate = 1.3f;
    /// <summary>
    /// Bounds in squared units for rangeOfSight when FollowPlayer(false) re-randomizes it;
    /// SetRangeOfSightSqr overwrites them.
    /// </summary>
    float maxSight = 900;
    float minSight = 500;

    //////////////////////////////////////
    /// AWAKE
    /// ////////////////////////////////
	void Awake()
	{
		// Cached in Awake so that Start and the rest of the class can use them.
		_animator = GetComponent<Animator>();
		_transform = GetComponent<Transform>();
	}

    //////////////////////////////////////
    /// START
    /// ////////////////////////////////
	// Use this for initialization
	void Start ()
    {
        _target = null;
        WPEscapes = GameObject.FindGameObjectsWithTag("wpEscape");
        aSource = GetComponent<AudioSource>();

        // Requires an object named Player in the scene; the player transform is used by
        // CheckPlayer and by the shot damage in Firing.
        _player = GameObject.Find("Player").GetComponent<Transform>();

        bpzombie = GetComponent<BPHealthZpmbie>();

        startShooting = true;



        /////////
        
        _astar = GetComponent<Astar_algorithm>();
		targetLocked = false;
		
	
        // Initial state; nothing runs it until OnCreate starts the Update2 invoke.
        delFunc = Idle;


        coroutineRunning = false;
        gotVisual = true;
        firingSpeed = 0f;
        _animator.SetFloat("runType", UnityEngine.Random.Range(0f, 1f));
        _animator.SetFloat("speed", UnityEngine.Random.Range(0f, 2f));

        zeroVec = Vector3.zero;
        _controller = GetComponent<CharacterController>();
        // The controller and, below, the animator stay off until OnCreate enables them.
        _controller.enabled = false;
        zombiWP = null;
        oldSpeed = speed;

        paniSpdFloat = 1f;

        _animator.enabled = false;
        aStartCR = null;
        lvlCntrl = GameObject.Find("Game Manager").GetComponent<LEVELCNTRL>();
    }

    void OnEnable()
    {
    }


    void OnDisable()
    {
        // Removing a handler that is not subscribed does nothing on a C# event, so this and the
        // removal in OnDestroy2 can both run.
        RelayEvents.ShotHit -= TakingDamage;
        
    }

    //////////////////////////////////////
    /// ONDESTROY
    /// ////////////////////////////////
    public void OnDestroy2()
    {
        // Puts the AI into an inert state: invokes and coroutines stop, flags and targets are
        // cleared, the reserved hide is released, a pickup may drop, and the gun is hidden after a
        // delay. isDead makes TakingDamage ignore further hits.
        isDead = true;
        // Stops the repeating Update2, IsVisual, CheckPlayer and PlayGrowl invokes, as well as any
        // pending SetShoot or SetEscape.
        CancelInvoke();

       
        speed = 0;

        delFunc = Idle;
        // HideGun is started further down, after this call, so it is not stopped with the others.
        StopAllCoroutines();
        coroutineRunning = false;
        speed = 0.0f;
        _waypoints = null;
        gotVisual = false;
        followingPlayer = false;
        targetLocked = false;
        panicSpeed = false;
        rangeOfSight = 9;
        
        idleOn = true;
        idleTimeSet = false;
        NullTarget();
        RelayEvents.ShotHit -= TakingDamage;
        if (curHideWP != null)
        {
            // takenHides is shared through Mutilator.Instance; removing the entry lets other AIs
            // pick this hide again.
            Mutilator.Instance.takenHides.Remove(curHideWP);
        }

        // Random.Range with int arguments excludes the maximum, so Range(0, n) == 0 is a 1-in-n
        // chance: with ammo drops on and enemyDeaths above giveAmmoDeaths, a 1-in-2 roll drops an
        // ammo box and resets the counter; otherwise a 1-in-ammoProb roll drops a grenade box.
        if (lvlCntrl.giveAmmo)
        {
            if (lvlCntrl.enemyDeaths > lvlCntrl.giveAmmoDeaths && UnityEngine.Random.Range(0, 2) == 0)
            {
                lvlCntrl.enemyDeaths = 0;
                ObjectPoolController.Instance.GiveAmmobox(_transform.position + Vector3.up);
            }
            else if(lvlCntrl.giveAmmo && UnityEngine.Random.Range(0, lvlCntrl.ammoProb) == 0)
            {
                ObjectPoolController.Instance.GiveGrenadebox(_transform.position + Vector3.up*0.5f);
            }

        }
        else if (lvlCntrl.giveGrens && UnityEngine.Random.Range(0, lvlCntrl.ammoProb) == 0)
        {
            ObjectPoolController.Instance.GiveGrenadebox(_transform.position + Vector3.up*0.5f);
        }


        // The switch in HideGun reads _gunn only after its 2.5-second wait.
        if (_gunn != curGun.none)
        {
            StartCoroutine(HideGun());
        }
        _animator.SetBool("m60Shoot", false);
        _animator.SetBool("pistolShoot", false);

        // Restores the delay so that the first SetShoot after the next OnCreate again goes through
        // the one-second Invoke.
        shootDelay = 1;
        attacking = false;
        enemyLost = false;
        _animator.SetBool(ATTACK_HAND_PARAM, false);
    }

    /// <summary>
    /// After 2.5 seconds, deactivates the held weapon object and clears the firing flags; a value
    /// of none, shotGun, pistol or grenade matches no case and changes nothing.
    /// </summary>
    IEnumerator HideGun()
    {
        yield return new WaitForSeconds(2.5f);

        switch (_gunn)
        {
            case curGun.m60:
                _gunn = curGun.none;
                isFiring = false;
                startShooting = true;
                m60weapon.SetActive(false);
                break;
            case curGun.ak47:
                _gunn = curGun.none;
                isFiring = false;
                startShooting = true;
                ak47weapon.SetActive(false);
                break;
            case curGun.rocket:
                _gunn = curGun.none;
                isFiring = false;
                startShooting = true;
                rocketweapon.SetActive(false);
                break;
        }
        
    }

    /// <summary>
    /// Activates the AI: enables the animator and controller, subscribes to shot events, sets the
    /// speeds from speedMov, gathers waypoints, starts the 0.2-second state and visibility invokes
    /// and picks a first target.
    /// </summary>
    public void OnCreate(float speedMov, int kills)
    {
        isDead = false;

        if (!_animator.enabled)
        {
            _animator.enabled = true;

        }

        // Paired with the removals in OnDisable and OnDestroy2.
        RelayEvents.ShotHit += TakingDamage;
        _controller.enabled = true;
        
        _animator.SetFloat("runType", UnityEngine.Random.Range(0f, 1f));
        speed = speedMov;
        oldSpeed = speed;
        baseSpeed = speed;
        _animator.SetFloat("speed", speed);

        // For example, a speedMov of 2 gives a turn speed cap of 200 degrees per second.
        maxRotSpeed = speed * 100;

        // Idle picks random destinations from waypoints; when nothing is tagged friend target, the
        // nodes are used instead.
        nodes = GameObject.FindGameObjectsWithTag("node");
        
        waypoints = GameObject.FindGameObjectsWithTag("friend target");
        if (waypoints.Length == 0)
        {
            waypoints = nodes;
        }

        //-------optmization
        InvokeRepeating("Update2", 0.2f, 0.2f);
        InvokeRepeating("IsVisual", 0.2f, 0.2f);
        // CheckPlayer is scheduled only if more than one target exists when OnCreate runs.
        if (CivilianMngr.Instance._targets.Count > 1)
        {
            InvokeRepeating("CheckPlayer", 3f, 2f);
        }

        
        StartCoroutine(PlayGrowl());
        InvokeRepeating("PlayGrowl", 1f, UnityEngine.Random.Range(10, 20));

        // Picks the first target right away instead of waiting for the first Idle tick.
        ScanTargets();
    }

    //called throught retaliation
    public void TakingDamage(Vector3 p)
    {
        // Handler for RelayEvents.ShotHit with the hit point p. An AI whose sight was widened to
        // 50000 or more, by fighting or following, no longer reacts.
        if (!isDead && rangeOfSight < 9999f)
        {
            // retaliationRadiusSqr is compared with a squared distance, so the default 1 reacts
            // only to hits within 1 unit.
            if ((p - _transform.position).sqrMagnitude < retaliationRadiusSqr)
            {

                // A 1-in-escapeProb roll schedules SetEscape after 0.3 seconds and skips the rest.
                if (UnityEngine.Random.Range(0, escapeProb) == 0)
                {
                    Invoke("SetEscape", 0.3f);
                    return;
                }
                // Zeroing both makes Idle skip its idle pause: idleTime is already past, and
                // maxIdleTime 0 stops a new pause from being set.
                idleTime = 0f;
                maxIdleTime = 0f;

                
                // A 1-in-fightProba roll widens sight so the AI sees and charges its target;
                // otherwise it panics, speeding up and roaming the nodes.
                if (UnityEngine.Random.Range(0, fightProba) == 0)
                {
                    AdjustRangeOfSight();
                }
                else
                {
                    waypoints = nodes;
                    SetPanicSpeed(true);
                }
            }


        }
    }

    //called in stressmngr
    public void SetHealth(float multiplier)
    {
        bpzombie.AdjustHealth(multiplier);

    }

    /// <summary>
    /// The int overload of Random.Range excludes rangeMax, so (500, 900) yields 500 to 899 in
    /// squared units, about 22 to 30 units.
    /// </summary>
    public void SetRangeOfSightSqr(int rangeMin, int rangeMax)
    {
        maxSight = rangeMax;
        minSight = rangeMin;
        rangeOfSight = UnityEngine.Random.Range(rangeMin, rangeMax);
    }

    /// <summary>
    /// The first switch activates the object only for m60, ak47 or rocket; any other value leaves
    /// _gunn unchanged, so the second switch configures whichever gun was already set. All three
    /// guns get the same rate and jitter.
    /// </summary>
    public void SetGun(curGun weapon)
    {
        switch (weapon)
        {
            case curGun.m60:
                m60weapon.SetActive(true);
                _gunn = weapon;
                break;
            case curGun.ak47:
                ak47weapon.SetActive(true);
                _gunn = weapon;
                break;
            case curGun.rocket:
                rocketweapon.SetActive(true);
                _gunn = weapon;
                break;
            default:
                break;
        }

        // Only the jitter values are read, by Firing; fireRate is written here.
        switch (_gunn)
        {
            case curGun.ak47:
                fireRate = 0.7f;
                minAccX = -0.5f;
                maxAccX = 0.5f;
                minAccY = -1;
                maxAccY = 1;
                break;
            case curGun.m60:
                fireRate = 0.7f;
                minAccX = -0.5f;
                maxAccX = 0.5f;
                minAccY = -1;
                maxAccY = 1;
                break;
            case curGun.rocket:
                fireRate = 0.7f;
                minAccX = -0.5f;
                maxAccX = 0.5f;
                minAccY = -1;
                maxAccY = 1;
                break;
            default:
                break;
        }
    }

    //called in CivilianMngr
    public void SetEscapeProbability(int proba)
    {
        escapeProb = proba;
    }

    //called in CivilianMngr
    public void SetFightProbability(int proba)
    {
        fightProba = proba;
    }

    //called in CivilianMngr
    public void SetRetaliationRAdiusSqr(int rad)
    {
        retaliationRadiusSqr = rad;
    }

    /// <summary>
    /// A 1-in-proba chance to start following; proba 1 always follows.
    /// </summary>
    public void SetFollowPlayer(int proba)
    {
        if (UnityEngine.Random.Range(0, proba) == 0)
        {
            FollowPlayer(true);
        }
    }


    /// <summary>
    /// Float overload, so max can be returned; the value is added to baseSpeed when panicking.
    /// </summary>
    public void SetPanicSpeed(float min, float max)
    {
        paniSpdFloat = UnityEngine.Random.Range(min, max);
    }

    //called in CivilianMngr
    public void SetIdleTime(float min, float max)
    {
        minIdleTime = min;
        maxIdleTime = max;
    }

    /// <summary>
    /// Speeds up an AI that is far from its target: only beyond 70 units is speed clamped between a
    /// distance-based floor and 10.
    /// </summary>
    public void AdjustSpeed(bool set)
    {
        if (set && _targetTrans)
        {
            float tDist = Vector3.Distance(_transform.position, _targetTrans.position);



            if (tDist > 70f)
            {
                // The floor is 2 × tDist / 70, capped at 3.5; at 105 units it is 3, so a speed of
                // 2 rises to 3 while a speed of 5 stays 5.
                speed = Mathf.Clamp(speed, Mathf.Clamp(2f * tDist / 70f, 0f, 3.5f), 10f);
                baseSpeed = speed;
                maxRotSpeed = speed * 100;
                _animator.SetFloat("speed", speed);
            }
        }
    }

    /// <summary>
    /// followingPlayer makes Idle and Walk track _targetTrans with A* instead of wandering to
    /// random waypoints; the guards make repeated calls with the same argument do nothing.
    /// </summary>
    public void FollowPlayer(bool follow)
    {
        //-------Starts to follow player if followingPlayer is true and AI isn't already following the player.
        if (follow && !followingPlayer)
        {
            
            followingPlayer = true;
            SetPanicSpeed(true);
            rangeOfSight = 999999;
            
        }
        //-------If 'follow' parameter is false walk normally.
        else if ((!follow && followingPlayer))
        {

            followingPlayer = false;
            SetPanicSpeed(false);
            // Float overload, so any value from minSight to maxSight can be drawn.
            rangeOfSight = UnityEngine.Random.Range(minSight, maxSight);
            
        }
        
    }

    /// <summary>
    /// Blends to baseSpeed plus the panic boost, capped at 6, or back to baseSpeed: with baseSpeed
    /// 2 and paniSpdFloat 1 the target is 3.
    /// </summary>
    public void SetPanicSpeed(bool set)
    {
        if (set && !panicSpeed)
        {
            StartCoroutine(BlendSpeedChange(Mathf.Clamp(baseSpeed + paniSpdFloat, 0, 6)));
            panicSpeed = true;
        }
        else if (!set && panicSpeed)
        {
            StartCoroutine(BlendSpeedChange(baseSpeed));
            panicSpeed = false;
        }
           
    }

    /// <summary>
    /// Lerps speed, the turn cap and the animator's speed from the animator's current value to
    /// newSpeed over about 20 steps of 0.05, one every 0.025 seconds or the next frame, so about
    /// half a second.
    /// </summary>
    IEnumerator BlendSpeedChange(float newSpeed)
    {
        float old = _animator.GetFloat("speed");

        float j = 0f;
        // Floating-point sums of 0.05 may land slightly past 1; Lerp clamps its factor, so the
        // last step still ends on newSpeed.
        while (j < 1f)
        {
            j += 0.05f;
            float curSpeed = Mathf.Lerp(old, newSpeed, j);
            speed = curSpeed;
            maxRotSpeed = Mathf.Clamp(speed * 100, 100f, 300f);
            _animator.SetFloat("speed", curSpeed);
            yield return new WaitForSeconds(0.025f);
        }
    }

    public void NullTarget()
    {
        _target = null;
        _targetTrans = null;
    }

    /// <summary>
    /// Clearing delFunc leaves Update2 with nothing to run, and CancelInvoke also stops Update2,
    /// IsVisual and the other invokes.
    /// </summary>
    public void NullTargetGameEnd()
    {
        _target = null;
        _targetTrans = null;
        delFunc = null;
        CancelInvoke();
        StopAllCoroutines();
    }

    /// <summary>
    /// 50000 squared units is about 224 units of sight; being above 9999, it also makes
    /// TakingDamage ignore later hits.
    /// </summary>
    public void AdjustRangeOfSight()
    {
        rangeOfSight = 50000f;
    }

	// Go to next position in our path calculation
	protected void NextIndex(List<Transform> wayp)
	{
        // Pre-increments, so with Count 3 the index goes 1, 2, then wraps to 0.
        if (++index == wayp.Count)				//if we go the max index, loop back to 0
		{
			index = 0;
		}
	
	}
	
	
	void Move(Transform target)	
	{
        _controller.SimpleMove(_transform.forward * speed);
	}
	
	/// <summary>
	/// Turns only the yaw toward trans, keeping pitch and roll. SmoothDampAngle takes the short way
	/// round (350 to 10 degrees turns 20), and velocity carries its state from frame to frame.
	/// </summary>
	void LookTarget( Transform trans)
	{
        if (trans != null)
        {
            Vector3 lookTarget = Quaternion.LookRotation(trans.position - _transform.position).eulerAngles;
		
			Vector3 objRot = _transform.rotation.eulerAngles;
			
			// This is the SmoothDampAngle overload that uses Time.deltaTime, so the turn is
			// frame-rate independent.
			_transform.rotation = Quaternion.Euler(objRot.x, Mathf.SmoothDampAngle(objRot.y, lookTarget.y, 
				ref velocity, minTime, maxRotSpeed), objRot.z);
        }
	}
	
	void Update()
	{		
		//for now just put this in update, decided to make it stop on destination at all time.
		if (!idleOn)
		{
			// SimpleMove applies gravity and ignores the vertical part of the vector, so this
			// walks along forward at speed units per second.
			_controller.SimpleMove(_transform.forward * speed);
            LookTarget(moveTarget);
            //ADDDAMAGE

            if (attacking)
            {
                // The first hit lands 0.5 seconds after Charge or Crawl enters Attack; later hits
                // follow every attackRate seconds while attacking stays set.
                if (Time.time > attackTime)
                {
                    // Any target not named Player must carry an AICivilian component; it takes 7
                    // per hit.
                    if (_target != null && _target.name != "Player")
                    {
                        _target.GetComponent<AICivilian>().Damage(7);
                        // Range(0, 5) yields 0 to 4, so hits needs at least five clips.
                        aSource.PlayOneShot(hits[UnityEngine.Random.Range(0, 5)]);
                    }
                    else if (_target != null && _target.name == "Player" && Vector3.Distance(_target.transform.position, _transform.position) < 3)
                    {
                        _target.GetComponent<PlayerManager>().InjectDamage(_transform.position, 10);
                        aSource.PlayOneShot(hits[UnityEngine.Random.Range(0, 5)]);
                    }
                    attackTime = Time.time + attackRate;
                }
            }
        }
        
	}

    /// <summary>
    /// Runs the current state at the 0.2-second invoke rate.
    /// </summary>
    void Update2()
    {
        if (delFunc != null)
        {
            delFunc();
        }
    }
    
    /// <summary>
    /// Rest state: rescans when the target is gone, charges when the target is seen, and otherwise
    /// picks a path toward the target (when following) or toward a random waypoint once the idle
    /// pause is over.
    /// </summary>
    void Idle 	()
    {
        // When no targets exist at all, this falls through with a null target, and the waypoint
        // search below is skipped.
        if (_target == null && CivilianMngr.Instance._targets.Count > 0)
        {
            targetLocked = false;
            ScanTargets();
            return;
        }
        
        //------GOT VISUAL ON TARGET
        if (gotVisual)
        {
            // Tracking is stopped before charging, because Charge steers straight at the target.
            if (coroutineRunning)
            {
                StopCoroutine(aStartCR);
                coroutineRunning = false;
            }
            _animator.SetBool("Idle", false);
            idleOn = false;
            idleTimeSet = false;
            
            FollowPlayer(true);
            SetCharge();
        }
        //--------NO VISUAL ON TARGET
        else
        {
            //--------LOCATE IDLE TIME
            if (maxIdleTime != 0 && !idleTimeSet)
            {
                // The pause lasts from minIdleTime to maxIdleTime seconds and is set once per idle
                // period.
                idleTime = Time.time + UnityEngine.Random.Range(minIdleTime, maxIdleTime);
                idleTimeSet = true;
            }

            //--------LOOK FOR WAYPOINTS TO TRAVEL TO
            if (!coroutineRunning)
            {
                // The waypoint search runs only when no tracking coroutine is alive, so an ongoing
                // A* track is not replaced.
                if (_target != null)
                {
                    if (followingPlayer)
                    {
                        // StartCoroutine runs UpdateTrack up to its first yield at once, so
                        // _waypoints is already filled when the path check at the end of Idle runs
                        // in the same call.
                        aStartCR = UpdateTrack(_targetTrans);
                        StartCoroutine(aStartCR);
                    }
                    else if (Time.time > idleTime)
                    {
                        // Cleared so that the next idle period draws a new pause.
                        idleTimeSet = false;

                        int ind;
                        int breakInc = 0;

                        // Rerolls to avoid repeating lastWPint, giving up after 100 tries; with
                        // one waypoint the loop condition is false, so index 0 is accepted. With
                        // three waypoints and a last pick of 1, only 0 or 2 ends the loop.
                        do
                        {
                            ind = UnityEngine.Random.Range(0, waypoints.Length);
                            breakInc++;
                            if (breakInc > 99)
                            {
                                break;
                            }
                        }
                        while (ind == lastWPint && waypoints.Length > 1);
                        lastWPint = ind;
                        lastWP = waypoints[ind];
                        
                        if (lastWP!= null)
                        {
                            
                                // With no blocking collider on the lmask layers between the
                                // waypoint and a point 1 unit above the AI, it walks straight
                                // there through GoingtoWP without A*.
                                if (!Physics.Linecast(lastWP.transform.position, _transform.position + Vector3.up, lmask.value))
                                {
                                    idleOn = false;
                                    _animator.SetBool("Idle", false);
                                    _animator.SetBool("Moving", true);
                                    moveTarget = lastWP.transform;
                                    SetGoToWP();
                                    return;
                                }

                        }
                        // Out of clear line, A* is started toward lastWP, which Walk then follows.
                        aStartCR = UpdateTrack(lastWP.transform);
                        StartCoroutine(aStartCR);
                        
                    }

                }
            }

            //-------set moving after standing around for a while.. just mixing up stuff so we don't get stuck AI "bug"
            if (_waypoints != null && indx < _waypoints.Count)
            {
                // A path is available, from the tracker just started or an earlier one, so Walk
                // takes over; otherwise the idle animation is set once.
                _animator.SetBool("Idle", false);
                idleOn = false;
                SetWalk();
            }
            else if (!idleOn)
            {
                _animator.SetBool("Idle", true);
                idleOn = true;
            }
        }
    }
    /// <summary>
    /// Straight-line travel to lastWP: charges if the target is seen, idles on arrival, and hands
    /// over to Walk, which starts A*, once the straight line is blocked.
    /// </summary>
    void GoingtoWP()
    {
        if (_target == null)
        {
            _animator.SetBool("Moving", false);
            targetLocked = false;
            FollowPlayer(false);
            ScanTargets();
            SetIdle();
            return;
        }

        if (gotVisual)
        {
            FollowPlayer(true);
            SetCharge();
            return;
        }
        // Vector3.Distance, so range is in real units here.
        if (Vector3.Distance(_transform.position, moveTarget.position) < range)
        {
            SetIdle();
            return;
        }

        // The same linecast Idle used to choose straight travel; once it hits something, path
        // following takes over.
        if (Physics.Linecast(lastWP.transform.position, _transform.position + Vector3.up, lmask.value))
        {
            SetWalk();
        }
    }

    /// <summary>
    /// Follows _waypoints toward the target or lastWP. It starts a tracker if none runs, charges on
    /// sight, switches to straight travel when lastWP is in clear line again, and idles once the
    /// path is used up or missing.
    /// </summary>
    void Walk()
    {
        if (_target == null)
        {
            _animator.SetBool("Moving", false);
            targetLocked = false;
            FollowPlayer(false);
            ScanTargets();
            SetIdle();
            return;
        }

        // UpdateTrack resets indx to 0 with each new path, so following starts over at the first
        // node of the fresh path every half second.
        if (!coroutineRunning && followingPlayer)
        {
            aStartCR = UpdateTrack(_targetTrans);
            StartCoroutine(aStartCR);
        }else if (!coroutineRunning && !followingPlayer && lastWP != null)
        {
            aStartCR = UpdateTrack(lastWP.transform);
            StartCoroutine(aStartCR);
        }

        if (gotVisual)
        {
            if (coroutineRunning)
            {
                StopCoroutine(aStartCR);
                coroutineRunning = false;
            }
            FollowPlayer(true);
            SetCharge();
        }
        else if (_waypoints != null && indx < _waypoints.Count)
        {

            // Back in clear line to lastWP, so the tracker is stopped and GoingtoWP steers
            // straight at it.
            if (!followingPlayer && lastWP != null && !Physics.Linecast(lastWP.transform.position, _transform.position + Vector3.up, lmask.value))
            {

                moveTarget = lastWP.transform;
                if (coroutineRunning)
                {
                    StopCoroutine(aStartCR);
                    coroutineRunning = false;
                }
                delFunc = GoingtoWP;
                return;
            }

            // After the last node indx equals Count, so the next tick takes the else branch and
            // idles unless UpdateTrack has delivered a new path first.
            if (Vector3.Distance(_transform.position, moveTarget.position) < range)
            {
                //------
                indx++;
                if (indx < _waypoints.Count)
                {
                    moveTarget = _waypoints[indx];
                }
            }

        }
        else
        {
            // Used-up or missing path: tracking and following are dropped and the AI rests.
            if (coroutineRunning)
            {
                StopCoroutine(aStartCR);
                coroutineRunning = false;
            }
            if (followingPlayer)
            {
                FollowPlayer(false);
            }
            SetIdle();

        }
    }

    /// <summary>
    /// Runs to escLoc along the path, heading straight at it whenever it is visible, and removes
    /// this AI once it arrives.
    /// </summary>
    void Escape()
    {
        if (gotVisual)
        {
            moveTarget = escLoc;
        }

        // Steps along the path only while nodes remain; once visible, moveTarget is escLoc and
        // this distance check compares against it.
        if (_waypoints != null && indx < _waypoints.Count && Vector3.Distance(_transform.position, moveTarget.position) < range)
        {
            indx++;
            if (indx < _waypoints.Count)
            {
                moveTarget = _waypoints[indx];
            }
        }

        // Arrival is reported through RelayEvents with ReachedEndPoint before the object is
        // destroyed.
        if (Vector3.Distance(_transform.position, escLoc.position) < range)
        {
            RelayEvents.RelayEnemyRemoved(RelayEvents.CurrentEvent.ReachedEndPoint, _transform, 0);

            // Destroy takes effect at the end of the frame, so the following line still runs.
            Destroy(gameObject);
            delFunc = null;

        }

    }

    /// <summary>
    /// Recomputes the A* path to tgt every astarWait while tgt exists; the guard stops a second
    /// tracker from starting.
    /// </summary>
    IEnumerator UpdateTrack(Transform tgt)
    {
        if (coroutineRunning)
        {
            yield break;
        }
        coroutineRunning = true;

        // A destroyed Transform compares as false, so the loop ends when tgt is destroyed.
        while (tgt)
        {

            // Each pass replaces the whole path and restarts at node 0, which Walk and Hide then
            // step through.
            _waypoints = _astar.ExecuteAstar(tgt);

            indx = 0;

            if (_waypoints != null)
            {
                moveTarget = _waypoints[0];
            }
            yield return astarWait;
        }
    }

    /// <summary>
    /// Runs at the target: falls back to Walk without sight, starts gun bursts within the shooting
    /// band, and switches to melee Attack when close enough.
    /// </summary>
    void Charge()
    {
        //-------ENEMY DIED
        if (_target == null)
        {
            _animator.SetBool("Moving", false);
            targetLocked = false;
            FollowPlayer(false);
            ScanTargets();
            SetIdle();
            return;
        }

        //-------SET WALK IF NO VISUAL
        if (!gotVisual)
        {
            
            SetWalk();
            return;
        }
        //---------START SHOOTING
        if (_gunn != curGun.none)
        { if (startShooting && !isFiring)
            {
                // Squared band of 18 to 2500, about 4 to 50 units.
                if (targetDist > shootDist && targetDist < shootMaxRange)
                {
                    // A delay of 0 is set by SetShoot while the AI is taking a hit, so the retry
                    // happens on this tick instead of after another second.
                    if (shootDelay == 0)
                    {
                        SetShoot();
                    }
                    else
                    {
                        // startShooting is cleared so that later ticks do not stack more invokes
                        // before SetShoot runs.
                        Invoke("SetShoot", 1f);
                        startShooting = false;
                    }
                }
            }
        }
        // Movement stops and the hand attack starts; Update lands the first hit 0.5 seconds later.
        if (targetDist < attackRange)
        {
            timeDelay = 0f;
            delFunc = Attack;
            attackType = ATTACK_HAND_PARAM;
            _animator.SetBool(attackType, true);
            attackTime = Time.time + 0.5f;
            attacking = true;
            oldSpeed = speed;
            speed = 0;
        }

    }

    /// <summary>
    /// Holds the melee attack. It restores speed and rescans when the target is gone, and returns
    /// to Crawl or Charge when the target moves out of reach.
    /// </summary>
    void Attack()
    {
        if (_target == null)
        {
            speed = oldSpeed;
            _animator.SetBool(attackType, false);
            targetLocked = false;
            ScanTargets();
            SetIdle();
            FollowPlayer(false);
            attacking = false;
            return;
        }

        else if (targetDist > attackRange + 2.5f)
        {
            // The gap between entering at 2 and leaving at 4.5 (squared) keeps the AI from
            // flickering between attacking and chasing. The cast is needed because the conditional
            // operator cannot infer a type from two method groups.
            delFunc = attackType == ATTACK_BIT_PARAM ? (DelFunc)Crawl : Charge;
            _animator.SetBool(attackType, false);
            attacking = false;
            speed = oldSpeed;
            return;
        }
    }


    /// <summary>
    /// Reached from Charge, directly or through Invoke. It fires only if the AI is still charging
    /// with a gun and out of melee band; otherwise it re-arms startShooting so that Charge tries
    /// again.
    /// </summary>
    public void SetShoot()
    {
        if (delFunc == Charge && _gunn != curGun.none && targetDist > shootDist)
        {
            // While a hit reaction plays no burst starts, and a delay of 0 makes the next Charge
            // tick retry at once.
            if (bpzombie.isTakingHit)
            {
                shootDelay = 0;
                startShooting = true;
            }
            else
            {
                // A nonzero delay routes later bursts through the one-second Invoke in Charge.
                shootDelay = -1;
                timeDelay = 0f;
                startShooting = true;

                StartCoroutine(Firing());
                if (_gunn == curGun.ak47 || _gunn == curGun.m60)
                {
                    _animator.SetBool("m60Shoot", true);
                }
                else if (_gunn == curGun.rocket)
                {
                    _animator.SetBool("pistolShoot", true);
                }
                // Blocks Charge from starting another burst until ExitShooting clears it at the
                // end of Firing.
                isFiring = true;
            }
        }
        else
        {
            startShooting = true;
            
        }
    }

    IEnumerator BlendShootIn()
    {
        float j = 0f;

        while (j < 1)
        {
            j += 0.1f;

            _animator.SetLayerWeight(1, j);

            yield return new WaitForSeconds(0.03f);
        }

    }

    /// <summary>
    /// Runs one burst for the current gun: a wind-up, then shots until a random end time, paused
    /// while the state is not Charge and skipped while the target is more than 15 degrees off to
    /// the side. The switch reads _gunn once, so WeaponLost does not end a running burst.
    /// </summary>
    IEnumerator Firing()
    {
        
        float m60BurstEnd;
        float ak47BurstEnd;
        float rocketBurstEnd;
        switch (_gunn)
        {
            case curGun.m60:

                
                yield return new WaitForSeconds(1f);
                // The int overload excludes 5, so the burst lasts 3 or 4 seconds.
                m60BurstEnd = Time.time + UnityEngine.Random.Range(3, 5);
                while (_targetTrans)
                {


                    // Outside Charge the loop idles in one-second steps and marks the enemy as
                    // lost.
                    if (delFunc != Charge)
                    {
                        
                        if (!enemyLost)
                        {
                            enemyLost = true;
                        }
                        yield return new WaitForSeconds(1f);
                    }
                    else
                    {

                        // Back in Charge after a pause: the burst clock restarts and firing
                        // resumes after one more second.
                        if (enemyLost)
                        {
                            enemyLost = false;
                            m60BurstEnd = Time.time + UnityEngine.Random.Range(3, 5);
                            yield return new WaitForSeconds(1f);
                            continue;
                        }
                        else if (Time.time > m60BurstEnd)
                        {
                            // Leaves the while loop only, so ExitShooting still runs after the
                            // switch.
                            break;
                        }



                        

                
                        shootTarget = _targetTrans.position;
                        shootTarget.y = _transform.position.y;

                        // The angle is measured on the horizontal plane, since shootTarget takes
                        // this AI's height; LookTarget keeps turning during the 0.25-second wait.
                        if (Vector3.Angle(_transform.forward, shootTarget - _transform.position) > 15f)
                        {
                            yield return new WaitForSeconds(0.25f);
                        }
                        else
                        {
                            aSource.PlayOneShot(m60Fire);
                            muzzleFireM60.Emit(1);
                            // The aim vector is scaled by accuracy and then jittered by up to ±0.5
                            // along world right and ±1 along world up.
                            dir = (_targetTrans.position - aimTarget.position).normalized * accuracy + (Vector3.up * UnityEngine.Random.Range(minAccY, maxAccY) + Vector3.right * UnityEngine.Random.Range(minAccX, maxAccX));
                            ObjectPoolController.Instance.GiveBulletLineEnemy(aimTarget.position, Quaternion.LookRotation(dir));
                            RaycastHit hit;
                            // No layer mask and no length limit, so the first collider of any
                            // layer along dir decides the effect.
                            if (Physics.Raycast(aimTarget.position, dir, out hit, Mathf.Infinity))
                            {

                                // A collider on layer 9 damages the player by 1 per m60 round;
                                // layer 14 spawns blood and lowers the health of the
                                // BPHealthZpmbie on the hit object's root; layer 18 deals 3 to an
                                // AICivilian.
                                if (hit.collider.gameObject.layer == 9)
                                {
                                    _player.GetComponent<PlayerManager>().InjectDamage(_transform.position, 1);
                                }
                                else if (hit.collider.gameObject.layer == 14)
                                {
                                    ObjectPoolController.Instance.GiveGunBlood(hit.point, transform.rotation * Quaternion.Euler(180f, 0, 0), hit.collider.transform, 0);
                                    hit.transform.root.GetComponent<BPHealthZpmbie>().DecreaseHealth(1, hit.transform, 1f, transform.forward, 99);
                                }
                                else if (hit.collider.gameObject.layer == 18)
                                {
                                    hit.transform.GetComponent<AICivilian>().Damage(3);
                                }


                            }
                            // 0.2 seconds between m60 rounds.
                            yield return m60FireWait;
                        }
                    }
                }
                break;
            case curGun.ak47:
                yield return new WaitForSeconds(1f);
                // Same 3-or-4-second burst as the m60, but one round per second.
                ak47BurstEnd = Time.time + UnityEngine.Random.Range(3, 5);
                while (_targetTrans)
                {


                    if (delFunc != Charge)
                    {
                        if (!enemyLost)
                        {
                            enemyLost = true;
                        }
                        yield return new WaitForSeconds(1f);
                    }
                    else
                    {

                        if (enemyLost)
                        {
                            enemyLost = false;
                            ak47BurstEnd = Time.time + UnityEngine.Random.Range(3, 5);
                            yield return new WaitForSeconds(1f);
                            continue;
                        }
                        else if (Time.time > ak47BurstEnd)
                        {
                            break;
                        }


                        shootTarget = _targetTrans.position;
                        shootTarget.y = _transform.position.y;

                        if (Vector3.Angle(_transform.forward, shootTarget - _transform.position) > 15f)
                        {
                            yield return new WaitForSeconds(0.25f);
                        }
                        else
                        {
                            aSource.PlayOneShot(ak47Fire);
                            muzzleFireAK47.Emit(1);
                            dir = (_targetTrans.position - aimTarget.position).normalized * accuracy + (Vector3.up * UnityEngine.Random.Range(minAccY, maxAccY) + Vector3.right * UnityEngine.Random.Range(minAccX , maxAccX));
                            ObjectPoolController.Instance.GiveBulletLineEnemy(aimTarget.position, Quaternion.LookRotation(dir));
                            RaycastHit hit;
                            if (Physics.Raycast(aimTarget.position, dir, out hit, Mathf.Infinity))
                            {

                                if (hit.collider.gameObject.layer == 9)
                                {
                                    // An ak47 round that reaches layer 9 deals 3 to the player,
                                    // against 1 for the m60.
                                    _player.GetComponent<PlayerManager>().InjectDamage(_transform.position, 3);
                                }
                                else if (hit.collider.gameObject.layer == 14)
                                {
                                    ObjectPoolController.Instance.GiveGunBlood(hit.point, transform.rotation * Quaternion.Euler(180f, 0, 0), hit.collider.transform, 0);
                                    hit.transform.root.gameObject.GetComponent<BPHealthZpmbie>().DecreaseHealth(1, hit.transform, 1f, transform.forward, 99);
                                }
                                else if (hit.collider.gameObject.layer == 18)
                                {
                                    hit.transform.GetComponent<AICivilian>().Damage(3);
                                }


                            }

                            // One second between rounds, so a burst has at most about four shots.
                            yield return ak47FireWait;
                        }
                    }
                }
                break;
            case curGun.rocket:
                yield return new WaitForSeconds(2f);
                // The int overload gives a burst of 7 to 14 seconds after a two-second wind-up.
                rocketBurstEnd = Time.time + UnityEngine.Random.Range(7, 15);
                while (_targetTrans)
                {


                    if (delFunc != Charge)
                    {
                        if (!enemyLost)
                        {
                            enemyLost = true;
                        }
                        yield return new WaitForSeconds(1f);
                    }
                    else
                    {

                        if (enemyLost)
                        {
                            enemyLost = false;
                            rocketBurstEnd = Time.time + UnityEngine.Random.Range(7, 15);
                            yield return new WaitForSeconds(1f);
                            continue;
                        }
                        else if (Time.time > rocketBurstEnd)
                        {
                            break;
                        }


                        shootTarget = _targetTrans.position;
                        shootTarget.y = _transform.position.y;

                        if (Vector3.Angle(_transform.forward, shootTarget - _transform.position) > 15f)
                        {
                            yield return new WaitForSeconds(0.25f);
                        }
                        else
                        {
                            aSource.PlayOneShot(rocketFlush);
                            dir = (_targetTrans.position - aimRocket.position).normalized * accuracy + (Vector3.up * UnityEngine.Random.Range(minAccY, maxAccY) + Vector3.right * UnityEngine.Random.Range(minAccX, maxAccX));
                            // The rocket is spawned as its own object with no raycast here; its
                            // direction uses the same jitter as the guns.
                            Instantiate(rocket, aimRocket.position, Quaternion.LookRotation(dir));

                            // Five seconds between launches, so a burst launches at most three
                            // rockets.
                            yield return new WaitForSeconds(5f);
                        }
                    }
                }
                break;
        }

        // Reached when the target is gone or the burst time ran out; clearing isFiring lets Charge
        // start the next burst.
        ExitShooting();
    }

    public void ExitShooting()
    {
        _animator.SetBool("pistolShoot", false);
        _animator.SetBool("m60Shoot", false);
        
        isFiring = false;
    }

    IEnumerator BlendShootOut()
    {

        float j = 1;
        while (j > 0)
        {
            j -= 0.1f;


            _animator.SetLayerWeight(1, j);


            yield return new WaitForSeconds(0.03f);
        }
        _animator.SetBool("m60Shoot", false);
        isFiring = false;
    }

    /// <summary>
    /// Only clears _gunn: Charge stops starting bursts, while the weapon object stays active and a
    /// running Firing keeps its branch.
    /// </summary>
    public void WeaponLost()
    {
        _gunn = curGun.none;

    }

    /// <summary>
    /// Crawling state: stands still without sight, resumes at oldSpeed when the target is seen
    /// again, and switches to the bite attack in melee range.
    /// </summary>
    void Crawl()
    {


        // speed is zeroed instead of changing state, so oldSpeed keeps the crawl speed to restore.
        if (!gotVisual)
        {
            speed = 0;
        }
        else
        {
            if (speed == 0f)
            {
                speed = oldSpeed;
            }

        }



        // Attack later returns to Crawl because attackType is the bite parameter.
        if (targetDist < attackRange)
        {
            timeDelay = 0f;
            delFunc = Attack;
            attackType = ATTACK_BIT_PARAM;
            _animator.SetBool(attackType, true);
            oldSpeed = speed;
        }


    }
    

    /// <summary>
    /// Goes back to Idle and stops path tracking; the Idle and Moving animator flags are left for
    /// the states to set.
    /// </summary>
    public void SetIdle()
    {
        targetLocked = false;
        delFunc = Idle;
        moveTarget = null;

        if (coroutineRunning)
        {
            StopCoroutine(aStartCR);
            coroutineRunning = false;
        }
    }

    public void SetGoToWP()
    {
        _animator.SetBool("Moving", true);
        delFunc = GoingtoWP;
    }

    public void SetWalk()
    {
        _animator.SetBool("Moving", true);
        delFunc = Walk;
    }

    /// <summary>
    /// Points sight and steering back at the target and re-arms shooting, which Hide, Walk and Idle
    /// rely on after they change visTarget or moveTarget.
    /// </summary>
    public void SetCharge()
    {
        _animator.SetBool("Moving", true);
        delFunc = Charge;
        timeDelay = 0f;
        startShooting = true;
        visTarget = _targetTrans;
        moveTarget = _targetTrans;


    }

    /// <summary>
    /// Switches to fleeing to a random escape point that A* can reach, from Charge, Walk, Idle,
    /// GoingtoWP or Hide only.
    /// </summary>
    public void SetEscape()
    {
        Debug.Log("Trying to escape");
        if (WPEscapes.Length > 0)
        {

            if (delFunc == Charge || delFunc == Walk || delFunc == Idle || delFunc == GoingtoWP || delFunc == Hide)
            {

                int inc = 0;
                Transform rndWP;

                // Draws random escape points until A* returns a path.
                do
                {
                    rndWP = WPEscapes[UnityEngine.Random.Range(0, WPEscapes.Length)].transform;
                    _waypoints = _astar.ExecuteAstar(rndWP);
                    inc++;
                    // After 30 failed tries it returns with the current state unchanged.
                    if (inc == 30)
                    {
                        return;
                    }
                }
                while (_waypoints == null);
                escLoc = rndWP;

                rangeOfSight = 999999;
                // IsVisual now tests the escape point, so Escape heads straight at it whenever the
                // line is clear, and the huge sight range keeps distance from blocking that.
                visTarget = rndWP;
                idleOn = false;
                if (coroutineRunning)
                {
                    StopCoroutine(aStartCR);
                    coroutineRunning = false;
                }
                _animator.SetBool("Idle", false);
                _animator.SetBool("Moving", true);
                moveTarget = _waypoints[0];
                delFunc = Escape;
                _animator.SetTrigger("escape");
                SetPanicSpeed(true);
                if (curHideWP != null)
                {
                    Mutilator.Instance.takenHides.Remove(curHideWP);
                }
            }
            else
            {
                Debug.LogWarning("Could not set escaping.");
            }
        }
        else
        {
            Debug.LogWarning("Could not set escaping.");
        }
    }

    /// <summary>
    /// Switches to crawling once: the Crawl animator flag blocks repeat calls, tracking stops, and
    /// the body starts aligning to the ground.
    /// </summary>
    public void SetCrawl()
    {
            if (!_animator.GetBool("Crawl"))
            {
                if (coroutineRunning)
                {
                    StopCoroutine(aStartCR);
                    coroutineRunning = false;
                }
                // AdjustCrawl loops without end, so only StopAllCoroutines, in OnDestroy2 or
                // NullTargetGameEnd, ends it.
                StartCoroutine(AdjustCrawl());
                delFunc = Crawl;
                visTarget = _targetTrans;
                moveTarget = _targetTrans;

                // Keeps only the yaw, so pitch and roll start from level before AdjustCrawl tilts
                // the body.
                zeroVec.y = _transform.rotation.eulerAngles.y;
                _transform.rotation = Quaternion.Euler(zeroVec);
                _animator.SetBool("Crawl", true);
            }
    }

    /// <summary>
    /// Every 0.07 seconds, tilts the body toward the surface normal below, on the groundMask
    /// layers, while keeping its heading.
    /// </summary>
    IEnumerator AdjustCrawl()
    {
        while (true)
        {
            RaycastHit hit;
            if (Physics.Raycast(_transform.position, -Vector3.up, out hit, Mathf.Infinity, groundMask))
            {
                Quaternion surf = Quaternion.FromToRotation(Vector3.up, hit.normal);
                // FromToRotation tilts up onto the normal, and yaw is applied first; slerping
                // halfway each step closes half of the remaining gap, so a 20-degree slope is
                // matched to within about 1 degree after five steps.
                Quaternion newRot = surf * Quaternion.AngleAxis(transform.rotation.eulerAngles.y, Vector3.up);
                _transform.rotation = Quaternion.Slerp(transform.rotation, newRot, 0.5f);
            }
            yield return adjCrawlWait;
        }
    }
    
    public void SetCrawling()
    {
        _animator.SetBool("crawling", true);
    }
    


    IEnumerator LerpShooting()
    {
        float fireAnimSpd;
        float i;


        if (firingSpeed == 0f)
        {
            fireAnimSpd = 0f;
        }
        else
        {
            fireAnimSpd = firingSpeed + 0.5f;
        }

        i = oldAnimSpeed;



        float j = ((oldAnimSpeed - fireAnimSpd)) / 40f;
        while (i > fireAnimSpd)
        {
            i -= j;
            _animator.SetFloat("speed", i);
            yield return lerpShotMoveWait;
        }

        _animator.SetFloat("speed", fireAnimSpd);
    }

    IEnumerator LerpMoving()
    {
        float fireAnimSpd;
        float i;

        if (firingSpeed == 0f)
        {
            fireAnimSpd = 0f;
        }
        else
        {
            fireAnimSpd = firingSpeed + 0.5f;
        }

        i = fireAnimSpd;




        float j = (((oldAnimSpeed) - (fireAnimSpd)) / 40);
        while (i < oldAnimSpeed)
        {
            i += j;
            _animator.SetFloat("speed", i);
            yield return lerpShotMoveWait;
        }


        _animator.SetFloat("speed", oldAnimSpeed);
    }


    /// <summary>
    /// Plays a random growl every 7 to 11 seconds (the int overload excludes 12) until the audio
    /// source is inactive or disabled; growls must not be empty.
    /// </summary>
    IEnumerator PlayGrowl()
    {
        while (aSource.isActiveAndEnabled)
        {
            aSource.PlayOneShot(growls[UnityEngine.Random.Range(0, growls.Length)]);

            yield return new WaitForSeconds(UnityEngine.Random.Range(7, 12));
        }
    }
    float timeDelay;
	
	/// <summary>
	/// Measures from 1 unit above this AI: a target 3 units ahead whose position is at the same
	/// height gives (3² + 1²) = 10, not 9.
	/// </summary>
	void CalculateTDist()
	{
		if (_targetTrans != null)
		{
			targetDist = (_transform.position + Vector3.up - _targetTrans.position).sqrMagnitude;
		}
	}
	
	
	/// <summary>
	/// Refreshes targetDist, then counts the target as seen when either of two rays is clear and
	/// the squared distance is below rangeOfSight.
	/// </summary>
	public bool IsVisual()
    {
		CalculateTDist();
        if (visTarget)
        {
            // The rays start 1.5 units up and 0.2 units to either side, so a thin obstacle
            // straight ahead does not hide the target; only colliders on lmask layers block them.
            visualLeft = !Physics.Linecast(_transform.position - _transform.right * 0.2f + _transform.up * 1.5f, visTarget.position, lmask.value);
            visualRight = !Physics.Linecast(_transform.position + _transform.right * 0.2f + _transform.up * 1.5f, visTarget.position, lmask.value);
			
            if ((visualLeft || visualRight) && targetDist < rangeOfSight)
            {
                gotVisual = true;
            }
            else
            {
                gotVisual = false;
            }
			return (visualLeft || visualRight) && targetDist < rangeOfSight;
		}
		else
		{
			gotVisual = false;
			return false;
		}
    }

    /// <summary>
    /// Every 2 seconds, moves the target to the player when the player is close enough relative to
    /// the current target, or moves it from the player back to a near enough civilian target.
    /// </summary>
    void CheckPlayer()
    {
        if (CivilianMngr.Instance._targets.Count > 1 && _player)
        {
            playerDistance = (_transform.position - _player.position).sqrMagnitude;
            // getPlayerMult weighs the player's squared distance: with a multiplier of 2, a player
            // at 4 units (2 × 16 = 32) wins over a target at 6 units (36).
            if (_targetTrans != _player && lvlCntrl.getPlayerMult * playerDistance < targetDist)
            {

                _target = _player.gameObject;
                _targetTrans = _player;
                visTarget = _player;
                moveTarget = _player;
                CalculateTDist();
                IsVisual();
            }
            else if (_targetTrans == _player && delFunc != Attack)
            {
                // Skipped while attacking. Among non-player targets, the last in list order that
                // passes the getFriendMult test wins, not necessarily the nearest.
                GameObject newTarget = null;
                for (int i = 0; i < CivilianMngr.Instance._targets.Count; i++)
                {
                    GameObject tempTarg = CivilianMngr.Instance._targets[i];
                    if (tempTarg == null || tempTarg.CompareTag("Player"))
                    {
                        continue;
                    }
                    float tempDist = (_transform.position - tempTarg.transform.position).sqrMagnitude;
                    // getFriendMult scales the candidate's squared distance against the player's
                    // squared distance.
                    if (lvlCntrl.getFriendMult * tempDist < playerDistance)
                    {
                        newTarget = tempTarg;
                        targetDist = tempDist;
                    }
                    
                    
                }

                if (newTarget != null)
                {
                    targetLocked = true;
                    _target = newTarget;
                    _targetTrans = _target.transform;
                    visTarget = _target.transform;
                    moveTarget = visTarget;
                    CalculateTDist();
                    IsVisual();
                }
            }
        }
        
    }


    void ChangeTargets()
    {
        int randInt = UnityEngine.Random.Range(1, 10);
        if (randInt < 5 && delFunc != Attack && delFunc != Charge)
        {
            targetLocked = false;
            ScanTargets();
        }
    }

    /// <summary>
    /// Locks onto the nearest target in CivilianMngr.Instance._targets, skipping the player while
    /// any other entry exists, so the player is chosen only when it is the sole target.
    /// </summary>
    void ScanTargets()
    {
        if (!targetLocked)
        {
            GameObject newTarget = null;
            float lowestVal = Mathf.Infinity;

            // With a destroyed fence, only the first four entries (at most) are searched.
            if (destroyedFence > 0)
            {
                for (int i = 0; i < 4 && i < CivilianMngr.Instance._targets.Count; i++)
                {
                    GameObject tempTarg = CivilianMngr.Instance._targets[i];
                    if (tempTarg == null)
                    {
                        continue;
                    }
                    targetDist = (_transform.position - tempTarg.transform.position).sqrMagnitude;
                    // targetDist is used as scratch for each candidate; CalculateTDist resets it
                    // for the chosen target afterwards.
                    if (tempTarg.CompareTag("Player") && CivilianMngr.Instance._targets.Count > 1)
                    {
                        continue;
                    }
                    if (targetDist < lowestVal)
                    {

                        newTarget = tempTarg;
                        lowestVal = targetDist;
                    }
                }
            }
            else
            {
                
                foreach (GameObject tempTarg in CivilianMngr.Instance._targets)
                {
                    if (tempTarg == null)
                        continue;


                    // This branch measures from 1 unit up like CalculateTDist, while the first
                    // branch measures from the feet.
                    targetDist = (_transform.position + Vector3.up - tempTarg.transform.position).sqrMagnitude;


                    if (tempTarg.CompareTag("Player") && CivilianMngr.Instance._targets.Count > 1)
                    {
                        continue;
                    }
                    if (targetDist < lowestVal)
                    {

                        newTarget = tempTarg;
                        lowestVal = targetDist;
                    }
                }
            }

            if (newTarget != null)
            {
                targetLocked = true;
                _target = newTarget;
                _targetTrans = _target.transform;
                visTarget = _target.transform;
                moveTarget = visTarget;
                // Sight is checked at once so that the next state tick sees an up-to-date
                // gotVisual.
                CalculateTDist();
                IsVisual();
            }
            else
            {
                _target = null;
            }

        }
        else
        {
            // A destroyed target reads as null, so unlocking here lets the next call rescan.
            if (_target == null)
            {
                targetLocked = false;
            }
            else
            {
                targetDist = (_transform.position - _targetTrans.position).sqrMagnitude;
            }
        }
    }

    void LookForHide()
    {
        if (UnityEngine.Random.Range(0, hideProb) == 0)
        {
            LocateHide();
        }
    }

    /// <summary>
    /// Chooses cover while charging or walking: the nearest hide that no other AI has reserved,
    /// that is not the last one used, that the target cannot see, and that lies closer to the
    /// target than the AI does.
    /// </summary>
    public void LocateHide()
    {
        
        if (!goingHide)
        {
            if (delFunc == Charge || delFunc == Walk)
            {
                Debug.Log("Locate hide");

                GameObject myHide = null;
                float hideVal = Mathf.Infinity;

                foreach (GameObject hide in WPHides)
                {
                    if (hide == null)
                        continue;

                    float tmpDist = (_transform.position - hide.transform.position).sqrMagnitude;

                    // The cheap distance test comes first, so the linecast runs only for hides
                    // nearer than the best one so far.
                    if (tmpDist < hideVal)
                    {
                        if (!Mutilator.Instance.takenHides.Contains(hide.transform))
                        {
                            if (hide.transform != lastHide)
                            {
                                // A hit between the hide and the target means something blocks the
                                // view, so the hide gives cover.
                                if (Physics.Linecast(hide.transform.position + new Vector3(0, 0.3f, 0),
                                                _targetTrans.position + new Vector3(0, 0.5f, 0), lmask.value ))
                                {
                                    
                                    // Only hides closer to the target than the AI qualify, so
                                    // taking cover still moves the AI forward.
                                    if ((_targetTrans.position - hide.transform.position).sqrMagnitude < (_targetTrans.position - _transform.position).sqrMagnitude)
                                    {
                                        myHide = hide;
                                        hideVal = tmpDist;
                                    }
                                }
                            }
                        }
                    }
                }


                if (myHide != null)
                {
                    goingHide = true;
                    curHideWP = myHide.transform;
                    visTarget = myHide.transform;
                    moveTarget = visTarget;
                    lastHide = curHideWP;
                    // Reserving the hide in the shared takenHides list keeps other AIs from
                    // choosing it; it is removed again on leaving, arriving-and-stopping, escaping
                    // or death.
                    Mutilator.Instance.takenHides.Add(curHideWP);

                    if (coroutineRunning)
                    {
                        StopCoroutine(aStartCR);
                        coroutineRunning = false;
                    }
                    delFunc = Hide;
                }
            }
        }
    }
    /// <summary>
    /// Moves to curHideWP, by A* when the hide point is out of sight and straight at it when it is
    /// visible, since visTarget is the hide. Within 1 unit it stops and waits; a lost path or lost
    /// cover sends it back to Charge.
    /// </summary>
    void Hide()
    {
        if (curHideWP != null)
        {
            if (!gotVisual)
            {
                if (!coroutineRunning)
                {
                    aStartCR = UpdateTrack(curHideWP);
                    StartCoroutine(aStartCR);
                }

                // sqrMagnitude is compared with range here, so arrival at a node happens within
                // about 0.84 units.
                if (_waypoints != null && indx < _waypoints.Count)
                {
                    if ((_transform.position - _waypoints[indx].position).sqrMagnitude < range)
                    {
                        //------
                        indx++;
                        if (indx < _waypoints.Count)
                        {
                            moveTarget = _waypoints[indx];
                        }
                    }
                }
                else
                {

                    if (coroutineRunning)
                    {
                        StopCoroutine(aStartCR);
                        coroutineRunning = false;
                    }
                    // No path to the hide, or the path is used up: the reservation is released and
                    // the AI charges instead.
                    Mutilator.Instance.takenHides.Remove(curHideWP);
                    curHideWP = null;
                    goingHide = false;
                    SetCharge();
                    return;
                }
            }
            else {
                if (moveTarget != curHideWP)
                {
                    moveTarget = curHideWP;
                }
                if (coroutineRunning)
                {
                    StopCoroutine(aStartCR);
                    coroutineRunning = false;
                }
                // A squared distance below 1 means within 1 unit of the hide point.
                if (_targetTrans != null && (curHideWP.position - _transform.position).sqrMagnitude < 1)
                {
                    isHiding = true;
                    visTarget = _targetTrans.transform;
                    IsVisual();
                    delFunc = WaitFor;
                    // Started by name so that StopHiding can stop it with StopCoroutine("Hiding").
                    StartCoroutine("Hiding");
                    oldSpeed = speed;
                    speed = 0;
                    _animator.SetBool("Moving", false);
                    _animator.SetBool("Idle", true);
                    return;
                }
            }
            // If the target is gone or the hide no longer blocks the line to it, the hide is
            // abandoned and the AI charges instead.
            if  (_targetTrans == null || !Physics.Linecast(curHideWP.position + new Vector3(0, 0.3f, 0),
                _targetTrans.position + new Vector3(0, 0.5f, 0), lmask.value))
            {
                if (coroutineRunning)
                {
                    StopCoroutine(aStartCR);
                    coroutineRunning = false;
                }
                Mutilator.Instance.takenHides.Remove(curHideWP);
                curHideWP = null;
                goingHide = false;
                lastHide = null;
                SetCharge();
            }
        }

    }


    /// <summary>
    /// While hiding, leaves cover as soon as the target is seen again; arriving at the hide pointed
    /// visTarget back at the target.
    /// </summary>
    void WaitFor()
    {
        if (gotVisual)
        {
            StopHiding();

        }
    }

    /// <summary>
    /// Ends hiding after 5 to 9 seconds, since the int overload excludes 10.
    /// </summary>
    IEnumerator Hiding()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(5, 10));

        StopHiding();
    }

    /// <summary>
    /// Leaves cover: cancels the timer, returns to Charge, restores the speed saved on arrival and
    /// releases the hide reservation.
    /// </summary>
    public void StopHiding()
    {
        // Stopping by name works because Hiding was started by name; WaitFor can call this before
        // the timer fires.
        StopCoroutine("Hiding");
        isHiding = false;
        _animator.SetBool("Idle", false);
        SetCharge();
        speed = oldSpeed;
        goingHide = false;
        Mutilator.Instance.takenHides.Remove(curHideWP);
        curHideWP = null;
    }

    /// <summary>
    /// Signature shared by every state method stored in delFunc.
    /// </summary>
    private delegate void DelFunc();
    private delegate IEnumerator DelEnum();

	
}
