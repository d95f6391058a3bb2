/*
 * Builds a map scene in code; Host.Start registers it for both Harbor and Desert. It creates a
 * room manager with a Red and a Blue team and one spawn point each, a floor, and a HUD with the
 * menu, both scoreboards, settings, time and score readouts, vehicle images and popups. The
 * player, vehicle and effect builders then add their map parts. Hud is kept in a static field so
 * the last run's HUD can be reached after the build. AddPeer joins a named peer to the room and
 * spawns its avatar at its team's point.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public static class MapScene
{
	public static Transform Hud;

	public static void Build()
	{
		GameObject manager = new GameObject("RoomManager");
		manager.AddComponent<MenuButtonHandler>();
		RoomMultiplayerMenu room = manager.AddComponent<RoomMultiplayerMenu>();
		// AddPeer and the vehicle shields compare player team names against these two strings.
		room.team_1 = new Team { teamName = "Red" };
		room.team_2 = new Team { teamName = "Blue" };
		// The spawns face each other across the origin: red at x = -20 with heading 90, blue at x
		// = 20 with heading -90.
		room.team_1SpawnPoints = new[] { Spawn("RedSpawn", -20, 90) };
		room.team_2SpawnPoints = new[] { Spawn("BlueSpawn", 20, -90) };
		manager.AddComponent<Settings>().IsInGame = true;

		GameObject floor = new GameObject("Floor");
		floor.transform.position = new Vector3(0, -0.5f, 0);
		// The collider is centred at y = -0.5 with height 1, so its top surface lies at y = 0.
		floor.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

		Hud = new GameObject("HUD").transform;
		IngameInterface ui = Hud.gameObject.AddComponent<IngameInterface>();

		ui.Menu = Prefabs.Part("Menu", Hud);
		Prefabs.Button(ButtonAction.IngameResume, ui.Menu.transform, "Ingame");
		Prefabs.Button(ButtonAction.IngameChangeTeam, ui.Menu.transform, "Ingame");
		Prefabs.Button(ButtonAction.IngameSettings, ui.Menu.transform, "Ingame");
		Prefabs.Button(ButtonAction.IngameDisconnect, ui.Menu.transform, "Ingame");

		// Both scoreboards share the ScoreRow prefab that MatchPrefabs.Build registered. This
		// fails if that prefab is absent.
		ScorePlayerSlot row = Resources.Load<GameObject>("ScoreRow").GetComponent<ScorePlayerSlot>();
		ui.Scores = Prefabs.Part("Scores", Hud);
		ui.ScoreBoard = ui.Scores.AddComponent<ScoreBoard>();
		ui.ScoreBoard.TeamAName = Prefabs.Label("TeamAName", ui.Scores.transform);
		ui.ScoreBoard.TeamBName = Prefabs.Label("TeamBName", ui.Scores.transform);
		ui.ScoreBoard.TeamAContent = Prefabs.Part("TeamAContent", ui.Scores.transform).transform;
		ui.ScoreBoard.TeamBContent = Prefabs.Part("TeamBContent", ui.Scores.transform).transform;
		ui.ScoreBoard.PlayerSlot = row;
		Prefabs.Button(ButtonAction.JoinTeam, ui.Scores.transform, "Ingame", "JoinTeamButton0").gameObject.AddComponent<TeamPicker>().TeamID = 0;
		Prefabs.Button(ButtonAction.JoinTeam, ui.Scores.transform, "Ingame", "JoinTeamButton1").gameObject.AddComponent<TeamPicker>().TeamID = 1;

		ui.ScoresDM = Prefabs.Part("ScoresDM", Hud);
		ui.DMBoard = ui.ScoresDM.AddComponent<ScoreboardDM>();
		ui.DMBoard.ScrollContent = Prefabs.Part("ScrollContent", ui.ScoresDM.transform).transform;
		ui.DMBoard.PlayerSlot = row;
		Prefabs.Button(ButtonAction.JoinTeam, ui.ScoresDM.transform, "Ingame", "JoinTeamDMButton0").gameObject.AddComponent<TeamPicker>().TeamID = 0;
		Prefabs.Button(ButtonAction.JoinTeam, ui.ScoresDM.transform, "Ingame", "JoinTeamDMButton1").gameObject.AddComponent<TeamPicker>().TeamID = 1;

		ui.Settings = Prefabs.Part("Settings", Hud);
		ui.QualityLevel = Prefabs.Label("QualityLevel", ui.Settings.transform);
		ui.Sensitivity = Prefabs.Part("SetSensitivity", ui.Settings.transform).AddComponent<Slider>();
		ui.Sensitivity.minValue = 0.1f;
		ui.Sensitivity.maxValue = 10f;
		// Every SettingsModifierType gets a control. SetSensitivity reuses the slider object
		// instead of a new part, so the slider carries its own modifier.
		foreach (SettingsModifierType type in System.Enum.GetValues(typeof(SettingsModifierType)))
		{
			GameObject control = type == SettingsModifierType.SetSensitivity ? ui.Sensitivity.gameObject : Prefabs.Part(type.ToString(), ui.Settings.transform);
			control.AddComponent<SettingsModifier>().type = type;
		}

		ui.TimeAndScoresTDM = Prefabs.Part("TimeAndScoresTDM", Hud);
		ui.Time = Prefabs.Label("Time", ui.TimeAndScoresTDM.transform);
		ui.TeamAScore = Prefabs.Label("TeamAScore", ui.TimeAndScoresTDM.transform);
		ui.TeamBScore = Prefabs.Label("TeamBScore", ui.TimeAndScoresTDM.transform);
		ui.TimeAndScoresDM = Prefabs.Part("TimeAndScoresDM", Hud);
		ui.TimeDM = Prefabs.Label("TimeDM", ui.TimeAndScoresDM.transform);
		ui.BestPlayerScore = Prefabs.Label("BestPlayerScore", ui.TimeAndScoresDM.transform);
		ui.WinScreen = Prefabs.Part("WinScreen", Hud);
		ui.WinText = Prefabs.Label("WinText", ui.WinScreen.transform);

		ui.VehicleCrosshair = Prefabs.Part("VehicleCrosshair", Hud).AddComponent<Image>();
		ui.ReloadingSprite = Prefabs.Part("ReloadingSprite", Hud).AddComponent<Image>();
		ui.VehicleScope = Prefabs.Part("VehicleScope", Hud).AddComponent<Image>();
		// All three images start hidden.
		ui.VehicleCrosshair.enabled = ui.ReloadingSprite.enabled = ui.VehicleScope.enabled = false;

		Prefabs.Popups(Hud);

		PlayerPrefabs.BuildHud(Hud);
		// VehiclePrefabs.BuildMapPart finds the RoomMultiplayerMenu and reads its team spawn
		// points, so it must run after the room manager above is set up.
		PlayerPrefabs.BuildMapPart();
		VehiclePrefabs.BuildMapPart();
		EffectPrefabs.BuildMapPart();
	}

	public static void AddPeer(string name, string team)
	{
		// The peer gets team, level and zeroed score properties, the same keys the scoreboards
		// read.
		PhotonPlayer peer = PhotonNetwork.AddPeer(name);
		Hashtable hash = new Hashtable();
		hash.Add("TeamName", team);
		hash.Add("level", 1);
		hash.Add("Kills", 0);
		hash.Add("Deaths", 0);
		hash.Add("Ping", 0);
		peer.SetCustomProperties(hash);
		RoomMultiplayerMenu room = RoomMultiplayerMenu.instance;
		// Any team name other than team_1's, including a misspelt one, uses team 2's spawn.
		Transform point = team == room.team_1.teamName ? room.team_1SpawnPoints[0] : room.team_2SpawnPoints[0];
		// Each peer is placed 3 units forward per entry in otherPlayers. With 2 entries, for
		// example, the avatar appears 6 units ahead of the spawn point.
		PhotonNetwork.InstantiateFor(peer, room.PlayerPrefab, point.position + Vector3.forward * 3 * PhotonNetwork.otherPlayers.Length, point.rotation);
	}

	/// <summary>
	/// Spawn points sit at height 1, on the z = 0 line.
	/// </summary>
	static Transform Spawn(string name, float x, float heading)
	{
		Transform point = new GameObject(name).transform;
		point.position = new Vector3(x, 1, 0);
		point.rotation = Quaternion.Euler(0, heading, 0);
		return point;
	}
}
