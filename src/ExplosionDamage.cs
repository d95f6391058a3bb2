/*
 * When the explosion starts, unless marked isRemote, it deals Damage once to every player and
 * every registered vehicle within Radius of it. Player damage is credited to the local Photon
 * player.
 */
using UnityEngine;

public class ExplosionDamage : MonoBehaviour
{
	public float Radius = 6f;
	public float Damage = 80f;
	[HideInInspector]
	public bool isRemote;

	void Start()
	{
		if (isRemote)
		{
			return;
		}

		foreach (PlayerDamage player in FindObjectsOfType<PlayerDamage>())
		{
			if (Vector3.Distance(player.transform.position, transform.position) <= Radius)
			{
				player.TotalDamage(Damage, PhotonNetwork.player);
			}
		}
		// This iterates a copy of the vehicle list, so vehicles that leave the registry while
		// being damaged do not disturb the loop.
		foreach (VehicleDamage vehicle in VehicleHandler.instance.Vehicles.ToArray())
		{
			if (Vector3.Distance(vehicle.transform.position, transform.position) <= Radius)
			{
				vehicle.ApplyDamage(Damage);
			}
		}
	}
}
