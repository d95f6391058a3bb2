/*
 * A ground vehicle the local player can drive. While the owning client drives it and no screen is
 * open, W/S drive it, A/D turn it and E exits. EnterVehicle hands the camera offsets and the
 * current vehicle to the VehicleDetector and AmmoDisplay singletons. ExitVehicle restores
 * first-person control, teleports the player beside the vehicle and clears PlayerInside on every
 * client.
 */
using UnityEngine;

public class VehicleBehaviour : Photon.MonoBehaviour
{
	[HideInInspector]
	public VehicleSpawn origin;
	public string teamName;
	public bool IsBeingDriven;
	public GameObject PlayerInside;
	public float Speed = 12f;
	public float TurnSpeed = 90f;

	public float CameraForwardOffset;
	public float CameraHorizontalOffset;
	public float CameraVerticalOffset;

	public float AltCameraForwardOffset;
	public float AltCameraHorizontalOffset;
	public float AltCameraVerticalOffset;

	float EnterTimer;
	Rigidbody r;

	void Awake()
	{
		r = GetComponent<Rigidbody>();
	}

	void Update()
	{
		if (!IsBeingDriven || !photonView.isMine)
		{
			return;
		}

		// E is ignored for 0.5 s after entering, so the key press that entered the vehicle cannot
		// exit it in the same frame.
		EnterTimer += Time.deltaTime;
		// The timer still advances while a screen is open, but driving input is ignored.
		if (IngameInterface.instance.curScreen != -1)
		{
			return;
		}
		if (CFInput.GetKeyDown(KeyCode.E) && EnterTimer >= 0.5f)
		{
			ExitVehicle();
			return;
		}

		float drive = 0, turn = 0;
		if (CFInput.GetKey(KeyCode.W)) drive += 1;
		if (CFInput.GetKey(KeyCode.S)) drive -= 1;
		if (CFInput.GetKey(KeyCode.D)) turn += 1;
		if (CFInput.GetKey(KeyCode.A)) turn -= 1;

		transform.Rotate(Vector3.up * turn * TurnSpeed * Time.deltaTime);
		Vector3 velocity = transform.forward * drive * Speed;
		// Keeping the vertical velocity lets the vehicle still fall.
		velocity.y = r.velocity.y;
		r.velocity = velocity;
	}

	public void EnterVehicle()
	{
		VehicleDetector.instance.CurrentVehicle = transform;
		VehicleDetector.instance.mode = CameraMode.VehicleChase;

		VehicleDetector.instance.VehicleForwardOffset = CameraForwardOffset;
		VehicleDetector.instance.VehicleHorizontalOffset = CameraHorizontalOffset;
		VehicleDetector.instance.VehicleVerticalOffset = CameraVerticalOffset;

		VehicleDetector.instance.AltVehicleForwardOffset = AltCameraForwardOffset;
		VehicleDetector.instance.AltVehicleHorizontalOffset = AltCameraHorizontalOffset;
		VehicleDetector.instance.AltVehicleVerticalOffset = AltCameraVerticalOffset;

		IsBeingDriven = true;
		AmmoDisplay.instance.CurrentVehicle = gameObject;
		AmmoDisplay.instance.mode = AmmoDisplayMode.Vehicle;
		EnterTimer = 0;
	}

	public void ExitVehicle()
	{
		PlayerNetworkController player = VehicleDetector.instance.GetComponentInParent<PlayerNetworkController>();
		// Resetting this timer blocks VehicleDetector from entering a vehicle again for 0.5 s.
		player.vehicleTransitionTimer = 0;
		VehicleDetector.instance.mode = CameraMode.FPS;
		VehicleDetector.instance.transform.localPosition = VehicleDetector.instance.OriginalPos;
		VehicleDetector.instance.controller.enabled = true;
		VehicleDetector.instance.transform.rotation = VehicleDetector.instance.controller.transform.rotation;
		VehicleDetector.instance.GetComponent<FPSMouseLook>().enabled = true;
		VehicleDetector.instance.CurrentVehicle = null;

		IsBeingDriven = false;
		r.velocity = Vector3.zero;
		// The player lands 2 units above and 5 to the left of the vehicle; AllBuffered also
		// applies this for players who join later.
		player.photonView.RPC("TeleportPosition", PhotonTargets.AllBuffered, transform.position + Vector3.up * 2f - transform.right * 5f);

		AmmoDisplay.instance.CurrentVehicle = null;
		AmmoDisplay.instance.mode = AmmoDisplayMode.Player;

		photonView.RPC("NotifyExitVehicle", PhotonTargets.AllBuffered);
	}

	[PunRPC]
	public void NotifyExitVehicle()
	{
		PlayerInside = null;
	}
}
