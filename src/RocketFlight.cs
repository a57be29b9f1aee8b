/*
 * Moves a rocket straight ahead each frame and, on its first collision, spawns an explosion and
 * damages what lies within expRad. Rigidbody colliders on layer 14 not tagged WormHead lose health
 * and get an explosion push. Layer 9 damages the object found by name as Player, and layer 18
 * damages an AICivilian, each for 10.
 */
using UnityEngine;

public class RocketFlight : MonoBehaviour {

		public float speed, expRad = 6, expPow = 5000;
		public GameObject explosion;

		private Transform _transform;
		private GameObject _player;
		private Collider[] colliders;

		void Start() {
				_transform = transform;
				_player = GameObject.Find("Player");
		}

		void Update() {
				_transform.Translate(Vector3.forward * Time.deltaTime * speed);
		}

		void OnCollisionEnter(Collision collision) {
				Instantiate(explosion, transform.position, Quaternion.identity);
				colliders = Physics.OverlapSphere(transform.position, expRad);
				for (int i = 0; i < colliders.Length; i++) {
						// Layers 9 and 18 are checked only for colliders without an attached
						// rigidbody, because any collider with one enters this first branch.
						if (colliders[i] && colliders[i].attachedRigidbody != null) {
								if (colliders[i].gameObject.layer == 14 && !colliders[i].transform.CompareTag("WormHead")) {
										colliders[i].transform.root.GetComponent<BPHealthZpmbie>().DecreaseHealth(6, colliders[i].transform, 1.3f, colliders[i].transform.position - transform.position, 1);
										if (colliders[i].attachedRigidbody)
												colliders[i].attachedRigidbody.AddExplosionForce(expPow, transform.position, expRad, 0.3f);
								}
						}
						else if (colliders[i].gameObject.layer == 9) {
							_player.GetComponent<PlayerManager>().InjectDamage( _transform.position, 10);
						}
						else if (colliders[i].gameObject.layer == 18)
						{
							colliders[i].GetComponent<AICivilian>().Damage(10);
						}
				}
				// The rocket is removed once every collider in the sphere has been handled.
				Destroy(gameObject);
		}

}
