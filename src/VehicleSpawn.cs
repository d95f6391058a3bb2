/*
 * Places a networked scene-object copy of VehicleToSpawn at this transform and, on the master
 * client, respawns it after a destroy notice. NotifyVehicleDestroyed restarts the timer and flags
 * the destruction. Update respawns for the last team once the timer reaches
 * TimeToRespawnAfterDestroy and no listed vehicle is within 10 units.
 */
using UnityEngine;

[System.Serializable]
public class VehicleSpawnPoint
{
	public Transform point;
	public bool IsBusy;
	[Range(0, 1)]
	public int team;
}

public class VehicleSpawn : MonoBehaviour
{
	public GameObject VehicleToSpawn;
	public float TimeToRespawnAfterDestroy = 10f;
	float timer;
	bool Destroyed;
	int LastSavedTeam;

	public void Spawn(int team)
	{
		LastSavedTeam = team;
		Destroyed = false;
		GameObject veh = PhotonNetwork.InstantiateSceneObject(VehicleToSpawn.name, transform.position, transform.rotation, 0, null);
		var veh_comp = veh.GetComponent<VehicleBehaviour>();
		var heli_comp = veh.GetComponent<HelicopterBehaviour>();

		if (veh_comp != null)
		{
			veh_comp.origin = GetComponent<VehicleSpawn>();

			// Team 0 maps to team_1's name; any other value, including 1, maps to team_2's.
			if (team == 0) veh_comp.teamName = RoomMultiplayerMenu.instance.team_1.teamName;
			else veh_comp.teamName = RoomMultiplayerMenu.instance.team_2.teamName;
		}

		if (heli_comp != null)
        {
			heli_comp.origin = GetComponent<VehicleSpawn>();

			if (team == 0) heli_comp.teamName = RoomMultiplayerMenu.instance.team_1.teamName;
			else heli_comp.teamName = RoomMultiplayerMenu.instance.team_2.teamName;
		}
	}

	void Update()
	{
		if (!PhotonNetwork.isMasterClient) return;

		bool spawn = true;

		for (int i = 0; i < VehicleHandler.instance.Vehicles.Count; i++)
		{
			if (Vector3.Distance(VehicleHandler.instance.Vehicles[i].transform.position, transform.position) <= 10f)
			{
				spawn = false;
				break;
			}
		}

		timer += Time.deltaTime;

		// The timer resets each period even when the spawn is blocked, so with the default 10 s a
		// blocked respawn retries at 20 s.
		if (timer >= TimeToRespawnAfterDestroy)
		{
			if (spawn && Destroyed) Spawn(LastSavedTeam);

			timer = 0;
		}
	}

	public void NotifyVehicleDestroyed()
	{
		if (PhotonNetwork.isMasterClient)
		{
			timer = 0;
			Destroyed = true;
		}
	}
}
