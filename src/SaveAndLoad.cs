using UnityEngine;

//reads the saved progress for the menus
public class SaveAndLoad : MonoBehaviour
{
	public static SaveAndLoad cntrl;

	void Awake()
	{
		cntrl = this;
	}

	// The progress that MenuSceneSpawn seeds on first launch, as text.
	public string Load()
	{
		return PlayerPrefs.GetInt("LevelsCompleted").ToString();
	}
}
