/*
 * Player control tests: movement by keyboard style, mouse look, firing and reloading, friendly
 * fire, weapon pickup and switching, and the flashlight. Join sets the account level before
 * joining the region, so level-gated weapons are in the loadout, then creates a room and spawns on
 * team 0. Peer spawns a remote avatar and moves it to a given x.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : World
{
	Transform Me => RoomMultiplayerMenu.instance.Player.transform;
	WeaponScript Selected => Me.GetComponentInChildren<WeaponManager>().SelectedWeapon;

	void Join(string mode = "TDM", int level = 0)
	{
		Cmd("click PlayAsGuestButton");
		Authentication.instance.MyAccount.level = level;
		Cmd("click JoinRegionUSButton");
		Wait(1);
		Cmd("click ShowCreateButton");
		Cmd("click " + mode);
		Cmd("click CreateRoomButton");
		Wait(1);
		Cmd(mode == "TDM" ? "click JoinTeamButton0" : "click JoinTeamDMButton0");
		Wait(1);
	}

	PlayerDamage Peer(string name, string team, float x = 0)
	{
		Cmd("peer " + name + " " + team);
		PlayerDamage peer = Object.FindObjectsOfType<PlayerDamage>().First(p => p.photonView.owner.name == name);
		peer.GetComponent<PlayerNetworkController>().TeleportPosition(new Vector3(x, 1, 0));
		return peer;
	}

	[Fact]
	public void MovesByKeyboardStyleAndTurnsByMouse()
	{
		Join();
		float x = Me.position.x;
		Cmd("hold W 1");
		// The player faces +x (yaw 90), so one second of forward movement covers 4 to 6 units.
		Assert.InRange(Me.position.x - x, 4, 6);

		Cmd("key Tab");
		Cmd("click IngameSettingsButton");
		Cmd("click SetStyleZQSD");
		Cmd("key Tab");
		Cmd("key Tab");
		x = Me.position.x;
		Cmd("hold W 1");
		// Under ZQSD, W no longer moves the player and Z moves forward.
		Assert.Equal(x, Me.position.x, 2);
		Cmd("hold Z 1");
		Assert.InRange(Me.position.x - x, 4, 6);

		Cmd("axis Mouse X 10");
		// A mouse X of 10 turns the player 15°, 1.5° per unit, from the starting yaw of 90.
		Assert.Equal(90 + 10 * 1.5f, Me.eulerAngles.y, 1);
		Cmd("axis Mouse Y 10");
		// A mouse Y of 10 pitches the camera up by 15°, which reads as 345 in local Euler angles.
		Assert.Equal(360 - 15f, Me.Find("PlayerCamera").localEulerAngles.x, 1);
	}

	[Fact]
	public void NoMoveOrLookWhilePaused()
	{
		Join();
		Vector3 start = Me.position;
		Cmd("key Tab");
		Cmd("hold W 1");
		Cmd("axis Mouse X 10");
		Assert.Equal(start.x, Me.position.x, 2);
		Assert.Equal(90, Me.eulerAngles.y, 1);
	}

	[Fact]
	public void ShotDamagesEnemyAndEmptyMagazineReloads()
	{
		Join();
		PlayerDamage enemy = Peer("Bob", "Blue");
		Cmd("mouse 0");
		Assert.Equal("29", Text("AmmoDisplay"));
		// One rifle hit takes 25 health, from 100 to 75.
		Assert.Equal(75, enemy.health);
		Assert.True(Printed("(sound) RifleShot"));

		// Four seconds of fire empties the magazine and kills the enemy with four 25-point hits.
		// After a two-second reload the magazine is back to 30.
		Cmd("mouse 0 4");
		Assert.True(Selected.isReload);
		Assert.Equal("0", Text("AmmoDisplay"));
		Wait(2);
		Assert.Equal("30", Text("AmmoDisplay"));
		Assert.Equal(1, (int)PhotonNetwork.player.customProperties["Kills"]);
	}

	[Fact]
	public void TeammateIsSparedInTdm()
	{
		Join();
		PlayerDamage mate = Peer("Ann", "Red");
		Cmd("mouse 0");
		Assert.Equal(100, mate.health);
	}

	[Fact]
	public void EveryoneElseIsAnEnemyInDm()
	{
		Join("DM");
		PlayerDamage other = Peer("Ann", "Red");
		Cmd("mouse 0");
		Assert.Equal(75, other.health);
	}

	[Fact]
	public void RKeyReloadsAPartMagazine()
	{
		Join();
		Cmd("mouse 0");
		Cmd("key R");
		Assert.True(Selected.isReload);
		// A shot during the reload spends nothing; the display stays at 29 until the reload fills
		// it.
		Cmd("mouse 0");
		Assert.Equal("29", Text("AmmoDisplay"));
		Wait(2.1f);
		Assert.Equal("30", Text("AmmoDisplay"));
	}

	[Fact]
	public void SniperFiresOncePerClickAndAimsThroughTheScope()
	{
		Join(level: 2);
		Cmd("key 2");
		Wait(1);
		Assert.Equal("Sniper(Clone)", Selected.name);
		Assert.Equal("5", Text("AmmoDisplay"));

		// Holding fire for two seconds spends one sniper round, so the sniper fires once per
		// click.
		Cmd("mouse 0 2");
		Assert.Equal("4", Text("AmmoDisplay"));
		Cmd("mouse 0");
		Assert.Equal("3", Text("AmmoDisplay"));

		// Holding the right button aims through the scope and hides the sniper model; releasing it
		// shows the model again.
		Input.HoldMouse(1, true);
		Wait(0.1f);
		Assert.Null(Find("SniperModel"));
		Input.HoldMouse(1, false);
		Wait(0.1f);
		Assert.NotNull(Find("SniperModel"));
	}

	[Fact]
	public void ThirdPersonCrosshairSpreadsAndShotsPassOwnBody()
	{
		Join();
		PlayerDamage enemy = Peer("Bob", "Blue", -10);
		Cmd("key C");
		// C switches to third person and the mouse pitch aims at the enemy placed ahead at x -10.
		// The crosshair's spread distance is read through reflection because the field is private.
		Cmd("axis Mouse Y -3.8");
		WeaponCrosshair crosshair = Me.GetComponentInChildren<WeaponCrosshair>();
		var distance = typeof(WeaponCrosshair).GetField("distance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Wait(1);
		Assert.InRange((float)distance.GetValue(crosshair), 35, 41);
		Cmd("mouse 0 0.2");
		// Firing widens the spread, and the shots hit the enemy instead of being blocked by the
		// player's own body.
		Assert.InRange((float)distance.GetValue(crosshair), 60, 120);
		Assert.True(enemy.health < 100);
	}

	[Fact]
	public void NoShotWhilePaused()
	{
		Join();
		Cmd("key Tab");
		Cmd("mouse 0");
		Assert.Equal(30, Selected.bulletsLeft);
	}

	[Fact]
	public void PicksUpTheItemItStandsOn()
	{
		Join();
		Cmd("key F");
		// F at the spawn point picks up nothing.
		Assert.Single(Me.GetComponentInChildren<WeaponManager>().allWeapons);
		// Moving sideways for 1.2 s puts the player on the sniper pickup. Picking it up selects
		// and shows the sniper and removes the pickup from the scene.
		Cmd("hold D 1.2");
		Cmd("key F");
		Wait(1);
		Assert.Equal("Sniper(Clone)", Selected.name);
		Assert.True(Selected.gameObject.activeSelf);
		Assert.Equal("5", Text("AmmoDisplay"));
		Assert.Null(Find("Sniper"));
		Cmd("key 1", "wait 1");
		Assert.Equal("30", Text("AmmoDisplay"));
		Cmd("key 2", "wait 1");
		Assert.Equal("5", Text("AmmoDisplay"));
		// Keys 1 and 2 select weapon slots, and N and M also switch weapons, as the ammo displays
		// show.
		Cmd("key N", "wait 1");
		Assert.Equal("30", Text("AmmoDisplay"));
		Cmd("key M", "key N", "wait 1");
		Assert.Equal("5", Text("AmmoDisplay"));
		Me.GetComponent<PlayerNetworkController>().TeleportPosition(Find("RedHelicopterPad").transform.position + new Vector3(-4, 1, 0));
		// Pressing 1 while in the helicopter and then exiting must leave the selected weapon
		// active again.
		Cmd("key E", "wait 0.6", "key 1", "key E", "wait 1");
		Assert.True(Selected.gameObject.activeSelf);
	}

	[Fact]
	public void GTogglesTheFlashlight()
	{
		Join();
		Light light = Me.GetComponentInChildren<Light>();
		Assert.False(light.enabled);
		Cmd("key G");
		Assert.True(light.enabled);
		Assert.True(Printed("(sound) FlashlightClick"));
		Cmd("key G");
		Assert.False(light.enabled);
	}
}
