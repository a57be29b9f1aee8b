/*
 * Explode spawns the explosion effect, damages and pushes each collider within expRad that has a
 * rigidbody, is on layer 14 and is not tagged WormHead, then destroys the grenade.
 */
using UnityEngine;


public class GrenadeExp : MonoBehaviour
{
	public GameObject explosion;
	public int time=10;
	public float expRad=6, expPow=5000;
	
	void Start ()
	{
	} 

        public void Explode ()
	{
		Instantiate(explosion, transform.position, Quaternion.identity);
        Collider[] colliders = Physics.OverlapSphere(transform.position, expRad);
        foreach(Collider hit in colliders)
        {
			if (hit && hit.attachedRigidbody != null && 
			    hit.gameObject.layer == 14 && !hit.transform.CompareTag("WormHead"))
				{
				hit.transform.root.gameObject.GetComponent<BPHealthZpmbie>().DecreaseHealth(6, hit.transform, 1.3f, hit.transform.position - transform.position, 1);
				if (hit.attachedRigidbody)
					hit.attachedRigidbody.AddExplosionForce(expPow, transform.position, expRad, 0.3f);
			}
        }
        Destroy(gameObject);
	}
}
