/*
 * Forwards each OnGUI call to the Reporter on the same GameObject, found once in Awake.
 */
using UnityEngine;
using System.Security;
using System.Security.Permissions;

public class ReporterGUI : MonoBehaviour {
	
	private Reporter reporter;
	
	void Awake () {
        reporter = gameObject.GetComponent<Reporter>();	
	}
	
	void OnGUI () {
	    reporter.OnGUIDraw(); 
	}
}
