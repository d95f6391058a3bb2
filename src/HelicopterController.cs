/*
 * Flies a helicopter for the client that owns and drives it. Space and Left Control raise or lower
 * EngineForce while no in-game screen is open. Each physics step lifts the rigidbody by that force
 * and pushes it along W/A/S/D relative to CameraReference, copying that reference's yaw. Rotor
 * spin and engine sound pitch follow EngineForce on every client.
 */
using UnityEngine;

public class HelicopterController : MonoBehaviour
{
	public float EngineForce;
	public float MaxEngineForce = 20f;
	public float EngineForceChange = 10f;
	public float MovementForce = 10f;
	public float RotorSpeedPerForce = 50f;
	public RotorController MainRotorController;
	public RotorController SubRotorController;

	HelicopterBehaviour behaviour;
	Rigidbody r;

	void Awake()
	{
		behaviour = GetComponent<HelicopterBehaviour>();
		r = GetComponent<Rigidbody>();
	}

	void Update()
	{
		if (behaviour.IsBeingDriven && behaviour.photonView.isMine && IngameInterface.instance.curScreen == -1)
		{
			if (CFInput.GetKey(KeyCode.Space))
			{
				EngineForce += EngineForceChange * Time.deltaTime;
			}
			if (CFInput.GetKey(KeyCode.LeftControl))
			{
				EngineForce -= EngineForceChange * Time.deltaTime;
			}
			// For example, with EngineForceChange 10, holding Space for 0.5 s adds 5, and the
			// clamp stops the force at MaxEngineForce.
			EngineForce = Mathf.Clamp(EngineForce, 0, MaxEngineForce);
		}

		MainRotorController.RotarSpeed = EngineForce * RotorSpeedPerForce;
		SubRotorController.RotarSpeed = EngineForce * RotorSpeedPerForce;
		// Pitch is the fraction of maximum force, so 10 of 20 gives 0.5 and a stopped engine gives
		// 0.
		GetComponent<AudioSource>().pitch = EngineForce / MaxEngineForce;
	}

	void FixedUpdate()
	{
		if (behaviour.IsBeingDriven && behaviour.photonView.isMine)
		{
			Transform reference = behaviour.CameraReference;
			r.AddForce(Vector3.up * EngineForce, ForceMode.Acceleration);

			Vector3 push = Vector3.zero;
			if (CFInput.GetKey(KeyCode.W)) push += reference.forward;
			if (CFInput.GetKey(KeyCode.S)) push -= reference.forward;
			if (CFInput.GetKey(KeyCode.D)) push += reference.right;
			if (CFInput.GetKey(KeyCode.A)) push -= reference.right;
			if (IngameInterface.instance.curScreen == -1) r.AddForce(push * MovementForce, ForceMode.Acceleration);

			transform.rotation = Quaternion.Euler(0, reference.eulerAngles.y, 0);
		}
	}
}
