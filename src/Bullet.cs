using UnityEngine;

public class Bullet : MonoBehaviour
{
	public float Speed = 200f;
	public float damage = 10f;
	public float LifeTime = 2f;
	[HideInInspector]
	public bool doDamage;

	void Start()
	{
		Destroy(gameObject, LifeTime);
	}

	void Update()
	{
		RaycastHit hit;
		float step = Speed * Time.deltaTime;

		if (Physics.Raycast(transform.position, transform.forward, out hit, step))
		{
			if (doDamage)
			{
				PlayerNetworkController player = hit.collider.GetComponentInParent<PlayerNetworkController>();
				if (player != null && ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM" || (string)PhotonNetwork.player.customProperties["TeamName"] != (string)player.photonView.owner.customProperties["TeamName"]))
				{
					player.GetComponent<PlayerDamage>().TotalDamage(damage, PhotonNetwork.player);
				}
				if (hit.collider.GetComponentInParent<VehicleDamage>() != null)
				{
					hit.collider.GetComponentInParent<VehicleDamage>().ApplyDamage(damage);
				}
				if (hit.collider.GetComponent<SpawnProtection>() != null)
				{
					hit.collider.GetComponent<SpawnProtection>().GetHit();
				}
			}
			Destroy(gameObject);
			return;
		}

		transform.position += transform.forward * step;
	}
}
