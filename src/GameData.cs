/*
 * Keeps per-scene player state and the splash textures. SetScore saves the current score as a
 * baseline, and ResetPlayer rolls the score back to that baseline.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : MonoBehaviour {
    public Texture2D beginStateSplash;
    public Texture2D lostStateSplash;
    public Texture2D wonStateSplash;

    [HideInInspector]
    public Texture2D currentColor;

    [HideInInspector]
    public GUIStyle style;

    public List<GameObject> opponents;

    public GameObject joystick;
    public GameObject playerShoot;
    public GameObject playerFireMissiles;


    /// <summary>
    /// ResetPlayer restores this baseline. It starts at zero, so a reset before any SetScore call
    /// clears the score.
    /// </summary>
    private int sceneBeginningScore = 0;

    [HideInInspector]
    public int score = 0;

    [HideInInspector]
    public int lap = 0;

    [HideInInspector]
    public int rank;

    // Use this for initialization
    void Start () {

        rank = 1;
        lap = 0;
    }

    public void ResetPlayer()
    {
        score = sceneBeginningScore;
    }

    public void SetScore()
    {
        sceneBeginningScore = score;
    }
}
