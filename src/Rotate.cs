/*
 * Spins the object about its y axis at 100 degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

		private Vector3 angle;

		void Start() {
				angle = transform.eulerAngles;
		}

		void Update() {
				angle.y += Time.deltaTime * 100;
				transform.eulerAngles = angle;
		}

}
