/*
 * Drives the main menu. Start hides the play menu, loads the saved act name and removes lock
 * overlays for acts already reached, and the button handlers switch between the main and play
 * menus or quit.
 */
using UnityEngine;

public class MainMenus : MonoBehaviour
{
	GameObject _playMenu;
	GameObject _mainMenu;
	string[] Level1Acts;
	private GameObject[] _locked;
	private string _currentAct;

	void Start()
	{
		_playMenu = GameObject.Find("PlayMenu");
		_mainMenu = GameObject.Find("MainMenu");
		_locked = GameObject.FindGameObjectsWithTag("locked");

		_currentAct = SaveAndLoad.cntrl.Load();
		for (int i = 0; i < _locked.Length; i++)
		{
			// Culture-sensitive string comparison of the parent's name with the saved act; names
			// that sort at or before it are unlocked.
			if (string.Compare(_locked[i].transform.parent.name, _currentAct) <= 0)
			{
				Destroy(_locked[i]);
			}

		}

		_playMenu.SetActive(false);
		Level1Acts = new string[] { "1", "Level1Act2" };
	}

	public void OnPlayMenuClick()
	{
		_mainMenu.SetActive(false);
		_playMenu.SetActive(true);
	}

	public void OnBackBtnClick()
	{
		_mainMenu.SetActive(true);
		_playMenu.SetActive(false);
	}

	public void OnPlayBtnClick()
	{
	}

	public void OnExitGame()
	{
		Application.Quit();
	}
}
