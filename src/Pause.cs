/*
 * Opens its pause menu and stops scaled time completely by setting the time scale to 0.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    public GameObject pausemenu;

    void Start()
    {

    }

    public void PauseGame()
    {
        pausemenu.SetActive(true);
        Time.timeScale = 0;

    }
}
