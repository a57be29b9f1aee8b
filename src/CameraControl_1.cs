using UnityEngine;

//sways the main camera by perlin noise on top of where it is turned; perlin is the amount, and the sway is halved
//while the scope is on
public class CameraControl_1 : MonoBehaviour
{
	public float perlin = 1f;
	public float swayDegrees = 0.5f;
	public float swaySpeed = 0.5f;
	[HideInInspector]
	public bool scopeOn;

	// The sway put on last frame; it is taken off before the new one goes on, so the camera keeps any turn given
	// to it meanwhile.
	Quaternion lastSway = Quaternion.identity;

	void Update()
	{
		float amount = perlin * swayDegrees * (scopeOn ? 0.5f : 1f);
		float t = Time.time * swaySpeed;
		float pitch = (Mathf.PerlinNoise(t, 0f) - 0.5f) * 2f * amount;
		float yaw = (Mathf.PerlinNoise(0f, t) - 0.5f) * 2f * amount;
		Quaternion sway = Quaternion.Euler(pitch, yaw, 0f);
		transform.localRotation = transform.localRotation * Quaternion.Inverse(lastSway) * sway;
		lastSway = sway;
	}
}
