/*
 * Dresses the menu scene. Awake writes a LevelsCompleted preference of 1 if none exists. Start
 * spawns one decorative enemy at a random Respawn point, requests a banner ad and, when
 * ApplicationModel.pressPlay is set, sends the camera and menu animators straight to the level
 * list.
 */
using UnityEngine;
using System.Collections;

//class for spawning uit enemies in the menu scene. Also invokes Admob banner creating and requesting
public class MenuSceneSpawn : MonoBehaviour
{

	public GameObject[] _locs;
	public GameObject[] enemyTypes;

	void Awake()
	{
		if (!PlayerPrefs.HasKey("LevelsCompleted"))
		{
			PlayerPrefs.SetInt("LevelsCompleted", 1);
		}
	}

	void Start()
	{
		_locs = GameObject.FindGameObjectsWithTag("Respawn");
		StartCoroutine(CreateEnemy(Random.Range(0, enemyTypes.Length), Random.Range(0.6f, 1f), 0.1f));
		GetComponent<GoogleMobileAdsDemoScript>().RequestBanner();
		if (ApplicationModel.pressPlay)
		{
			Debug.Log("NONII LAITETAAN");
			GameObject.Find("Main Camera").GetComponent<Animator>().SetTrigger("toLevels");
			GameObject.Find("Menu UI").GetComponent<Animator>().SetTrigger("toLevels");
			// The flag is cleared so the shortcut happens once per request.
			ApplicationModel.pressPlay = false;
		}
	}

	IEnumerator CreateEnemy(int type, float speed, float delay)
	{
		yield return new WaitForSeconds(delay);
		GameObject newEnemy = Instantiate(enemyTypes[type], _locs[Random.Range(0, _locs.Length)].transform.position, Quaternion.identity) as GameObject;
		newEnemy.transform.localScale = new Vector3(2, 2, 2);
		// Type 2 has its speed clamped to 0–2; enemies are doubled in size and start moving only
		// after SetMovement's 0.5 s wait.
		StartCoroutine(SetMovement(newEnemy, 0, type == 2 ? Mathf.Clamp(speed, 0f, 2f) : speed));

	}

	IEnumerator SetMovement(GameObject newE, float anim, float veloc)
	{
		yield return new WaitForSeconds(0.5f);
		newE.GetComponent<AIScript>().OnCreate(veloc, 0);
		// Stops any pending PlayGrowl invoke on the AI.
		newE.GetComponent<AIScript>().CancelInvoke("PlayGrowl");
	}

}
