/*
 * Move lowers moveDirection.y by gravityForce each call without resetting it, so fall speed
 * accumulates: with 0.5, three calls give -1.5.
 */
using UnityEngine;

public class Gravity : MonoBehaviour
{
    public float gravityForce;
    public CharacterController cc;
    Vector3 moveDirection = Vector3.zero;
    Transform _transform;
    // Use this for initialization
    void Start()
    {
        _transform = transform;
        cc=GetComponent<CharacterController>();
    }
    void Move()
    {
        moveDirection.y -= gravityForce;
        cc.Move(moveDirection);
    }
}
