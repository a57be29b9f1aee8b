/*
 * Unlocks this map button each time it is enabled, if the saved ForestLevelsCompleted value is 10
 * or more: it hides lockki, makes the Button interactable and sets flashMap on the first child's
 * Animator.
 */
using UnityEngine;

public class City_MAP_active : MonoBehaviour {
	public GameObject lockki;
	// Use this for initialization
	void Awake () {
	
	}
    void OnEnable(){
        if(PlayerPrefs.HasKey("ForestLevelsCompleted")){
            if(PlayerPrefs.GetInt("ForestLevelsCompleted")>=10){
                lockki.SetActive(false);
                GetComponent<UnityEngine.UI.Button>().interactable=true;
                transform.GetChild(0).GetComponent<Animator>().SetBool("flashMap",true);
            }
        }
    }
	void Start () {
	
	}
}
