/*
 * Builds the Main scene's objects in code every time the scene loads. The GameManager, with its
 * account, resources, connect menu and audio components, is made only on a build where
 * Authentication.instance is null; ConnectMenu's and Audio's Awake keep that object across loads,
 * and later builds reuse it. The login panels, the welcome window with region buttons, the
 * UIHandler that links them, and the lobby with its eight screens are then created, wired together
 * through component fields, and mostly left inactive. Code that reads lobby.Screens by index
 * depends on the order of the screens array.
 */
using UnityEngine;
using UnityEngine.UI;

// The "Main" scene: accounts (login, welcome window, region choice) and the lobby.
public static class MainScene
{
	/// <summary>
	/// These names must match scenes registered in Host.Start, because CreateRoom stores
	/// Maps[selectedMap] in the room and OnJoinedRoom loads a level by that name.
	/// </summary>
	static readonly string[] Maps = { "Harbor", "Desert" };
	/// <summary>
	/// ConnectMenu gets copies of these lists, and its roundDuration and maxPlayers are indices
	/// into them, not the values themselves.
	/// </summary>
	static readonly int[] TimeOptions = { 1, 5, 10, 15, 20 };
	static readonly int[] MaxPlayersOptions = { 4, 8, 12, 16 };

	public static void Build()
	{
		// Runs only on a build with no Authentication instance, so the GameManager and its
		// components are made once.
		if (Authentication.instance == null)
		{
			GameObject manager = new GameObject("GameManager");
			manager.AddComponent<Authentication>().NameServer = Host.AuthAddress;
			GameResources resources = manager.AddComponent<GameResources>();
			resources.ExpForKill = 1f;
			resources.levelUpClip = new AudioClip("LevelUp", 1f);
			string[] spree = { "DoubleKill", "TripleKill", "MultiKill", "KillingSpree", "HolyShit", "LudicrousKill", "UltraKill", "WhickedSick" };
			resources.KillSpreeClips = new AudioClip[spree.Length];
			for (int i = 0; i < spree.Length; i++)
				resources.KillSpreeClips[i] = new AudioClip(spree[i], 1f);
			// The number is the level required. A weapon whose prefab is missing from Resources is
			// skipped without error.
			AddWeapon(resources, "Rifle", 0);
			AddWeapon(resources, "Sniper", 2);
			ConnectMenu connect = manager.AddComponent<ConnectMenu>();
			connect.GameVersion = "1.0";
			connect.Maps.AddRange(Maps);
			connect.timeOptions.AddRange(TimeOptions);
			connect.maxPlayersOptions.AddRange(MaxPlayersOptions);
			// Both are indices: 1 selects TimeOptions[1] = 5 and MaxPlayersOptions[1] = 8, the
			// same values the Create screen labels show below.
			connect.roundDuration = 1;
			connect.maxPlayers = 1;
			manager.AddComponent<Audio>();
		}

		GameObject login = Prefabs.Part("LoginInterface", null);
		LoginInterface loginInterface = login.AddComponent<LoginInterface>();
		loginInterface.Feedback = Prefabs.Label("Feedback", login.transform);
		loginInterface.Main = Prefabs.Part("Main", login.transform);
		loginInterface.Username = Field("Username", loginInterface.Main.transform);
		loginInterface.Password = Field("Password", loginInterface.Main.transform);
		Prefabs.Button(ButtonAction.Login, loginInterface.Main.transform, "login");
		Prefabs.Button(ButtonAction.ShowRegister, loginInterface.Main.transform, "login");
		Prefabs.Button(ButtonAction.PlayAsGuest, loginInterface.Main.transform, "login");
		loginInterface.Register = Prefabs.Part("Register", login.transform);
		loginInterface.RegisterUsername = Field("RegisterUsername", loginInterface.Register.transform);
		loginInterface.RegisterPassword = Field("RegisterPassword", loginInterface.Register.transform);
		loginInterface.RegisterPasswordConfirm = Field("RegisterPasswordConfirm", loginInterface.Register.transform);
		Prefabs.Button(ButtonAction.Register, loginInterface.Register.transform, "login");
		Prefabs.Button(ButtonAction.GoLoginMain, loginInterface.Register.transform, "login");
		// Only the Main login panel stays active; the Register panel is hidden until it is shown.
		loginInterface.Register.SetActive(false);

		GameObject welcome = Prefabs.Part("WelcomeWindow", null);
		WelcomeWindowBehaviour welcomeWindow = welcome.AddComponent<WelcomeWindowBehaviour>();
		welcomeWindow.PlayerName = Prefabs.Label("PlayerName", welcome.transform);
		welcomeWindow.PlayerLevel = Prefabs.Label("PlayerLevel", welcome.transform);
		welcomeWindow.PlayerExperience = Prefabs.Label("PlayerExperience", welcome.transform);
		// The empty suffix here and "2" on the ChangeRegion screen give the two button sets
		// different names, such as JoinRegionUSButton and JoinRegionUSButton2, so a lookup by name
		// can tell them apart.
		RegionButtons(welcome.transform, "");
		welcome.SetActive(false);

		UIHandler handler = Prefabs.Part("UIHandler", null).AddComponent<UIHandler>();
		handler.LoginInterface = login;
		handler.UserInfoAndRegionSelect = welcome;
		// The login window shows on the first build, or when the stored account has an empty
		// username. Otherwise a logged-in player returning to Main does not see it.
		login.SetActive(Authentication.instance == null || string.IsNullOrEmpty(Authentication.instance.MyAccount.username));

		LobbyInterface lobby = Prefabs.Part("LobbyInterface", null).AddComponent<LobbyInterface>();
		lobby.Lobby = Prefabs.Part("Lobby", lobby.transform);
		Transform bar = lobby.Lobby.transform;
		foreach (ButtonAction action in new[] { ButtonAction.ShowLoadout, ButtonAction.ShowCreate, ButtonAction.ShowFind, ButtonAction.ShowPlayers,
			ButtonAction.OpenMenuSettings, ButtonAction.OpenChangeRegion, ButtonAction.HowToPlay, ButtonAction.Credits })
			Prefabs.Button(action, bar, "screen");
		foreach (ButtonAction action in new[] { ButtonAction.OpenMoreGames, ButtonAction.OpenDeveloperGames, ButtonAction.OpenPlayStoreDiana, ButtonAction.OpenPlayStoreTata })
			Prefabs.Button(action, bar, "link");
		string[] screens = { "Loadout", "Create", "Find", "Players", "MenuSettings", "ChangeRegion", "HowToPlay", "Credits" };
		lobby.Screens = new GameObject[screens.Length];
		// Each screen is named after its entry plus "Screen", for example "FindScreen". It is
		// parented to the lobby bar and starts inactive.
		for (int i = 0; i < screens.Length; i++)
		{
			lobby.Screens[i] = Prefabs.Part(screens[i] + "Screen", bar);
			lobby.Screens[i].SetActive(false);
		}

		lobby.LoadoutList = Prefabs.Label("LoadoutList", lobby.Screens[0].transform);

		Transform create = lobby.Screens[1].transform;
		lobby.MapPreview = Prefabs.Label("MapPreview", create);
		// MapId is the slot's index into Maps. The same click also calls UpdateMapPreview.
		for (int i = 0; i < Maps.Length; i++)
		{
			GameObject slot = Prefabs.Label("Map" + i, create, Maps[i]).gameObject;
			slot.AddComponent<MapSlotButton>().MapId = i;
			slot.AddComponent<Button>().onClick.AddListener(lobby.UpdateMapPreview);
		}
		Prefabs.Label("TDM", create, "Team Deathmatch").gameObject.AddComponent<SetGameModeButton>().ModeToSet = "TDM";
		Prefabs.Label("DM", create, "Deathmatch").gameObject.AddComponent<SetGameModeButton>().ModeToSet = "DM";
		// Labels start at index 1 of each option list, matching the indices set on ConnectMenu at
		// the first build.
		Setting(SettingType.TimeOfGame, "RoundTime", create, TimeOptions[1]);
		Setting(SettingType.MaxPlayers, "MaxPlayers", create, MaxPlayersOptions[1]);
		Prefabs.Button(ButtonAction.CreateRoom, create, "create");

		lobby.MatchList = Prefabs.Label("MatchList", lobby.Screens[2].transform);
		Prefabs.Button(ButtonAction.RefreshServerList, lobby.Screens[2].transform, "find");

		lobby.Ranking = Prefabs.Label("Ranking", lobby.Screens[3].transform);
		lobby.Position = Prefabs.Label("Position", lobby.Screens[3].transform);
		Prefabs.Button(ButtonAction.GetTop, lobby.Screens[3].transform, "ranking");
		Prefabs.Button(ButtonAction.GetWorst, lobby.Screens[3].transform, "ranking");

		Transform settings = lobby.Screens[4].transform;
		Modifier(SettingsModifierType.PrevQual, settings);
		lobby.QualityLevel = Prefabs.Label("QualityLevel", settings);
		Modifier(SettingsModifierType.NextQual, settings);
		// The sensitivity slider sits on the SetSensitivity modifier object, so one object carries
		// both components. Its range tops out at 10.
		lobby.Sensitivity = Modifier(SettingsModifierType.SetSensitivity, settings).gameObject.AddComponent<Slider>();
		lobby.Sensitivity.maxValue = 10f;
		Modifier(SettingsModifierType.SetStyleWASD, settings);
		Modifier(SettingsModifierType.SetStyleZQSD, settings);

		RegionButtons(lobby.Screens[5].transform, "2");
		Prefabs.Label("HowToPlayText", lobby.Screens[6].transform, "WASD or ZQSD: move. Mouse: look and fire. R: reload. E: enter or exit a vehicle. Tab: scoreboard.");
		Prefabs.Label("CreditsText", lobby.Screens[7].transform, "Credits");
		lobby.Lobby.SetActive(false);

		Prefabs.Part("Settings", null).AddComponent<Settings>();
		Prefabs.Part("MenuButtonHandler", null).AddComponent<MenuButtonHandler>();
		// A null parent places the popups at the scene root.
		Prefabs.Popups(null);
	}

