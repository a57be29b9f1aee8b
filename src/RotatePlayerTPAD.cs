using UnityEngine;

public class RotatePlayerTPAD : MonoBehaviour {

		private Transform myTransform, cameraTransform;
		private float rotation, rotHor;
		private float pitch = 0.0f;
		private float yaw = 0.0f;
		private Vector3 oRotation; 
		private Quaternion eulerRotYaw;
		private Vector3 camVec = Vector3.zero;

		void Start() {
				myTransform = transform;
				cameraTransform = Camera.main.transform;
				// Starts from the placed orientation. Read angles lie in 0..360, so a start pitch
				// of -10 reads as 350 and is taken back to -10 before any clamp.
				oRotation = myTransform.eulerAngles;
				pitch = Mathf.DeltaAngle(0f, oRotation.x);
				yaw = oRotation.y;
		}

		public void PlayerRotation(float horizontal, float vertical) {
				// Subtracted because a positive Euler x tilts the view down.
				pitch -= vertical;
				yaw += horizontal;
				pitch = Mathf.Clamp(pitch, -80f, 80f);
				eulerRotYaw = Quaternion.Euler(pitch, yaw, 0);
				// Eases toward the target. At 60 fps t is about 0.42. Below 25 fps t passes 1 and
				// Slerp snaps straight to the target.
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, eulerRotYaw, Time.deltaTime * 25);
		}

		public void PlayerClicked() {
		}
}
