/*
 * Build registers the two weapon prefabs under "weapons/Rifle" and "weapons/Sniper", the paths
 * MainScene.AddWeapon loads. It also registers a "Player" prefab whose camera child carries the
 * look script, vehicle detector, flashlight and weapon manager. BuildMapPart and BuildHud run
 * during a map scene build and add the pickup on the ground and the ammo text.
 */
using UnityEngine;
using UnityEngine.UI;

// The player's prefabs (avatar, weapons), the weapon item on the map and the ammo on the HUD.
public static class PlayerPrefabs
{
	public static void Build()
	{
		// The arguments are, in order: single fire, fire rate, damage, bullets per magazine,
		// reload time, then animation clip names. The rifle is automatic with a 30-round magazine;
		// the sniper fires single shots from a 5-round one.
		GameObject rifle = WeaponPrefab("Rifle", false, 0.1f, 25, 30, 2f, "Idle", "Reload", "Fire", "TakeIn", "TakeOut");
		rifle.AddComponent<WeaponAnimation>();
		Resources.Add("weapons/Rifle", Engine.Prefab(rifle));

		// The sniper reloads in three clip steps instead of one Reload clip.
		GameObject sniper = WeaponPrefab("Sniper", true, 1f, 100, 5, 3f, "Idle", "Reload_1_3", "Reload_2_3", "Reload_3_3", "Fire", "TakeIn", "TakeOut");
		sniper.AddComponent<SniperAnimation>();
		SniperScope scope = sniper.AddComponent<SniperScope>();
		scope.scopeTexture = new Texture2D(1, 1);
		// The scope's objectsToDeactivate list holds only the SniperModel child.
		scope.objectsToDeactivate = new[] { Prefabs.Part("SniperModel", sniper.transform) };
		Resources.Add("weapons/Sniper", Engine.Prefab(sniper));

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.AddComponent<PhotonView>();
		PlayerNetworkController network = player.AddComponent<PlayerNetworkController>();
		player.AddComponent<PlayerDamage>();
		FPScontroller motor = player.AddComponent<FPScontroller>();
		WeaponPickUp pickUp = player.AddComponent<WeaponPickUp>();
		// Frozen rotation keeps collisions from tipping the 1×2×1 box body over.
		player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);

		GameObject camera = Prefabs.Part("PlayerCamera", player.transform);
		// The MainCamera tag lets Camera.main find this camera; Host's click command uses
		// Camera.main to aim the mouse.
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0, 0.8f, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<FPSMouseLook>();
		VehicleDetector detector = camera.AddComponent<VehicleDetector>();

		GameObject flashlight = Prefabs.Part("Flashlight", camera.transform);
		Flashlight light = flashlight.AddComponent<Flashlight>();
		light.flashLight = flashlight.AddComponent<Light>();
		light.OnOffAudio = new AudioClip("FlashlightClick", 0.1f);
		// The flashlight is registered with the detector as an object to disable while a vehicle
		// is in use.
		detector.ObjectsToDisableWhenUsingVehicle.Add(flashlight);

		GameObject weapons = Prefabs.Part("Weapons", camera.transform);
		weapons.AddComponent<WeaponManager>().takeInAudio = new AudioClip("WeaponTakeIn", 0.5f);
		weapons.AddComponent<WeaponCrosshair>().crosshairTexture = new Texture2D(1, 1);

		// The camera starts inactive in the prefab. It and the motor and pickup scripts are given
		// to the network controller as its local-only objects and scripts.
		network.LocalObjects = new[] { camera };
		network.LocalScripts = new MonoBehaviour[] { motor, pickUp };
		camera.SetActive(false);
		Resources.Add("Player", Engine.Prefab(player));
	}

	public static void BuildMapPart()
	{
		GameObject item = new GameObject("Sniper");
		// The pickup sits at (-20, 1, -6), 6 units from the red spawn at (-20, 1, 0). Its 2×2×2
		// box is a trigger, so players pass through it.
		item.transform.position = new Vector3(-20, 1, -6);
		BoxCollider trigger = item.AddComponent<BoxCollider>();
		trigger.size = new Vector3(2, 2, 2);
		trigger.isTrigger = true;
		item.AddComponent<WeaponItem>();
		item.AddComponent<ZALVITIA.Rotator>();
	}

	public static void BuildHud(Transform hud)
	{
		GameObject ammo = Prefabs.Part("AmmoDisplay", hud);
		ammo.AddComponent<Text>();
		ammo.AddComponent<AmmoDisplay>();
	}

	/// <summary>
	/// Each clip is added under its own name, and the fire sound is named after the weapon plus
	/// "Shot".
	/// </summary>
	static GameObject WeaponPrefab(string name, bool singleFire, float fireRate, float damage, int bullets, float reloadTime, params string[] clips)
	{
		GameObject weapon = new GameObject(name);
		WeaponScript script = weapon.AddComponent<WeaponScript>();
		script.singleFire = singleFire;
		script.fireRate = fireRate;
		script.damage = damage;
		script.bulletsPerMag = bullets;
		script.reloadTime = reloadTime;
		script.fireSound = new AudioClip(name + "Shot", 0.3f);
		Animation animation = weapon.AddComponent<Animation>();
		foreach (string clip in clips)
		{
			animation.AddClip(new AnimationClip(clip, 1f), clip);
		}
		return weapon;
	}
}
