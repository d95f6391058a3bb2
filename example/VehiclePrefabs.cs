/*
 * Build makes an explosion, a rocket that carries it and a bullet, then a helicopter with two
 * weapon sets and two rotors, and a jeep. The helicopter, jeep and rocket are registered in
 * Resources. BuildMapPart runs in a map build after the room manager exists. It places two
 * helicopter pads and a jeep pad, a shield above each team's spawn, and a kill zone. The pads load
 * vehicle prefabs by name, so Build must run first.
 */
using UnityEngine;

// The vehicles (helicopter, jeep), their shots, and the map's pads, shields and kill zone.
public static class VehiclePrefabs
{
	public static void Build()
	{
		GameObject explosion = new GameObject("Explosion");
		explosion.AddComponent<ExplosionDamage>();
		explosion.AddComponent<WaitForDestroy>().lifeTime = 1;
		// The explosion and bullet become prefabs but are not added to Resources. They are reached
		// only through projectile.explosion and the gun set's Projectile.
		Engine.Prefab(explosion);

		GameObject rocket = new GameObject("Rocket");
		rocket.AddComponent<PhotonView>();
		rocket.AddComponent<Rigidbody>().useGravity = false;
		rocket.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		Projectile projectile = rocket.AddComponent<Projectile>();
		// The rocket ignores gravity and is pushed with force 60 on start.
		projectile.explosion = explosion;
		projectile.ProjectileForce = 60;
		projectile.ApplyProjectileForceOnStart = true;
		Resources.Add("Rocket", Engine.Prefab(rocket));

		GameObject bullet = new GameObject("Bullet");
		bullet.AddComponent<Bullet>();
		Engine.Prefab(bullet);

		GameObject heli = Vehicle("Helicopter", new Vector3(4, 2.5f, 4), 1000);
		heli.GetComponent<Rigidbody>().drag = 1;
		heli.AddComponent<AudioSource>().clip = new AudioClip("HelicopterEngine", 2);
		heli.GetComponent<AudioSource>().loop = true;
		HelicopterBehaviour behaviour = heli.AddComponent<HelicopterBehaviour>();
		behaviour.CameraForwardOffset = 14;
		behaviour.CameraVerticalOffset = 5;
		behaviour.AltCameraForwardOffset = 7;
		behaviour.AltCameraHorizontalOffset = -2;
		behaviour.AltCameraVerticalOffset = 3;
		behaviour.CameraReference = Part("CameraReference", heli, Vector3.zero).transform;
		behaviour.HitClips = new[] { new AudioClip("HelicopterHit", 0.5f) };
		behaviour.ReloadClip = new AudioClip("HelicopterReload", 1);
		behaviour.CrossHair = new Sprite();
		// The gun set fires 40 bullets before a 3 cooldown and shoots from both side guns. The
		// rocket set below fires 6 networked rockets before a 5 cooldown.
		behaviour.Weapons.Add(new VehicleWeaponSet
		{
			FireRate = 0.1f, Cooldown = 3, AmmoToSpendTilCooldown = 40, Projectile = bullet, clip = new AudioClip("HelicopterGun", 0.2f),
			ShootPos = new[] { Part("GunLeft", heli, new Vector3(-1, 1, 3.5f)).transform, Part("GunRight", heli, new Vector3(1, 1, 3.5f)).transform },
			MuzzleFlashes = new[] { Part("GunFlash", heli, new Vector3(0, 1, 3.5f)) }
		});
		behaviour.Weapons.Add(new VehicleWeaponSet
		{
			FireRate = 0.5f, Cooldown = 5, AmmoToSpendTilCooldown = 6, InstantiateOverNetwork = true, Projectile = rocket, clip = new AudioClip("RocketLaunch", 0.5f),
			ShootPos = new[] { Part("RocketPod", heli, new Vector3(0, 0.5f, 3.5f)).transform },
			MuzzleFlashes = new[] { Part("RocketFlash", heli, new Vector3(0, 0.5f, 3.5f)) }
		});
		// Only the first muzzle flash of each set is hidden; each set here has exactly one.
		foreach (VehicleWeaponSet set in behaviour.Weapons) set.MuzzleFlashes[0].SetActive(false);
		HelicopterController controller = heli.AddComponent<HelicopterController>();
		controller.MainRotorController = Part("MainRotor", heli, new Vector3(0, 2.5f, 0)).AddComponent<RotorController>();
		controller.SubRotorController = Part("TailRotor", heli, new Vector3(0, 2, -4)).AddComponent<RotorController>();
		// The tail rotor turns about the x axis; the main rotor keeps its default axis.
		controller.SubRotorController.Axis = Vector3.right;
		Resources.Add("Helicopter", Engine.Prefab(heli));

		// The jeep's box is 3×1.5×3 with 400 health, against the helicopter's 4×2.5×4 with 1000.
		GameObject jeep = Vehicle("Jeep", new Vector3(3, 1.5f, 3), 400);
		VehicleBehaviour car = jeep.AddComponent<VehicleBehaviour>();
		car.CameraForwardOffset = 8;
		car.CameraVerticalOffset = 3;
		car.AltCameraForwardOffset = 4;
		car.AltCameraVerticalOffset = 2;
		Resources.Add("Jeep", Engine.Prefab(jeep));
	}

