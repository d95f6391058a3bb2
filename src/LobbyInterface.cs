/*
 * Singleton that drives the lobby's text panels. SetScreen shows a single entry of Screens. On
 * screen -1 it lists each weapon's unlock state for the account's level. On screen 2, for
 * non-guest accounts, it starts a ranking-position lookup. The other methods each rebuild one Text
 * from current data as newline-joined lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyInterface : MonoBehaviour
{
	public static LobbyInterface instance;
	public GameObject Lobby;
	// Screen -1 (loadout) first, then screens 0 to 6.
	public GameObject[] Screens;
	public Text LoadoutList;
	public Text MapPreview;
	public Text MatchList;
	public Text Ranking;
	public Text Position;
	public Text QualityLevel;
	public Slider Sensitivity;

	private void Awake()
	{
		instance = this;
	}

	public void SetScreen(int screen)
	{
		for (int i = 0; i < Screens.Length; i++)
		{
			// The index is screen + 1 because Screens begins with screen -1; for example, screen 2
			// activates Screens[3] and hides every other entry.
			Screens[i].SetActive(i == screen + 1);
		}
		if (screen == -1)
		{
			List<string> lines = new List<string>();
			foreach (Weapon weapon in GameResources.instance.GameWeapons)
			{
				if (AccountUtility.IsEnoughLevel(Authentication.instance.MyAccount, weapon.LevelRequired))
					lines.Add(weapon.Name + ": Unlocked");
				else
					lines.Add(weapon.Name + ": Requires Level " + weapon.LevelRequired);
			}
			LoadoutList.text = string.Join("\n", lines);
		}
		if (screen == 2 && !Authentication.instance.MyAccount.IsGuest)
		{
			StartCoroutine(ShowPositionInRanking());
		}
	}

	IEnumerator ShowPositionInRanking()
	{
		// This waits for the ranking request coroutine to finish before reading PositionInRanking,
		// so the text shows the fetched value.
		yield return StartCoroutine(Authentication.instance._GetPositionInRanking());
		Position.text = "Your position: " + Authentication.instance.MyAccount.PositionInRanking;
	}

	public void UpdateMapPreview()
	{
		MapPreview.text = ConnectMenu.instance.Maps[ConnectMenu.instance.selectedMap];
	}

	public void FeedMatchList()
	{
		List<string> lines = new List<string>();
		foreach (RoomInfo room in PhotonNetwork.GetRoomList())
		{
			// Each line shows the room name, players over capacity, and the room's GameMode and
			// map properties.
			lines.Add(room.name + "  " + room.playerCount + "/" + room.maxPlayers + "  " + room.customProperties["GameMode"] + "  " + room.customProperties["map"]);
		}
		MatchList.text = string.Join("\n", lines);
	}

	public void FeedRanking(Account[] accounts)
	{
		List<string> lines = new List<string>();
		foreach (Account account in accounts)
		{
			lines.Add(account.PositionInRanking + ". " + account.username + "  Level " + account.level + "  Kills " + account.kills + "  Deaths " + account.deaths);
		}
		// Lines come out in the order of the given array; numbering comes from each account's own
		// PositionInRanking.
		Ranking.text = string.Join("\n", lines);
	}
}
