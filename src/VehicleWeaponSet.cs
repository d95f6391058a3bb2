/*
 * Serializable data for one vehicle weapon, holding its fixed settings alongside its running
 * cooldown and ammo counters.
 */
using UnityEngine;

[System.Serializable]
public class VehicleWeaponSet
{
	public float FireRate;
	public float CurCooldown;
	public float Cooldown;
	public bool InstantiateOverNetwork;
	public Transform[] ShootPos;
	public GameObject Projectile;
	public AudioClip clip;
	public int CurAmmoSpent;
	public int AmmoToSpendTilCooldown;
	public GameObject[] MuzzleFlashes;
}
