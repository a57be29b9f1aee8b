using UnityEngine;

public class PlayEmitter : MonoBehaviour {

    // Use this for initialization
    void Start () {
        
	}

    /// <summary>
    /// Both handlers are empty, so enabling or disabling has no effect.
    /// </summary>
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
