/*
 * Vehicle tests: pad spawning, helicopter flight and exit, re-entry delay, guns and rockets,
 * ramming, destruction and respawn, inactivity clean-up, the jeep, team shields, and network
 * copies. Join creates a room and spawns on team 0 (Red). Board places the soldier 4 units to the
 * target's -x side and presses E. Heli returns Red's helicopter, or null once it is gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests : World
{
	Transform Me => RoomMultiplayerMenu.instance.Player.transform;
	GameObject Heli => VehicleHandler.instance.Vehicles.Select(v => v.gameObject).FirstOrDefault(v => v.GetComponent<HelicopterBehaviour>()?.teamName == "Red");
	HelicopterBehaviour Behaviour => Heli.GetComponent<HelicopterBehaviour>();

	void Join(string mode = "TDM")
	{
		Cmd("click PlayAsGuestButton", "click JoinRegionUSButton");
		Wait(1);
		Cmd("click ShowCreateButton", "click " + mode, "click CreateRoomButton");
		Wait(1);
		Cmd(mode == "TDM" ? "click JoinTeamButton0" : "click JoinTeamDMButton0");
		Wait(1);
	}

	void Board(string vehicle)
	{
		Me.GetComponent<PlayerNetworkController>().TeleportPosition(Find(vehicle).transform.position + new Vector3(-4, 1, 0));
		Cmd("key E");
	}

	PlayerDamage Peer(string name, string team, Vector3 at)
	{
		Cmd("peer " + name + " " + team);
		PlayerDamage peer = Object.FindObjectsOfType<PlayerDamage>().First(p => p.photonView.owner.name == name);
		// The teleport goes out as an RPC to all clients, as a remote player's would, and the last
		// test checks the resulting position.
		peer.photonView.RPC("TeleportPosition", PhotonTargets.All, at);
		return peer;
	}

	[Fact]
	public void MasterSpawnsEachPadsVehicleForItsTeamAndRefillsNoOccupiedPad()
	{
		Join();
		// The master spawns one helicopter per team and a Red jeep.
		Assert.Equal(new[] { "Red", "Blue" }, VehicleHandler.instance.Vehicles.Select(v => v.GetComponent<HelicopterBehaviour>()).Where(h => h != null).Select(h => h.teamName));
		Assert.Equal("Red", Find("Jeep(Clone)").GetComponent<VehicleBehaviour>().teamName);
		Wait(10.5f);
		// After 10.5 s the count is still 3, and moving the jeep off its pad does not add a new
		// jeep within another 10.5 s.
		Assert.Equal(3, VehicleHandler.instance.Vehicles.Count);
		Find("Jeep(Clone)").transform.position = new Vector3(-15, 0, -15);
		Wait(10.5f);
		Assert.Equal(3, VehicleHandler.instance.Vehicles.Count);
	}

	[Fact]
	public void HelicopterEntersLiftsOffAndLetsThePlayerOutBesideIt()
	{
		Join();
		Board("RedHelicopterPad");
		// Boarding switches to the chase camera, disables the soldier controller and removes the
		// rifle.
		Assert.Equal(CameraMode.HelicopterChase, VehicleDetector.instance.mode);
		Assert.False(Me.GetComponent<FPScontroller>().enabled);
		Assert.Null(Find("Rifle(Clone)"));
		Cmd("hold Space 2");
		Wait(1);
		HelicopterController controller = Heli.GetComponent<HelicopterController>();
		Assert.InRange(controller.EngineForce, 19, 20);
		Assert.True(Heli.transform.position.y > 2);
		Assert.True(controller.MainRotorController.RotarSpeed > 0);
		float heading = Heli.transform.eulerAngles.y;
		Vector3 flying = Heli.transform.position;
		// While paused, LeftControl and D are ignored: the helicopter keeps rising with its engine
		// force, but its x, z and heading stay put.
		Cmd("key Tab", "hold LeftControl 1", "hold D 1", "wait 1");
		Assert.InRange(controller.EngineForce, 19, 20);
		Assert.True(Heli.transform.position.y > flying.y);
		Assert.Equal(flying.x, Heli.transform.position.x, 1);
		Assert.Equal(flying.z, Heli.transform.position.z, 1);
		Assert.Equal(heading, Heli.transform.eulerAngles.y, 1);
		Assert.Equal(heading, Behaviour.CameraReference.eulerAngles.y, 1);
		Cmd("key Tab");
		Vector3 chase = Camera.main.transform.position;
		Cmd("key C");
		Assert.NotEqual(chase, Camera.main.transform.position);

		Cmd("key E");
		// Exiting places the player 2 up and 5 to the helicopter's left, restores the rifle and
		// the FPS camera, and cuts the engine.
		Vector3 beside = Heli.transform.position + Vector3.up * 2 - Heli.transform.right * 5;
		Assert.Equal(CameraMode.FPS, VehicleDetector.instance.mode);
		Assert.True(Vector3.Distance(beside, Me.position) < 0.5f);
		Assert.NotNull(Find("Rifle(Clone)"));
		Assert.Null(Behaviour.PlayerInside);
		Assert.Equal(0, controller.EngineForce);
	}

	[Fact]
	public void NoEntryAgainWithinHalfASecond()
	{
		Join();
		Board("RedHelicopterPad");
		Wait(0.6f);
		// The second E comes right after exiting and is refused; half a second later entry works
		// again.
		Cmd("key E", "key E");
		Assert.Null(VehicleDetector.instance.CurrentVehicle);
		Wait(0.5f);
		Cmd("key E");
		Assert.NotNull(VehicleDetector.instance.CurrentVehicle);
	}

	[Fact]
	public void GunSpendsAmmoUntilItsCooldownAndHurtsAVehicle()
	{
		Join();
		GameObject jeep = Find("Jeep(Clone)");
		jeep.transform.position = new Vector3(-15, 0, 15);
		Board("RedHelicopterPad");
		// The pitch aims the gun down at the jeep placed at (-15, 0, 15). Firing for 0.55 s spends
		// 10 of the 40 rounds and damages the jeep.
		Cmd("axis Mouse Y -4.67");
		Cmd("mouse 0 0.55");
		Assert.Equal("30", Text("AmmoDisplay"));
		Assert.True(Printed("(sound) HelicopterGun"));
		Assert.True(jeep.GetComponent<VehicleDamage>().Health < 400);
		// Holding longer empties the gun and shows the reloading sprite; three seconds later the
		// gun is back to 40.
		Cmd("mouse 0 2");
		Assert.Equal("0", Text("AmmoDisplay"));
		Assert.True(Find("ReloadingSprite").GetComponent<UnityEngine.UI.Image>().enabled);
		Wait(3);
		Assert.Equal("40", Text("AmmoDisplay"));
	}

	[Fact]
	public void GunHurtsAnyoneElseInDm()
	{
		Join("DM");
		PlayerDamage other = Peer("Bob", "Red", new Vector3(-15, 1, 15));
		Board("RedHelicopterPad");
		Cmd("axis Mouse Y -4.67", "mouse 0 0.55");
		Assert.True(other.health < 100);
	}

	[Fact]
	public void RocketExplodesNearAnEnemyAndRammingHurtsOnlyEnemies()
	{
		Join();
		PlayerDamage enemy = Peer("Bob", "Blue", new Vector3(-15, 1, 15));
		PlayerDamage mate = Peer("Ann", "Red", new Vector3(-35, 1, 40));
		Board("RedHelicopterPad");
		// Key 2 selects rockets. One rocket exploding near the enemy takes 80 health and leaves 5
		// rockets.
		Cmd("key 2", "axis Mouse Y -4.67", "mouse 0 0.55");
		Wait(1);
		Assert.Equal(20, enemy.health);
		Assert.Equal("5", Text("AmmoDisplay"));

		foreach (PlayerDamage peer in new[] { mate, enemy })
		{
			// Each peer gets the helicopter dropped on it from just above. The teammate is
			// unharmed, while the enemy, left at 20 health, is killed and credited.
			Heli.transform.position = peer.transform.position + Vector3.up * 1.02f;
			Heli.GetComponent<Rigidbody>().velocity = new Vector3(2, -2, 0);
			Wait(0.1f);
		}
		Assert.Equal(100, mate.health);
		Assert.Equal(1, (int)PhotonNetwork.player.customProperties["Kills"]);
	}

	[Fact]
	public void DestroyedHelicopterPutsItsDriverOutAndItsPadRespawnsIt()
	{
		Join();
		Board("RedHelicopterPad");
		// Destroying the helicopter ejects its driver to the FPS camera. The pad brings a new
		// helicopter between 9.5 and 10.1 s later.
		Heli.GetComponent<VehicleDamage>().ApplyDamage(1000);
		Assert.Null(VehicleDetector.instance.CurrentVehicle);
		Assert.Equal(CameraMode.FPS, VehicleDetector.instance.mode);
		Wait(9.5f);
		Assert.Null(Heli);
		Wait(0.6f);
		Assert.NotNull(Heli);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void UnattendedHelicopterIsDestroyedAfterTenSeconds(bool driverDies)
	{
		Join();
		Board("RedHelicopterPad");
		Wait(0.6f);
		Cmd("key E");
		Wait(6);
		// Boarding again at six seconds restarts the inactivity timer. Without that restart, the
		// helicopter would be gone before the later checks.
		Board("RedHelicopterPad");
		Wait(0.6f);
		if (driverDies) Me.GetComponent<PlayerDamage>().TotalDamage(100);
		else Cmd("key E");
		Assert.Equal(AmmoDisplayMode.Player, AmmoDisplay.instance.mode);
		// Whether the driver leaves or dies, the helicopter survives 9.8 s unattended and is
		// destroyed by 10.1 s.
		Wait(9.8f);
		Assert.NotNull(Heli);
		Wait(0.3f);
		Assert.True(Printed("Destroying Vehicle because of inactivity"));
		Assert.Null(Heli);
	}

	[Fact]
	public void JeepDrivesTurnsAndDiesInTheKillZone()
	{
		Join();
		Board("Jeep(Clone)");
		Transform jeep = Find("Jeep(Clone)").transform;
		Assert.Equal(CameraMode.VehicleChase, VehicleDetector.instance.mode);
		Assert.Null(Find("Rifle(Clone)"));
		Cmd("hold W 0.5");
		Assert.InRange(jeep.position.z, -22, -20);
		Cmd("hold D 0.5");
		// Half a second of D turns the jeep to a yaw of 225, and the chase camera follows.
		Assert.Equal(225, jeep.eulerAngles.y, 0);
		Assert.Equal(225, Camera.main.transform.eulerAngles.y, 0);
		Cmd("key E");
		Assert.Equal(CameraMode.FPS, VehicleDetector.instance.mode);
		Assert.NotNull(Find("Rifle(Clone)"));

		Wait(0.6f);
		// Turning left and driving for three seconds reaches the kill zone, which destroys the
		// jeep and clears the current vehicle.
		Cmd("key E", "hold A 0.5", "hold W 3");
		Assert.Null(Find("Jeep(Clone)"));
		Assert.Null(VehicleDetector.instance.CurrentVehicle);
	}

	[Fact]
	public void ShieldFlashesWhenHitAndLetsOnlyItsTeamsVehiclesThrough()
	{
		Join();
		// Firing upward hits the Red shield, which flashes (alpha above 0) and plays its hit
		// sound.
		Cmd("axis Mouse Y 20", "mouse 0", "wait 0");
		Assert.True(Find("RedShield").GetComponent<Renderer>().material.color.a > 0);
		Assert.True(Printed("(sound) ShieldHit"));

		Find("JeepPad").GetComponent<VehicleSpawn>().Spawn(1);
		Transform blueJeep = VehicleHandler.instance.Vehicles.Last().transform;
		Collider blue = Find("BlueShield").GetComponent<Collider>();
		// A Blue vehicle at the shield makes the Blue shield a trigger, so it can pass. The Red
		// helicopter there makes the Blue shield solid, while the Red shield lets it through.
		Place(blueJeep, 0);
		Assert.True(blue.isTrigger);
		blueJeep.position = new Vector3(0, 0, 80);
		Place(Heli.transform, 0);
		Assert.False(blue.isTrigger);
		Place(Heli.transform, -45);
		Assert.True(Find("RedShield").GetComponent<Collider>().isTrigger);
	}

	void Place(Transform vehicle, float x)
	{
		// Puts a vehicle 5 up at the given x, facing +x, then waits one frame so the shields can
		// react.
		vehicle.position = new Vector3(x, 5, 0);
		vehicle.rotation = Quaternion.Euler(0, 90, 0);
		Wait(0);
	}

	[Fact]
	public void PeerCopyFollowsTheStreamAndReplaysShots()
	{
		Join();
		Board("RedHelicopterPad");
		HelicopterBehaviour mine = Behaviour;
		PhotonPlayer peer = PhotonNetwork.AddPeer("Bob");
		HelicopterBehaviour copy = PhotonNetwork.InstantiateFor(peer, "Helicopter", new Vector3(0, 0, 40), Quaternion.identity).GetComponent<HelicopterBehaviour>();
		PhotonStream stream = new PhotonStream(true);
		Input.HoldMouse(0, true);
		Wait(0.2f);
		// The stream is written after 0.2 s of fire, so it carries the shot. Our helicopter then
		// moves 20 units away so the copy's position can only come from the stream.
		mine.OnPhotonSerializeView(stream, new PhotonMessageInfo());
		Input.HoldMouse(0, false);
		Vector3 sent = mine.transform.position;
		mine.transform.position += Vector3.forward * 20;
		copy.OnPhotonSerializeView(new PhotonStream(false, stream.ToArray()), new PhotonMessageInfo());
		Wait(1.5f);
		// Within 1.5 s the copy has moved to the streamed position, taken its team from the
		// stream, and replayed the shot as a bullet that does no damage.
		Assert.True(Vector3.Distance(copy.transform.position, sent) < 0.5f);
		Assert.Equal("Red", copy.teamName);
		Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => !b.doDamage);
		Assert.Equal(new Vector3(5, 1, 5), Peer("Ann", "Red", new Vector3(5, 1, 5)).transform.position);
	}
}
