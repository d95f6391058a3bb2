/*
 * Holds the lobby's room choices and the player's loadout, kept across scene loads by Awake.
 * CreateRoom turns the chosen indices into room properties. After the join, OnJoinedRoom rebuilds
 * the loadout from the account's level and loads the map named in the room.
 */
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

public class ConnectMenu : MonoBehaviour
{
	public static ConnectMenu instance;
	public string GameVersion;
	public string regionConnected;
	public string gameMode = "TDM";
	public List<string> Maps = new List<string>();
	public int selectedMap;
	public List<int> timeOptions = new List<int>();
	public List<int> maxPlayersOptions = new List<int>();
	/// <summary>
	/// Both are indices into the option lists, not values. An index outside a list makes CreateRoom
	/// throw.
	/// </summary>
	public int roundDuration;
	public int maxPlayers;
	public List<Weapon> Loadout = new List<Weapon>();
	int roomsCreated;

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnJoinedLobby()
	{
		UIHandler.instance.UserInfoAndRegionSelect.SetActive(false);
		LobbyInterface.instance.Lobby.SetActive(true);
		IngameFeedback.instance.ShowFeedback("Connected to " + regionConnected, 2);
	}

	public void CreateRoom()
	{
		RoomOptions options = new RoomOptions();
		// With maxPlayers = 1 and options {4, 8, 12, 16}, the room allows 8 players.
		options.MaxPlayers = (byte)maxPlayersOptions[maxPlayers];
		options.CustomRoomProperties = new Hashtable();
		options.CustomRoomProperties.Add("GameMode", gameMode);
		options.CustomRoomProperties.Add("map", Maps[selectedMap]);
		options.CustomRoomProperties.Add("time", timeOptions[roundDuration]);
		options.CustomRoomPropertiesForLobby = new string[] { "GameMode", "map", "time" };
		// The counter is incremented before use, so one player's rooms are named "name #1", then
		// "name #2", and so on.
		PhotonNetwork.CreateRoom(PhotonNetwork.player.name + " #" + ++roomsCreated, options, TypedLobby.Default);
	}

	void OnJoinedRoom()
	{
		Loadout.Clear();
		foreach (Weapon weapon in GameResources.instance.GameWeapons)
		{
			// Unlock state is recomputed on every join. Only weapons that are both unlocked and
			// marked AddOnStart go into the loadout.
			weapon.IsUnlocked = AccountUtility.IsEnoughLevel(Authentication.instance.MyAccount, weapon.LevelRequired);
			if (weapon.AddOnStart && weapon.IsUnlocked)
			{
				Loadout.Add(weapon);
			}
		}
		PhotonNetwork.LoadLevel((string)PhotonNetwork.room.customProperties["map"]);
	}
}
