/*
 * Camera singleton for the local player that handles view modes and entering vehicles. C toggles
 * first- and third-person view, or the alternative offsets while in a vehicle. E enters the first
 * free vehicle within EnterDistance. While a vehicle is current, LateUpdate hides listed objects
 * and places the camera at the vehicle's offsets, with yaw from the mouse or, in chase mode, from
 * the vehicle.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleDetector : MonoBehaviour
{
	public static VehicleDetector instance;
	[HideInInspector]
	public Vector3 OriginalPos;
	[HideInInspector]
	public FPScontroller controller;
	public CameraMode mode = CameraMode.FPS;
	public Transform CurrentVehicle;

	public float VehicleForwardOffset;
	public float VehicleHorizontalOffset;
	public float VehicleVerticalOffset;

	public float AltVehicleForwardOffset;
	public float AltVehicleHorizontalOffset;
	public float AltVehicleVerticalOffset;

	public List<GameObject> ObjectsToDisableWhenUsingVehicle = new List<GameObject>();
	public Vector3 ThirdPersonOffset = new Vector3(0, 0.5f, -3f);
	public float EnterDistance = 6f;

	bool UseAltOffsets;
	bool InVehicle;
	float yaw, pitch;

	void Awake()
	{
		instance = this;
		// OriginalPos is the first-person local position that third-person view and vehicle exits
		// return to.
		OriginalPos = transform.localPosition;
		controller = transform.root.GetComponent<FPScontroller>();
	}

	void Update()
	{
		if (RoomMultiplayerMenu.instance.isPaused)
		{
			return;
		}

		if (CFInput.GetKeyDown(KeyCode.C))
		{
			if (CurrentVehicle != null)
			{
				UseAltOffsets = !UseAltOffsets;
			}
			else if (mode == CameraMode.FPS)
			{
				mode = CameraMode.ThirdPerson;
				transform.localPosition = OriginalPos + ThirdPersonOffset;
			}
			else
			{
				mode = CameraMode.FPS;
				transform.localPosition = OriginalPos;
			}
		}

		// Requiring over 0.5 s since the last exit stops the E press that left a vehicle from
		// entering one again.
		if (CurrentVehicle == null && CFInput.GetKeyDown(KeyCode.E) && GetComponentInParent<PlayerNetworkController>().vehicleTransitionTimer > 0.5f)
		{
			foreach (VehicleDamage vehicle in VehicleHandler.instance.Vehicles)
			{
				// Distance is measured from the player body, not from the camera.
				if (Vector3.Distance(vehicle.transform.position, controller.transform.position) > EnterDistance)
				{
					continue;
				}
				HelicopterBehaviour heli = vehicle.GetComponent<HelicopterBehaviour>();
				VehicleBehaviour ground = vehicle.GetComponent<VehicleBehaviour>();
				if ((heli != null && heli.PlayerInside != null) || (ground != null && ground.PlayerInside != null))
				{
					continue;
				}

				controller.enabled = false;
				GetComponent<FPSMouseLook>().enabled = false;
				yaw = transform.eulerAngles.y;
				pitch = 0;
				if (heli != null)
				{
					heli.PlayerInside = controller.gameObject;
					heli.EnterVehicle();
				}
				else
				{
					ground.PlayerInside = controller.gameObject;
					ground.EnterVehicle();
				}
				// Only one vehicle is entered per press; list order decides among several in
				// range.
				break;
			}
		}
	}

	void LateUpdate()
	{
		// Objects are toggled only when the in-vehicle state changes, not every frame.
		if (InVehicle != (CurrentVehicle != null))
		{
			InVehicle = CurrentVehicle != null;
			foreach (GameObject go in ObjectsToDisableWhenUsingVehicle)
			{
				go.SetActive(!InVehicle);
			}
		}

		if (CurrentVehicle == null)
		{
			return;
		}

		if (!RoomMultiplayerMenu.instance.isPaused)
		{
			yaw += CFInput.GetAxis("Mouse X") * Settings.instance.Sensitivity;
			pitch = Mathf.Clamp(pitch - CFInput.GetAxis("Mouse Y") * Settings.instance.Sensitivity, -60, 60);
		}
		transform.rotation = Quaternion.Euler(pitch, mode == CameraMode.VehicleChase ? CurrentVehicle.eulerAngles.y : yaw, 0);

		float forward = UseAltOffsets ? AltVehicleForwardOffset : VehicleForwardOffset;
		float horizontal = UseAltOffsets ? AltVehicleHorizontalOffset : VehicleHorizontalOffset;
		float vertical = UseAltOffsets ? AltVehicleVerticalOffset : VehicleVerticalOffset;
		// For example, offsets 6, 0 and 3 put the camera 6 units behind the vehicle's pivot and 3
		// above it.
		transform.position = CurrentVehicle.position - CurrentVehicle.forward * forward - CurrentVehicle.right * horizontal + Vector3.up * vertical;
	}
}
