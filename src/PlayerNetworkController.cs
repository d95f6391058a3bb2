/*
 * Syncs a player over Photon: the owner streams position and rotation, and other clients ease
 * toward the last received values. On creation it registers in PlayerActors and keeps LocalObjects
 * and LocalScripts active only for the owner. Remote copies get a kinematic rigidbody and a
 * nameplate under the in-game interface, which is removed on destroy.
 */
using UnityEngine;

public class PlayerNetworkController : Photon.MonoBehaviour
{
	public GameObject[] LocalObjects;
	public MonoBehaviour[] LocalScripts;
	[HideInInspector]
	public float vehicleTransitionTimer;

	private NameplateBehaviour nameplate;
	private Vector3 remotePos;
	private Quaternion remoteRot;

	void Awake()
	{
		GameResources.instance.PlayerActors.Add(this);
		remotePos = transform.position;
		remoteRot = transform.rotation;

		foreach (GameObject obj in LocalObjects)
		{
			obj.SetActive(photonView.isMine);
		}
		foreach (MonoBehaviour script in LocalScripts)
		{
			script.enabled = photonView.isMine;
		}

		if (!photonView.isMine)
		{
			GetComponent<Rigidbody>().isKinematic = true;
			nameplate = Instantiate(Resources.Load<GameObject>("Nameplate")).GetComponent<NameplateBehaviour>();
			nameplate.transform.SetParent(IngameInterface.instance.transform, false);
			nameplate.controller = transform;
		}
	}

	void Update()
	{
		// This counts time since the last reset on leaving a vehicle; VehicleDetector needs more
		// than 0.5 s before entering again.
		vehicleTransitionTimer += Time.deltaTime;

		if (!photonView.isMine)
		{
			// Lerping by 10 × deltaTime closes about a sixth of the gap per frame at 60 fps, so
			// remote players glide rather than jump.
			transform.position = Vector3.Lerp(transform.position, remotePos, 10 * Time.deltaTime);
			transform.rotation = Quaternion.Lerp(transform.rotation, remoteRot, 10 * Time.deltaTime);
		}
	}

	[PunRPC]
	public void TeleportPosition(Vector3 position)
	{
		transform.position = position;
		// Setting remotePos as well stops a remote copy from lerping back to its old synced spot.
		remotePos = position;
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
		}
		else
		{
			remotePos = (Vector3)stream.ReceiveNext();
			// Values must be read in the order the owner wrote them: position, then rotation.
			remoteRot = (Quaternion)stream.ReceiveNext();
		}
	}

	void OnDestroy()
	{
		GameResources.instance.PlayerActors.Remove(this);
		if (nameplate)
		{
			Destroy(nameplate.gameObject);
		}
	}
}
