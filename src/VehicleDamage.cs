/*
 * Vehicle health, registered in VehicleHandler while the object exists. The first time health
 * reaches zero, ApplyDamage ejects any driver, tells the vehicle's spawn point it was destroyed
 * and destroys it over Photon.
 */
using UnityEngine;

public class VehicleDamage : MonoBehaviour
{
	public float Health = 500f;
	bool Destroyed;

	void Awake()
	{
		VehicleHandler.instance.Vehicles.Add(this);
	}

	public void ApplyDamage(float damage)
	{
		Health -= damage;

		// The Destroyed flag makes further hits before removal do nothing beyond lowering Health.
		if (Health <= 0 && !Destroyed)
		{
			Destroyed = true;
			HelicopterBehaviour heli = GetComponent<HelicopterBehaviour>();
			VehicleBehaviour vehicle = GetComponent<VehicleBehaviour>();

			if (heli != null)
			{
				if (heli.IsBeingDriven)
				{
					heli.ExitVehicle();
				}
				heli.origin.NotifyVehicleDestroyed();
			}
			if (vehicle != null)
			{
				if (vehicle.IsBeingDriven)
				{
					vehicle.ExitVehicle();
				}
				vehicle.origin.NotifyVehicleDestroyed();
			}

			PhotonNetwork.Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		VehicleHandler.instance.Vehicles.Remove(this);
	}
}
