/*
 * Lobby tests: ranking lists, region changes, screen switching, room creation, integer settings,
 * loadouts, the room finder, saved settings and outside links. Connect logs in as a guest and
 * joins the EU region, and most tests start from there. Accounts come from AccountTests.Ranked,
 * and room settings are read back from PhotonNetwork.room after creation.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : World
{
	void Connect()
	{
		Cmd("click PlayAsGuestButton", "click JoinRegionEUButton");
		Wait(0.1f);
	}

	[Fact]
	public void RankingListsBestAndWorst()
	{
		AccountTests.Ranked("low", 1);
		AccountTests.Ranked("high", 8);
		AccountTests.Ranked("mid", 4);
		Connect();
		Cmd("click ShowPlayersButton");
		// Rows are sorted best first and formatted "N. name  Level L  Kills K  Deaths D" with two
		// spaces between parts. Kills are twice the level because Ranked pushes them that way.
		Assert.Equal("1. high  Level 8  Kills 16  Deaths 1\n2. mid  Level 4  Kills 8  Deaths 1\n3. low  Level 1  Kills 2  Deaths 1", Text("Ranking"));
		Cmd("click GetWorstButton");
		Assert.StartsWith("3. low  Level 1", Text("Ranking"));
	}

	[Fact]
	public void ConnectShowsLobbyAndRegionCanChange()
	{
		Cmd("click PlayAsGuestButton");
		Assert.Null(Find("Lobby"));
		Cmd("click JoinRegionEUButton");
		// The connecting feedback is printed at once, before the 0.1 s wait that completes the
		// connection.
		Assert.True(Printed("[IngameFeedbackText] Connecting to region"));
		Wait(0.1f);
		Assert.Null(Find("WelcomeWindow"));
		Assert.NotNull(Find("Lobby"));
		Assert.Equal("Connected to Europe", Text("IngameFeedbackText"));
		Cmd("click OpenChangeRegionButton", "click JoinRegionASButton2");
		Wait(0.1f);
		Assert.Equal("Connected to Asia", Text("IngameFeedbackText"));
	}

	[Fact]
	public void EachScreenShowsAloneAndOneButtonIsSelectedPerKind()
	{
		Connect();
		string[] buttons = { "ShowLoadout", "ShowCreate", "ShowFind", "ShowPlayers", "OpenMenuSettings", "OpenChangeRegion", "HowToPlay", "Credits" };
		for (int i = 0; i < buttons.Length; i++)
		{
			Cmd("click " + buttons[i] + "Button");
			// The expected sequence is true only at index i, so Screens must be in the same order
			// as the buttons array, with exactly one screen active after each click.
			Assert.Equal(buttons.Select((b, j) => j == i), LobbyInterface.instance.Screens.Select(s => s.activeSelf));
		}
		// The half-second wait lets the button colours settle: the selected screen button ends
		// with red 0 and the others with red 1.
		Wait(0.5f);
		Assert.Equal(ButtonAction.Credits, MenuButtonHandler.instance.ActiveButtons.Single(b => b.kind == "screen").button.action);
		Assert.Equal(0, Find("CreditsButton").GetComponent<Image>().color.r, 2);
		Assert.Equal(1, Find("HowToPlayButton").GetComponent<Image>().color.r, 2);
		UnityEngine.Object.Destroy(Find("CreditsButton"));
		// Destroy takes effect at the end of the frame, hence "wait 0" before clicking. Selecting
		// another screen must then still work with the destroyed button gone.
		Cmd("wait 0", "click HowToPlayButton");
		Assert.Equal(ButtonAction.HowToPlay, MenuButtonHandler.instance.ActiveButtons.Single(b => b.kind == "screen").button.action);
	}

	[Fact]
	public void CreateRoomCarriesChoicesAndLoadsItsMap()
	{
		Connect();
		Cmd("click ShowCreateButton", "click DM", "click Map1", "click RoundTimeNext", "click MaxPlayersPrevious");
		// Map1 is Desert, one RoundTimeNext step from the default shows 10, and one
		// MaxPlayersPrevious step shows 4.
		Assert.Equal(("Desert", "10", "4"), (Text("MapPreview"), Text("RoundTime"), Text("MaxPlayers")));
		Cmd("click CreateRoomButton");
		Wait(0.1f);
		var properties = PhotonNetwork.room.customProperties;
		Assert.Equal(("DM", "Desert", 10, 4), ((string)properties["GameMode"], (string)properties["map"], (int)properties["time"], PhotonNetwork.room.maxPlayers));
		Assert.Equal("Desert", Application.loadedLevelName);
		// A guest at level 0 gets only the Rifle.
		Assert.Equal(new[] { "Rifle" }, ConnectMenu.instance.Loadout.Select(w => w.Name));
		Cmd("click IngameDisconnectButton");
		Wait(1.1f);
		Cmd("click ShowCreateButton");
		// The choices survive leaving the room and come back on the create screen.
		Assert.Equal(("10", "4"), (Text("RoundTime"), Text("MaxPlayers")));
	}

	[Fact]
	public void IntegerSettingsStopAtTheEnds()
	{
		Connect();
		Cmd("click ShowCreateButton");
		for (int i = 0; i < 5; i++) Cmd("click RoundTimeNext", "click MaxPlayersPrevious");
		// Five steps past either end stop at the last entry: round time stops at "20" (index 4)
		// and max players at "4" (index 0). The menu fields hold list indexes, not the shown
		// values.
		Assert.Equal(("20", "4", 4, 0), (Text("RoundTime"), Text("MaxPlayers"), ConnectMenu.instance.roundDuration, ConnectMenu.instance.maxPlayers));
		for (int i = 0; i < 5; i++) Cmd("click RoundTimePrevious", "click MaxPlayersNext");
		// In the other direction they stop at "1" (index 0) and "16" (index 3).
		Assert.Equal(("1", "16", 0, 3), (Text("RoundTime"), Text("MaxPlayers"), ConnectMenu.instance.roundDuration, ConnectMenu.instance.maxPlayers));
	}

	[Fact]
	public void LoadoutFollowsTheAccountLevel()
	{
		Connect();
		Cmd("click ShowLoadoutButton");
		Assert.Equal("Rifle: Unlocked\nSniper: Requires Level 2", Text("LoadoutList"));
		Authentication.instance.MyAccount.level = 2;
		// Clicking the loadout button again rebuilds the list from the changed account level.
		Cmd("click ShowLoadoutButton");
		Assert.Equal("Rifle: Unlocked\nSniper: Unlocked", Text("LoadoutList"));
		Cmd("click ShowCreateButton", "click CreateRoomButton");
		Wait(0.1f);
		Assert.Equal(new[] { "Rifle", "Sniper" }, ConnectMenu.instance.Loadout.Select(w => w.Name));
	}

	[Fact]
	public void FindListsOpenRooms()
	{
		Connect();
		Cmd("click ShowFindButton");
		Assert.Equal("", Text("MatchList"));
		Cmd("click ShowCreateButton", "click CreateRoomButton");
		Wait(0.1f);
		// The added peer stays in the room after we leave, so the room is still listed, showing
		// one player out of eight.
		PhotonNetwork.AddPeer("Peer");
		Application.LoadLevel("Main");
		Wait(0.02f);
		PhotonNetwork.LeaveRoom();
		Wait(0.1f);
		Cmd("click ShowFindButton");
		// Rooms are listed as "owner #n  players/max  mode  map", with TDM on Harbor as the
		// defaults.
		Assert.Matches(@"^Guest\d+ #1  1/8  TDM  Harbor$", Text("MatchList"));
		Cmd("click ShowCreateButton", "click Map1", "click CreateRoomButton");
		Wait(0.1f);
		Assert.Equal("Desert", Application.loadedLevelName);
		PhotonNetwork.AddPeer("Peer");
		Cmd("click IngameDisconnectButton");
		Wait(1.1f);
		Cmd("click ShowFindButton");
		Assert.Matches(@"^Guest\d+ #1  1/8  TDM  Harbor\nGuest\d+ #2  1/8  TDM  Desert$", Text("MatchList"));
	}

	[Fact]
	public void SettingsAreClampedSavedAndRestored()
	{
		Connect();
		Cmd("click OpenMenuSettingsButton");
		Assert.Equal("Good", Text("QualityLevel"));
		Cmd("click NextQual", "click NextQual", "click NextQual");
		Assert.Equal("Fantastic", Text("QualityLevel"));
		Cmd("set SetSensitivity 0");
		// A sensitivity of 0 is raised to the minimum of 0.1.
		Assert.Equal(0.1f, Settings.instance.Sensitivity);
		Cmd("set SetSensitivity 7.5", "click SetStyleZQSD");
		Assert.Equal(KeyboardStyle.zqsd, Settings.instance.style);
		// Restarting the host checks that sensitivity, quality and keyboard style were saved and
		// are restored both into Settings and into the lobby controls.
		Host.Start();
		Wait(0.1f);
		Assert.Equal((7.5f, 7.5f, "Fantastic", KeyboardStyle.zqsd), (Settings.instance.Sensitivity, LobbyInterface.instance.Sensitivity.value, LobbyInterface.instance.QualityLevel.text, Settings.instance.style));
		Connect();
		Cmd("click OpenMenuSettingsButton");
		// Five steps down from Fantastic stop at the lowest level, Fastest, which is also saved.
		for (int i = 0; i < 5; i++) Cmd("click PrevQual");
		Host.Start();
		Wait(0.1f);
		Assert.Equal("Fastest", LobbyInterface.instance.QualityLevel.text);
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		Connect();
		// Each link button prints what it opens. The two Play Store buttons go through window.open
		// calls that quote their arguments differently.
		Cmd("click OpenMoreGamesButton", "click OpenDeveloperGamesButton", "click OpenPlayStoreDianaButton", "click OpenPlayStoreTataButton");
		Assert.True(Printed("http://www.games-portal.example/links/vehicle-game.php?more"));
		Assert.True(Printed("http://www.developer-site.example/"));
		Assert.True(Printed("window.open(\"https://play.google.com/store/apps/developer?id=ExampleDeveloperOne\")"));
		Assert.True(Printed("window.open('https://play.google.com/store/apps/developer?id=ExampleDeveloperTwo','_blank')"));
	}
}
