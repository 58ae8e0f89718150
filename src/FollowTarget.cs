using UnityEngine;

public class FollowTarget : MonoBehaviour {

    public Transform target;
    public CharacterController char_ctrl;
    Vector3 offset;

    void Start()
    {
        // Keeps the offset the camera had from the target at the start.
        offset = transform.position - target.position;
    }

    void LateUpdate()
    {
        transform.position = target.position + offset;
    }
}
