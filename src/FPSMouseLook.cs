/*
 * Mouse look, skipped while paused: horizontal mouse turns the whole root object, and vertical
 * mouse tilts this object within minimumY and maximumY degrees.
 */
using UnityEngine;

public class FPSMouseLook : MonoBehaviour {

	public float minimumY = -60f;
	public float maximumY = 60f;

	private float rotationY;

	void Update()
	{
		if (RoomMultiplayerMenu.instance.isPaused)
		{
			return;
		}

		transform.root.Rotate(0, CFInput.GetAxis("Mouse X") * Settings.instance.Sensitivity, 0);

		rotationY = Mathf.Clamp(rotationY + CFInput.GetAxis("Mouse Y") * Settings.instance.Sensitivity, minimumY, maximumY);
		transform.localRotation = Quaternion.Euler(-rotationY, 0, 0);
	}
}
