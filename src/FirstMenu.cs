using UnityEngine;

public class FirstMenu : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Public so a UI button can select it as its OnClick handler.
    /// </summary>
    public void StartGame()                                    //<Jos tätä ei laita tähän poikkeuksen mukaan, ei nimen perässä oleva</START näy johonkin OnClick listaan!
    {
        // Loads by name, so a scene called "nguii" must be in the build.
        Application.LoadLevel("nguii");                 //started level jonka alkunimi
    }

    public void ExitGame()                                      //<Jos tätä ei laita tähän poikkeuksen mukaan, ei nimen perässä oleva</EXIT näy johonkin OnClick listaan!
    {
        Application.Quit();
    }

}
