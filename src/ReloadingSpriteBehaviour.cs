/*
 * Spins the object one degree about its local z axis each frame, so its speed follows the frame
 * rate.
 */
using UnityEngine;
using UnityEngine.UI;
public class ReloadingSpriteBehaviour : MonoBehaviour {
    void Update()
    {
        transform.Rotate(Vector3.forward * 1);
    }
}
