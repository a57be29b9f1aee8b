/*
 * Hidden trigger: the first Civilian-tagged collider to enter prompts the level controller to
 * manage enemies, then the trigger disables itself.
 */
using UnityEngine;

public class SceneTrigger : MonoBehaviour {

		private LEVELCNTRL cntrl;

		void Start() {
				cntrl = GameManager.Instance.GetComponent<LEVELCNTRL>();
				GetComponent<MeshRenderer>().enabled = false;
		}

		void OnTriggerEnter(Collider other) {
				if (other.CompareTag("Civilian")) {
						cntrl.TriggerManageEnemies();
						GetComponent<Collider>().enabled = false;
				}

		}

}
