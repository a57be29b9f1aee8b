/*
 * Holds a ship's health and ammunition counts, sets them to fixed starting values when the object
 * starts, and tints its renderer on request. Once health is zero or below, TakingDamage spawns an
 * explosion, plays a sound and destroys the ship.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	
	public float setupSpinSpeed = 1;	//The speed that the rigid body will spin the ship as it flies
    
	public Color red = Color.red;
	public Color blue = Color.blue;
	public Color green = Color.green;
	public Color yellow = Color.yellow;
	public Color white = Color.white;
	
    public float shakeForce;
    public float shakeAngle;
	
	public Transform[] _checkpoints;

    public GameObject explosion;
    public AudioClip boom;

    [HideInInspector]
    public int playerHealth;

    Transform _transform;
    int nextCheck;
    public int homingMissiles; 
    [HideInInspector]
    public int ammo;	//ammo meant for machine gun
    [HideInInspector]
    public int miniAmmo;    //ammo for 20mm
    [HideInInspector]
    public int missiles;

	void Start () 
	{
        playerHealth = 100;
        // Start runs after Inspector values load, so this replaces any homingMissiles value set
        // there.
        homingMissiles = 500;
        ammo = 500;
        miniAmmo = 1000;
        missiles = 500;
        _transform=transform; 
	}

    public float GetSqrDistXZ(Vector3 a, Vector3 b)
    {
        // All three axes count: (0,0,0) and (3,4,0) give 25, as do (0,0,0) and (0,5,0).
        return (a - b).sqrMagnitude;
    }

    void TakingDamage()
    {
        if (playerHealth <= 0)
        {
            Instantiate(explosion, _transform.position, _transform.rotation);
            AudioSource.PlayClipAtPoint(boom, _transform.position); 
            // Children are unparented first, so Destroy removes only this ship and leaves them in
            // the scene.
            _transform.DetachChildren();
            Destroy(this.gameObject);
        }
    }
    
	public void PickedColor(Color playerColor)
	{
		GetComponent<Renderer>().material.color = playerColor;
	}
}