	public static void BuildMapPart()
	{
		new GameObject("VehicleHandler").AddComponent<VehicleHandler>();
		RoomMultiplayerMenu room = Object.FindObjectOfType<RoomMultiplayerMenu>();
		// Pads carry team indices 0 and 1. The red and blue helicopter pads mirror each other at x
		// = ∓35; the team 0 jeep pad faces 180.
		room.VehicleSpawnPoints = new[]
		{
			Pad("RedHelicopterPad", "Helicopter", new Vector3(-35, 0, 15), 0, 0),
			Pad("BlueHelicopterPad", "Helicopter", new Vector3(35, 0, 15), 0, 1),
			Pad("JeepPad", "Jeep", new Vector3(-35, 0, -15), 180, 0)
		};

		// Each shield is centred above its spawn at y = 6. The 14×4×14 box spans y = 4 to 8.
		Shield("RedShield", room.team_1.teamName, room.team_1SpawnPoints[0]);
		Shield("BlueShield", room.team_2.teamName, room.team_2SpawnPoints[0]);

		// The 20×0.5×10 box centred at (-35, 0.25, -45) covers x = -45 to -25, y = 0 to 0.5 and z
		// = -50 to -40.
		GameObject kill = Part("KillZone", null, new Vector3(-35, 0.25f, -45));
		kill.AddComponent<BoxCollider>().size = new Vector3(20, 0.5f, 10);
		kill.AddComponent<KillPlayerIfTouch>();
	}

	static VehicleSpawnPoint Pad(string name, string vehicle, Vector3 position, float heading, int team)
	{
		GameObject pad = Part(name, null, position);
		pad.transform.rotation = Quaternion.Euler(0, heading, 0);
		// The vehicle string must be a name Build registered, "Helicopter" or "Jeep".
		pad.AddComponent<VehicleSpawn>().VehicleToSpawn = Resources.Load<GameObject>(vehicle);
		return new VehicleSpawnPoint { point = pad.transform, team = team };
	}

	static void Shield(string name, string team, Transform spawn)
	{
		GameObject shield = Part(name, null, new Vector3(spawn.position.x, 6, spawn.position.z));
		shield.AddComponent<BoxCollider>().size = new Vector3(14, 4, 14);
		shield.AddComponent<MeshRenderer>();
		SpawnProtection protection = shield.AddComponent<SpawnProtection>();
		protection.Team = team;
		protection.HitClip = new AudioClip("ShieldHit", 0.3f);
	}

	static GameObject Vehicle(string name, Vector3 size, float health)
	{
		GameObject vehicle = new GameObject(name);
		vehicle.AddComponent<PhotonView>();
		vehicle.AddComponent<Rigidbody>();
		BoxCollider box = vehicle.AddComponent<BoxCollider>();
		box.size = size;
		// The centre is raised by half the height so the box's bottom sits at the origin. The
		// helicopter's 2.5 height gives a centre of 1.25 and a span from 0 to 2.5.
		box.center = new Vector3(0, size.y / 2, 0);
		vehicle.AddComponent<VehicleDamage>().Health = health;
		vehicle.AddComponent<VehicleCollisionLayerControl>();
		return vehicle;
	}

	/// <summary>
	/// The position is local to the parent. A null parent leaves the part at the root, where the
	/// position becomes its world position.
	/// </summary>
	static GameObject Part(string name, GameObject parent, Vector3 position)
	{
		GameObject part = Prefabs.Part(name, parent?.transform);
		part.transform.localPosition = position;
		return part;
	}
}
