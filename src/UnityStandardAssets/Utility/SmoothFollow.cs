using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Keeps the camera a fixed distance behind and a fixed height above the target, easing yaw and
    /// height toward the target's.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {
        [SerializeField]
        private Transform target;
        [SerializeField]
        private float distance = 10.0f;
        [SerializeField]
        private float height = 5.0f;
        [SerializeField]
        private float rotationDamping;
        [SerializeField]
        private float heightDamping;

        private void Start()
        {

        }

        /// <summary>
        /// Runs in LateUpdate so the target has already moved this frame before the camera follows.
        /// </summary>
        private void LateUpdate()
        {
            // Early out if we don't have a target
            if (!target)
                return;

            // Calculate the current rotation angles
            var wantedRotationAngle = target.eulerAngles.y;
            // Damping factors are multiplied by deltaTime as a Lerp fraction; with damping 3 at 60
            // fps the camera covers 5% of the gap each frame.
            var wantedHeight = target.position.y + height;

            var currentRotationAngle = transform.eulerAngles.y;
            var currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // Only yaw is used, so the offset stays level: distance 10 at yaw 90 puts the camera
            // 10 units along world -x from the target.
            transform.position -= currentRotation*new Vector3(0, 0, distance);

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            // Always look at the target
            transform.LookAt(target); 
        }
    }
}
