/*
 * On each enable, spins the object randomly about its up axis and kicks its rigidbody forward by
 * force and upward by half; on disable, resets local position and rotation.
 */
using UnityEngine;

public class GoreThrow : MonoBehaviour
{
    public float force;
    private Rigidbody rb;

    void Awake()
	{
        rb=GetComponent<Rigidbody>();
    }

    void OnEnable()
	{

        transform.Rotate(transform.up, Random.Range(0, 360));
        rb.AddForce(transform.forward * force, ForceMode.Impulse);
        rb.AddForce(transform.up * force/2, ForceMode.Impulse);
	}
    void OnDisable ()
    {
        transform.localPosition = Vector3.zero;
        transform.rotation=Quaternion.identity;
    }
}
