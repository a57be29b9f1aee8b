/*
 * Resume and main-menu actions for a pause panel. Both set the time scale back to 1 first, because
 * the scale otherwise carries over into the resumed game or the loaded scene.
 */
using UnityEngine;

public class PauseMenuScript : MonoBehaviour
{
    // Use this for initialization

    void Start()
    {

    }

    public void ResumeGame() {
        
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public void MainManu()
    {
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
