using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class WeaponScript : MonoBehaviour {

	public bool singleFire;
	public float fireRate = 0.1f;
	public float damage = 20f;
	public float range = 500f;
	public int bulletsPerMag = 30;
	public float reloadTime = 2f;
	public AudioClip fireSound;

	[HideInInspector]
	public int bulletsLeft;
	[HideInInspector]
	public bool fire;
	[HideInInspector]
	public bool canFire;
	[HideInInspector]
	public bool isReload;
	[HideInInspector]
	public bool noBullets;
	[HideInInspector]
	public bool aimed;

	private float nextFireTime;

	void Awake()
	{
		bulletsLeft = bulletsPerMag;
	}

	void Update()
	{
		if (RoomMultiplayerMenu.instance.isPaused || VehicleDetector.instance.CurrentVehicle != null)
		{
			fire = false;
			aimed = false;
			return;
		}

		canFire = Time.time >= nextFireTime;
		fire = CFInput.GetMouseButton(0);
		aimed = CFInput.GetMouseButton(1);

		if ((singleFire ? CFInput.GetMouseButtonDown(0) : fire) && canFire && !isReload && !noBullets)
		{
			Shot();
		}

		if (!isReload && (noBullets || (CFInput.GetKeyDown(KeyCode.R) && bulletsLeft < bulletsPerMag)))
		{
			StartCoroutine(Reload());
		}
	}

	void Shot()
	{
		bulletsLeft--;
		noBullets = bulletsLeft == 0;
		nextFireTime = Time.time + fireRate;

		BroadcastMessage("Fire");
		GetComponent<AudioSource>().clip = fireSound;
		GetComponent<AudioSource>().Play();

		RaycastHit hit;

		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, range))
		{
			DamageHit(hit, damage);
		}
	}

	/// <summary>
	/// A shot's hit, also the helicopter gun's Bullet: damages a player, a vehicle, and flashes a
	/// spawn shield.
	/// </summary>
	public static void DamageHit(RaycastHit hit, float damage)
	{
		// The own avatar ignores raycasts, so any player hit is another one: an enemy in DM,
		// in TDM only when on the other team.
		PlayerDamage player = hit.collider.GetComponentInParent<PlayerDamage>();
		if (player != null && ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM" || (string)player.photonView.owner.customProperties["TeamName"] != (string)PhotonNetwork.player.customProperties["TeamName"]))
		{
			player.TotalDamage(damage, PhotonNetwork.player);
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

	IEnumerator Reload()
	{
		isReload = true;
		BroadcastMessage("Reloading", reloadTime);

		yield return new WaitForSeconds(reloadTime);

		bulletsLeft = bulletsPerMag;
		noBullets = false;
		isReload = false;
	}

	public void selectWeapon()
	{
		// A switch stops a running reload; an empty magazine then reloads again.
		isReload = false;
		BroadcastMessage("takeIn");
	}

	public void deselectWeapon()
	{
		BroadcastMessage("takeOut");
	}
}
