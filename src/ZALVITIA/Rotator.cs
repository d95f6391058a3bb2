/*
 * Spins the object about upVec at rotationSpeed degrees per second. A direction of -1 reverses the
 * spin and 0 stops it.
 */
using UnityEngine;
namespace ZALVITIA
{
    public class Rotator : MonoBehaviour
    {
        public float rotationSpeed = 55;
        public float direction = 1;
        public Vector3 upVec = Vector3.up;
        void Update()
        {
            transform.Rotate(upVec * Time.deltaTime * rotationSpeed * direction);
        }
    }
}
