/*
 * Singleton registry of live vehicles, filled and emptied by VehicleDamage.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleHandler : MonoBehaviour
{
	public static VehicleHandler instance;
	public List<VehicleDamage> Vehicles = new List<VehicleDamage>();

	void Awake()
	{
		instance = this;
	}
}
