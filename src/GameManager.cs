/*
 * Runs a level's life cycle: pausing through the time scale, loading scenes behind a loading
 * panel, showing Chartboost interstitials, and handling the two end states. GameOver and
 * LevelCompleted both stop the AI through DeactivateAi. After an Invoke delay, each hides the
 * Canvas children and moves the main camera to the Camera_stats_place object to show its end view.
 * The gameover flag stops GameOver from running twice and blocks LevelCompleted after a loss, but
 * LevelCompleted does not set the flag itself. The next scene is picked by indexing the forest or
 * city name array with LEVELCNTRL.levelNmbr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using ChartboostSDK;

public class GameManager : MonoBehaviour
{
    // Static singleton instance
    static GameManager instance;

    // Static singleton property
    public static GameManager Instance
    {
        // Looks up the first GameManager in the loaded scenes and caches it on first access. It
        // returns null if no GameManager exists.
        get
        {
            // Instance required for the first access, find it in the scene
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GameManager)) as GameManager;
            }
            return instance;
        }
    }

    #region PUBLIC ASSETS
    // UI
    public GameObject pausemenu, loadingForest, loadingCity;
    public bool isCityMap;
    public GameObject gameOver;
    GameObject resumebutton;

    // Ad stuff
    bool showInterstitial = false;


    LEVELCNTRL lvlController;

    public Transform levelStatsPnl;
    [HideInInspector]
    public bool gameover;
    GameObject deadScreen;
    #endregion

    public AudioClip gameoverSound, levelcompletedSound;
    AudioSource  aSource;

    Dictionary<string, object> dict = new Dictionary<string, object>();

    /// <summary>
    /// StartNext loads scenes from this array by LEVELCNTRL.levelNmbr, so levelNmbr 3 loads
    /// Forest_grouphunt. An index past the end throws.
    /// </summary>
    string[] levelNamesForest = { "Forest_First1_NEW", "Forest_First", "Forest_Firstb_shotgunsolo", "Forest_grouphunt",
        "Forest_grouphunt_b_snipersolo", "Forest_corridordefense", "Forest_walking1", 
        "Forest_walking_b_aksolo", "Forest_uphillTowerdefense", "Forest_friendsurvival",
        "Forest_friendsurvival_b_akdefense", "Forest_uphillSniperHunt", "Forest_mazesurvival", "Forest_defendmountain" };
    string[] levelNamesCity = { "City_Level1_reduced", "City_Level2_rooftop", "City_Level1b_soloshotgun","City_Level3_survive", "City_5_friendsniper",
    "City_6_friendhunt", "City_6b_aksolo", "City_7_sniperfriendhunt", "City_8_friendprotect", "City_8b_snipersolo", "City_9_friendAKwalk",
    "City_10_roofprotect"};

    void Awake()
    {
        // Turns off the screen sleep timeout for the whole app, not just this scene.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Start()
    {
        //Cache Chartboost ad
        Chartboost.cacheInterstitial(CBLocation.Default);

        lvlController = GetComponent<LEVELCNTRL>();

        // Level scenes need deadScreen, a LEVELCNTRL and a stats panel. The MAIN scene only caches
        // the more-apps ad.
        if (SceneManager.GetActiveScene().name != "MAIN")
        {
            // GameObject.Find skips inactive objects, so deadScreen must start active in the scene
            // and is hidden only after it has been found.
            deadScreen = GameObject.Find("deadScreen");
            deadScreen.SetActive(false);
            isCityMap = GetComponent<LEVELCNTRL>().isCity;
            if(lvlController==null || levelStatsPnl==null)
                Debug.LogError("No level controller or stats panel assigned!");
        }
        else
        {
            //Cache "More apps" > Chartboost ad
            Chartboost.cacheMoreApps(CBLocation.Default);
        }

        // Needs an object named Main Camera with an AudioSource. Both end-state sounds play
        // through it.
        aSource = GameObject.Find("Main Camera").GetComponent<AudioSource>();

    }

    #region Ad stuff
        void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
        {        
            Debug.Log("ei onnistunu");

        }
        #endregion

    public void StartGame(string level)
    {
        StartCoroutine(DelayLevelStart(level));
        
        
    }

    IEnumerator DelayLevelStart(string level)
    {
        // WaitForSeconds counts scaled time, so this 0.3 s delay assumes Time.timeScale is 1.
        yield return new WaitForSeconds(.3f);
        SceneManager.LoadScene(level);
        // LoadScene takes effect on the next frame, so the loading panel activated here still
        // shows briefly.
        if (isCityMap)
            loadingCity.SetActive(true);
        else
            loadingForest.SetActive(true);
    }

    public void RateGame()
    {
        Chartboost.showMoreApps(CBLocation.Default);
    }

    public void Exit()
    {
        Time.timeScale = 1;
        // Time scale is restored first because Invoke runs on scaled time. At the paused scale of
        // 0.0001, the 0.25 s delay would last 2500 real seconds.
        Invoke("StartExit", .25f);

    }

    void StartExit()
    {
        Application.Quit();
    }

    public void PauseGame()
    {
        pausemenu.SetActive(true);
        // Slows scaled time rather than stopping it. Pause.PauseGame uses exactly 0, and
        // ResumeGame restores 1 in either case.
        Time.timeScale = 0.0001f;
    }

    public void ResumeGame()
    {
        pausemenu.SetActive(false);
        Time.timeScale = 1;

    }

    public void MainMenu()
    {
        // Time scale carries over between scenes, so it is reset before MAIN loads.
        Time.timeScale = 1;
        // Back from a level, MAIN opens the level select.
        ApplicationModel.pressPlay = true;
        SceneManager.LoadScene("MAIN");  // <Väliaikasesti näin!
    }

    public void NextLevel()
    {
        ShowInterstitial();
        if (!isCityMap)
            loadingForest.SetActive(true);
        else
            loadingCity.SetActive(true);
        // The 2 s delay runs on scaled time and lets the loading panel and the interstitial show
        // before StartNext switches scenes.
        Invoke("StartNext", 2);

    }

    void StartNext()
    {       
        if(!isCityMap)
            SceneManager.LoadScene(levelNamesForest[lvlController.levelNmbr]);
        else
            SceneManager.LoadScene(levelNamesCity[lvlController.levelNmbr]);
           

    }

    public void RestartLevel()
    {
        //Chartboost interstitial ad        
        ShowInterstitial();

        // Reloading by name resets all scene state; time scale is not scene state, so a pause ends here.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void GameOver()
    {
        // Runs only once per level; gameover is set at the end of this block.
        if (!gameover)
        {
            DeactivateAi();

            GetComponent<LEVELCNTRL>().enabled = false;
            // Health must be read before Player is destroyed below. Health of zero or less counts
            // as death; any other ending opens the game-over view without the dead screen.
            bool pDied = false;
            if(GameObject.Find("Player").GetComponent<PlayerManager>().health<=0)            
                pDied = true;
             
            // The camera and any Waypoint are unparented first, because destroying Player also
            // destroys its children.
            GameObject.Find("Main Camera").transform.parent = null;
            GameObject wPoint=GameObject.Find("Waypoint");
            if (wPoint)
            {
                wPoint.transform.parent = null;
            }
            Destroy(GameObject.Find("Player"));
            GameObject canvas = GameObject.Find("Canvas");
            // Find skips inactive objects, so Gun_Animator, Camera and Canvas must still be active
            // here, or these lines throw.
            GameObject.Find("Gun_Animator").SetActive(false);
            GameObject.Find("Camera").SetActive(false);
            foreach (Transform t in canvas.transform)
            {
               t.gameObject.SetActive(false);
            }
            // On death, the dead-screen animation plays for 2 s before the view switches. Invoke
            // with delay 0 still defers the call to a later update.
            if (pDied)
            {
                Invoke("RevealGameOver", 2);
                deadScreen.SetActive(true);


                deadScreen.GetComponent<Animation>().Play();
            }
            else
            {
                Invoke("RevealGameOver", 0);
            }
            gameover = true;
        }
    }

    void RevealGameOver(){
        PlayerDied(GetComponent<LEVELCNTRL>().levelNmbr, GetComponent<LEVELCNTRL>().isCity); 

        aSource.Stop();
        aSource.PlayOneShot(gameoverSound);
        GameObject.Find("Main Camera").GetComponent<CameraControl_1>().perlin = 1;
        // The camera is unparented before it is placed, so it stays fixed at the stats spot
        // instead of following a moving parent.
        Camera.main.transform.parent = null;
        Camera.main.transform.position = GameObject.Find("Camera_stats_place").transform.position;
        Camera.main.transform.rotation = GameObject.Find("Camera_stats_place").transform.rotation;
        gameOver.SetActive(true);
    }

    public void ShowInterstitial()
    {
        // Shows the cached interstitial and then caches the next one, so each show uses up one
        // cached ad.
        Chartboost.showInterstitial(CBLocation.Default);
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public void LevelCompleted()
    {
        if (!gameover)
        {
            // The stats view appears 4 scaled seconds later, while the AI is stopped right away.
            Invoke("RevealLevelCompleted", 4);
            LevelCompleted(GetComponent<LEVELCNTRL>().levelNmbr, GetComponent<LEVELCNTRL>().isCity);
            
            DeactivateAi();
        }
    }

    void RevealLevelCompleted()
    {
        GameObject.Find("Main Camera").GetComponent<CameraControl_1>().perlin = 1;

        // Stops any shooting coroutines still running so the player cannot fire behind the stats
        // panel.
        GameObject.Find("Player").GetComponent<PlayerShoot>().StopAllCoroutines();


        aSource.Stop();
        aSource.PlayOneShot(levelcompletedSound);

        GameObject canvas = GameObject.Find("Canvas");
        GameObject.Find("Gun_Animator").SetActive(false);
        GameObject.Find("Camera").SetActive(false);
        foreach (Transform t in canvas.transform)
        {
            t.gameObject.SetActive(false);
        }

        Camera.main.transform.parent = null;
        Camera.main.transform.position = GameObject.Find("Camera_stats_place").transform.position;
        Camera.main.transform.rotation = GameObject.Find("Camera_stats_place").transform.rotation;
        levelStatsPnl.gameObject.SetActive(true);

        // Formats elapsed time as m:ss. For example, 125 s gives minutes 2 and seconds 5, shown as
        // "2:05".
        int totalSeconds = (int)Time.timeSinceLevelLoad;
        int minutes = totalSeconds / 60;
        int seconds = totalSeconds - minutes * 60;
        if(seconds < 10)
            levelStatsPnl.Find("timeN").gameObject.GetComponent<TextMeshProUGUI>().text = minutes + ":0" + seconds;
        else
            levelStatsPnl.Find("timeN").gameObject.GetComponent<TextMeshProUGUI>().text = minutes + ":" + seconds;

        levelStatsPnl.Find("killsN").gameObject.GetComponent<TextMeshProUGUI>().text = lvlController.kills.ToString();
        levelStatsPnl.Find("shotsN").gameObject.GetComponent<TextMeshProUGUI>().text = GameObject.Find("Player").GetComponent<PlayerShoot>().shotsFired.ToString();
        
        GameObject.Find("Player").GetComponent<PlayerShoot>().enabled = false;
        levelStatsPnl.Find("headshotsN").gameObject.GetComponent<TextMeshProUGUI>().text = lvlController.hitHead.ToString();
        // Stored as a float so the division below is not integer division. For example, 7 hits out
        // of 9 shots gives 77.7, truncated to "77 %".
        float shots = GameObject.Find("Player").GetComponent<PlayerShoot>().shotsFired;
        //Accuracy, if there are shots made, don't divide to zero
        if(shots!=0)
            levelStatsPnl.Find("accuracyN").gameObject.GetComponent<TextMeshProUGUI>().text = ((int)((GameObject.Find("Player").GetComponent<PlayerShoot>().shotsHit/(shots)*100))).ToString() + " %";
        else
            levelStatsPnl.Find("accuracyN").gameObject.GetComponent<TextMeshProUGUI>().text = "0 %";
    }

    public void DeactivateAi()
    {
        // Clears the CivilianMngr target list on this same object, then makes every active
        // AIScript drop its target.
        GetComponent<CivilianMngr>()._targets.Clear();

        AIScript[] ais = (AIScript[])FindObjectsOfType(typeof (AIScript));
        foreach (AIScript ai in ais)
        {
            ai.NullTargetGameEnd();
        }
    }

    public void PlayerDied(int level, bool isCity)
    {
    }

    public void LevelCompleted(int level, bool isCity)
    {
    }

    /// <summary>
    /// true activates every direct child of TREES and false deactivates them. Grandchildren keep
    /// their own state.
    /// </summary>
    public void HideTrees(bool set)
    {
        GameObject trees = GameObject.Find("TREES");
        if (!set)
        {
            foreach (Transform t in trees.transform)
            {
                t.gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (Transform t in trees.transform)
            {
                t.gameObject.SetActive(true);
            }
        }
    }

}
