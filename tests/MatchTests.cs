/*
 * In-match tests: team joining and balance, the scoreboards, the pause menu, round results,
 * nameplates and kill credit. Match creates a room, optionally with a one-minute round, as a
 * guest. Peer adds a remote player through the "peer" command and sets its Kills property, which
 * feeds the boards and the team totals. Avatar finds a player's PlayerDamage by its owner's name,
 * and Rows turns board slots into "name kills" strings.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : World
{
	RoomMultiplayerMenu Room => RoomMultiplayerMenu.instance;
	object Mine(string key) => PhotonNetwork.player.customProperties[key];

	void Match(string mode = "TDM", bool oneMinute = false)
	{
		Cmd("click PlayAsGuestButton", "click JoinRegionEUButton");
		Wait(1);
		Cmd("click ShowCreateButton", "click " + mode);
		// One step down from the default round time gives the one-minute round used by the
		// round-end tests.
		if (oneMinute) Cmd("click RoundTimePrevious");
		Cmd("click CreateRoomButton");
		Wait(1);
	}

	PhotonPlayer Peer(string name, string team, int kills = 0)
	{
		Cmd("peer " + name + " " + team);
		PhotonPlayer peer = PhotonNetwork.otherPlayers.First(p => p.name == name);
		peer.SetCustomProperties(new Hashtable { { "Kills", kills } });
		return peer;
	}

	PlayerDamage Avatar(string name) => Object.FindObjectsOfType<PlayerDamage>().First(p => p.photonView.owner.name == name);

	string[] Rows(Transform content) => content.GetComponentsInChildren<ScorePlayerSlot>().Select(s => s.Playername.text + " " + s.Kills.text).ToArray();

	[Fact]
	public void JoinTeamRefusesTheBiggerTeamAndSpawnsOnTheOther()
	{
		Match();
		Assert.True(Find("Scores").activeSelf);
		Peer("Bob", "Red");
		// With Bob on Red, Red is the bigger team, so joining it is refused and no avatar spawns.
		// Blue then spawns at x 20.
		Cmd("click JoinTeamButton0");
		Assert.Null(Room.Player);
		Assert.Contains("too many", Text("IngameFeedbackText"));
		Cmd("click JoinTeamButton1");
		Assert.Equal("Blue", Mine("TeamName"));
		Assert.Equal(20, Room.Player.transform.position.x, 1);
		Assert.True(Find("TimeAndScoresTDM").activeSelf);
		Assert.Null(Find("Scores"));

		// While a vehicle is set as current, a team change is refused with a prompt to exit first.
		VehicleDetector.instance.CurrentVehicle = Room.Player.transform;
		Cmd("key Tab", "click JoinTeamButton0");
		Assert.Equal("Exit your Vehicle first!", Text("IngameFeedbackText"));
	}

	[Fact]
	public void ChangeTeamFromMenuRespawnsOnTheOtherTeam()
	{
		Match();
		Cmd("click JoinTeamButton0");
		GameObject old = Room.Player;
		Transform jeep = Find("Jeep(Clone)").transform;
		// The avatar is placed 4 units to the jeep's -x side and 1 up, close enough for E to board
		// it after the one-second wait.
		old.GetComponent<PlayerNetworkController>().TeleportPosition(jeep.position + new Vector3(-4, 1, 0));
		Cmd("wait 1", "key E", "key Tab", "click IngameChangeTeamButton");
		// Changing team destroys the old avatar, even while it is in a vehicle, and respawns on
		// Blue.
		Assert.True(old == null);
		Assert.Equal("Blue", Mine("TeamName"));
		Assert.Equal(20, Room.Player.transform.position.x, 1);
		Vector3 parked = jeep.position;
		Cmd("hold S 1");
		Assert.Equal("30", Text("AmmoDisplay"));
		// The jeep stays where it was left and has no occupant, and holding S moves only the new
		// soldier, whose rifle shows 30 rounds.
		Assert.Equal(parked, jeep.position);
		Assert.Null(jeep.GetComponent<VehicleBehaviour>().PlayerInside);
	}

	[Fact]
	public void ScoreboardListsTeamsWithTotalsAndTabReturnsToHud()
	{
		Match();
		Peer("Bob", "Red", 3);
		Peer("Ann", "Blue", 1);
		Cmd("key Tab", "key Tab");
		ScoreBoard board = IngameInterface.instance.ScoreBoard;
		// Before joining, only Ann is on Blue. Joining Blue adds this player, so Blue then has two
		// rows.
		Assert.Equal(new[] { "Ann 1" }, Rows(board.TeamBContent));
		Cmd("click JoinTeamButton1", "key Tab");
		Assert.Equal(new[] { "Bob 3" }, Rows(board.TeamAContent));
		Assert.Equal(2, Rows(board.TeamBContent).Length);
		Assert.Contains("Ann 1", Rows(board.TeamBContent));
		// The team headers show the sum of their members' kills.
		Assert.Equal("Red: 3", Text("TeamAName"));
		Assert.Equal("Blue: 1", Text("TeamBName"));
		ScorePlayerSlot bob = board.TeamAContent.GetComponentInChildren<ScorePlayerSlot>();
		Assert.Equal("icons/1", bob.RankSprite.sprite.name);
		Assert.Equal("0", bob.Ping.text);
		Cmd("key Tab");
		Assert.Null(Find("Scores"));
		Assert.True(Find("TimeAndScoresTDM").activeSelf);
		Assert.False(Room.isPaused);
	}

	[Fact]
	public void DeathmatchBoardListsEveryone()
	{
		Match("DM");
		Peer("Bob", "Red", 2);
		Peer("Ann", "Red");
		// The deathmatch board lists every player, whatever their team property.
		Cmd("click JoinTeamDMButton0", "key Tab");
		string[] rows = Rows(IngameInterface.instance.DMBoard.ScrollContent);
		Assert.Equal(3, rows.Length);
		Assert.Contains("Bob 2", rows);
	}

	[Fact]
	public void MenuResumesOpensSettingsAndDisconnects()
	{
		Match();
		Cmd("click JoinTeamButton0", "key Tab");
		// Tab opens the in-match menu and pauses.
		Assert.True(Room.isPaused);
		Cmd("click IngameSettingsButton");
		Assert.True(Find("Settings").activeSelf);
		string quality = Text("QualityLevel");
		Cmd("click NextQual");
		Assert.NotEqual(quality, Text("QualityLevel"));
		Cmd("key Tab", "click IngameResumeButton");
		Assert.False(Room.isPaused);
		// Resuming locks the cursor again.
		Assert.True(GameResources.instance.CursorLocked);
		Cmd("key Tab", "click IngameDisconnectButton");
		Wait(1.5f);
		Assert.Null(PhotonNetwork.room);
		Assert.Null(Find("RoomManager"));
		Assert.NotNull(Find("LobbyInterface"));
		// Disconnecting returns to the lobby, not to the login screen.
		Assert.Null(Find("Username"));
	}

	[Theory]
	[InlineData(2, 1, "Your Team Won!")]
	[InlineData(0, 1, "Your Team Lost")]
	[InlineData(1, 1, "Draw!")]
	public void RoundEndsOnceWithTheTeamResult(int red, int blue, string result)
	{
		Match(oneMinute: true);
		Cmd("click JoinTeamButton0");
		Peer("Bob", "Red", red);
		Peer("Ann", "Blue", blue);
		// The one-minute clock already shows 0:5x at this point.
		Assert.Matches("^0:5[0-9]$", Text("Time"));
		Assert.Equal(red.ToString(), Text("TeamAScore"));
		Wait(60);
		Assert.Equal(result, Text("WinText"));
		Cmd("key Tab");
		Wait(2);
		// Two seconds after the result and a Tab press, the interface is on screen 1.
		Assert.Equal(1, IngameInterface.instance.curScreen);
	}

	[Fact]
	public void DeathmatchRoundNamesTheLeader()
	{
		Match("DM", true);
		Cmd("click JoinTeamDMButton1");
		Peer("Bob", "Red", 1);
		Peer("Ann", "Blue", 4);
		Wait(0.1f);
		// The leader is the player with the most kills, shown as "name: kills".
		Assert.Equal("Ann: 4", Text("BestPlayerScore"));
		Wait(60);
		Assert.Equal("Ann won!", Text("WinText"));
	}

	[Fact]
	public void NameplateShowsPeerNameAndRank()
	{
		Match();
		Cmd("click JoinTeamButton0");
		// A level property of 7 selects the rank sprite named icons/7.
		Peer("Bob", "Blue").SetCustomProperties(new Hashtable { { "level", 7 } });
		Wait(0.1f);
		NameplateBehaviour plate = Object.FindObjectsOfType<NameplateBehaviour>().Single();
		Assert.Equal(Avatar("Bob").transform, plate.controller);
		Assert.Equal("Bob", plate.GetComponent<Text>().text);
		Assert.Equal("icons/7", plate.transform.GetChild(0).GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void KillCreditsTheAttackerAndDeathReturnsToTheBoard()
	{
		Match();
		Cmd("click JoinTeamButton0");
		Peer("Bob", "Blue");
		Peer("Ann", "Blue");
		// Two hits of 60 leave the target alive; the total reaches a kill only after the third
		// hit.
		Avatar("Bob").TotalDamage(60, PhotonNetwork.player);
		Assert.Equal(0, Mine("Kills"));
		Avatar("Bob").TotalDamage(60, PhotonNetwork.player);
		Avatar("Bob").TotalDamage(60, PhotonNetwork.player);
		Wait(0.1f);
		Assert.Equal(1, Mine("Kills"));
		// The first kill raises the level to 1, printing the rank-up message and playing its
		// sound.
		Assert.Equal(1, Mine("level"));
		Assert.True(Printed("Rank Up!"));
		Assert.True(Printed("(sound) LevelUp"));
		Assert.False(Printed("Double Kill!"));
		// A second kill in quick succession prints the double-kill message.
		Avatar("Ann").TotalDamage(100, PhotonNetwork.player);
		Wait(0.1f);
		Assert.True(Printed("Double Kill!"));
		Assert.Equal(2, Mine("Kills"));

		PlayerDamage me = Room.Player.GetComponent<PlayerDamage>();
		// Dying adds a death, keeps the kill count, copies both into the account and destroys the
		// avatar. It then returns to the team board with the cursor unlocked, from where the
		// player can join again.
		me.TotalDamage(100, PhotonNetwork.player);
		Wait(0.1f);
		Assert.Equal(1, Mine("Deaths"));
		Assert.Equal(2, Mine("Kills"));
		Assert.Equal((2, 1), (Authentication.instance.MyAccount.kills, Authentication.instance.MyAccount.deaths));
		Assert.True(me == null);
		Assert.True(Find("Scores").activeSelf);
		Assert.False(GameResources.instance.CursorLocked);
		Cmd("click JoinTeamButton0");
		Assert.NotNull(Room.Player);
	}

	[Fact]
	public void KillWithoutAttackerCreditsNoOne()
	{
		Match();
		Cmd("click JoinTeamButton0");
		Peer("Bob", "Blue");
		// Damage with no attacker argument credits no kill and no level.
		Avatar("Bob").TotalDamage(10000);
		Assert.Equal(0, Mine("Kills"));
		Assert.Equal(0, Authentication.instance.MyAccount.level);
	}

	[Theory]
	[InlineData("TDM", "JoinTeamButton0", "Bob Red,Ann Blue")]
	[InlineData("DM", "JoinTeamDMButton0", "Bob Red,Ann Red")]
	public void EvenTeamsAndDeathmatchAreNeverRefused(string mode, string button, string peers)
	{
		Match(mode);
		foreach (string peer in peers.Split(','))
			Cmd("peer " + peer);
		Cmd("click " + button);
		Assert.NotNull(Room.Player);
		// Even teams and deathmatch both let the player join, and team 0 spawns at x -20.
		Assert.Equal(-20, Room.Player.transform.position.x, 1);
	}
}
