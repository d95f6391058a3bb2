/*
 * Moves the root rigidbody from W/A/S/D, or Z/Q/S/D under the zqsd style, by overwriting its
 * horizontal velocity each frame and reporting whether it is walking.
 */
using UnityEngine;

public class FPScontroller : MonoBehaviour {

	public float speed = 5f;

	[HideInInspector]
	public Rigidbody movement;
	[HideInInspector]
	public bool Walking;

	void Awake()
	{
		movement = GetComponent<Rigidbody>();
	}

	/// <summary>
	/// The owner's own body ignores raycasts, so its shots pass it in the third-person view.
	/// </summary>
	void Start()
	{
		gameObject.layer = 2;
	}

	void Update()
	{
		Vector3 direction = Vector3.zero;

		// While paused the direction stays zero, so the body stops horizontally instead of keeping
		// its last velocity.
		if (!RoomMultiplayerMenu.instance.isPaused)
		{
			KeyCode forward = KeyCode.W;
			KeyCode left = KeyCode.A;

			if (Settings.instance.style == KeyboardStyle.zqsd)
			{
				forward = KeyCode.Z;
				left = KeyCode.Q;
			}

			if (CFInput.GetKey(forward))
				direction += transform.forward;
			if (CFInput.GetKey(KeyCode.S))
				direction -= transform.forward;
			if (CFInput.GetKey(KeyCode.D))
				direction += transform.right;
			if (CFInput.GetKey(left))
				direction -= transform.right;
		}

		Walking = direction != Vector3.zero;

		// Normalizing keeps diagonal speed equal to speed, and a zero direction gives zero
		// velocity.
		Vector3 velocity = direction.normalized * speed;
		// Keeping the vertical component lets gravity and falling still act.
		velocity.y = movement.velocity.y;
		movement.velocity = velocity;
	}
}
