using UnityEngine;

//sways the main camera by perlin noise; perlin is the amount, and the sway is halved while the scope is on
public class CameraControl_1 : MonoBehaviour
{
	public float perlin = 1f;
	public float swayDegrees = 0.5f;
	public float swaySpeed = 0.5f;
	[HideInInspector]
	public bool scopeOn;

	Quaternion baseRotation;

	void Start()
	{
		baseRotation = transform.localRotation;
	}

	void Update()
	{
		float amount = perlin * swayDegrees * (scopeOn ? 0.5f : 1f);
		float t = Time.time * swaySpeed;
		float pitch = (Mathf.PerlinNoise(t, 0f) - 0.5f) * 2f * amount;
		float yaw = (Mathf.PerlinNoise(0f, t) - 0.5f) * 2f * amount;
		transform.localRotation = baseRotation * Quaternion.Euler(pitch, yaw, 0f);
	}
}