	static InputField Field(string name, Transform parent)
	{
		return Prefabs.Part(name, parent).AddComponent<InputField>();
	}

	/// <summary>
	/// Object names join the action, "Button" and the suffix, e.g. "JoinRegionEUButton2".
	/// </summary>
	static void RegionButtons(Transform parent, string suffix)
	{
		foreach (ButtonAction action in new[] { ButtonAction.JoinRegionUS, ButtonAction.JoinRegionEU, ButtonAction.JoinRegionAS })
			Prefabs.Button(action, parent, "region", action + "Button" + suffix);
	}

	static SettingsModifier Modifier(SettingsModifierType type, Transform parent)
	{
		SettingsModifier modifier = Prefabs.Part(type.ToString(), parent).AddComponent<SettingsModifier>();
		modifier.type = type;
		return modifier;
	}

	/// <summary>
	/// The label first shows the value passed in. Feed is called only when a ConnectMenu instance
	/// exists. The two arrow buttons are named name+"Next" and name+"Previous" and step the
	/// controller.
	/// </summary>
	static void Setting(SettingType type, string name, Transform parent, int value)
	{
		IntegerSettingController controller = Prefabs.Label(name, parent, value.ToString()).gameObject.AddComponent<IntegerSettingController>();
		controller.type = type;
		controller.text = controller.GetComponent<Text>();
		if (ConnectMenu.instance != null)
			controller.Feed();
		Prefabs.Part(name + "Next", parent).AddComponent<UnityEngine.UI.Button>().onClick.AddListener(controller.Next);
		Prefabs.Part(name + "Previous", parent).AddComponent<UnityEngine.UI.Button>().onClick.AddListener(controller.Previous);
	}

	/// <summary>
	/// AddWeapon relies on Prefabs.Build having added "weapons/" + name; Host.Start runs that
	/// before any scene loads.
	/// </summary>
	static void AddWeapon(GameResources resources, string name, int level)
	{
		GameObject prefab = Resources.Load<GameObject>("weapons/" + name);
		if (prefab != null)
			resources.GameWeapons.Add(new Weapon { Name = name, LevelRequired = level, Prefab = prefab, AddOnStart = true });
	}
}
