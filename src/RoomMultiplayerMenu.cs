/*
 * Singleton that runs a match in a room. Start publishes the local player's custom properties,
 * sets the clock from the room's time, and on the master client spawns the vehicles. Update
 * refreshes ping every two seconds, sums kills per team from every player's properties, tracks the
 * top killer and counts down to the end screen. Spawning and team changes are keyed by each
 * player's TeamName property.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class RoomMultiplayerMenu : MonoBehaviour
{
	public static RoomMultiplayerMenu instance;

	public Team team_1;
	public Team team_2;
	public Transform[] team_1SpawnPoints;
	public Transform[] team_2SpawnPoints;
	public string PlayerPrefab = "Player";
	public VehicleSpawnPoint[] VehicleSpawnPoints;

	[HideInInspector]
	public bool isPaused;
	[HideInInspector]
	public GameObject Player;
	[HideInInspector]
	public int team1Score;
	[HideInInspector]
	public int team2Score;
	[HideInInspector]
	public string leadingPlayer;

	float timeLeft;
	float pingTimer;
	bool roundEnded;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Hashtable hash = new Hashtable();
		hash.Add("TeamName", "");
		hash.Add("level", Authentication.instance.MyAccount.level);
		hash.Add("Kills", 0);
		hash.Add("Deaths", 0);
		hash.Add("Ping", PhotonNetwork.GetPing());
		PhotonNetwork.player.SetCustomProperties(hash);

		// The room's time property is in minutes, so a value of 10 starts the clock at 600
		// seconds.
		timeLeft = (int)PhotonNetwork.room.customProperties["time"] * 60;

		if (PhotonNetwork.isMasterClient)
		{
			foreach (VehicleSpawnPoint spawnPoint in VehicleSpawnPoints)
			{
				spawnPoint.point.GetComponent<VehicleSpawn>().Spawn(spawnPoint.team);
			}
		}
	}

	void Update()
	{
		pingTimer += Time.deltaTime;
		if (pingTimer >= 2)
		{
			pingTimer = 0;
			Hashtable hash = new Hashtable();
			hash.Add("Ping", PhotonNetwork.GetPing());
			PhotonNetwork.player.SetCustomProperties(hash);
		}

		// Scores are rebuilt from zero every frame, so they always follow each player's current
		// Kills property.
		team1Score = 0;
		team2Score = 0;
		int bestKills = -1;
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
		{
			// Convert.ToInt32 turns a Kills value that reads as null into 0.
			int kills = System.Convert.ToInt32(p.customProperties["Kills"]);
			if ((string)p.customProperties["TeamName"] == team_1.teamName)
				team1Score += kills;
			else if ((string)p.customProperties["TeamName"] == team_2.teamName)
				team2Score += kills;
			// The strict comparison keeps the earlier player in playerList on a tie.
			if (kills > bestKills)
			{
				bestKills = kills;
				leadingPlayer = p.name;
			}
		}

		// After the round ends, scores still update, but the clock and score labels stop changing.
		if (roundEnded)
			return;

		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			roundEnded = true;
			IngameInterface.instance.SetScreen(4);
		}

		// Rounding up means 75.2 s left shows as 1:16, and 0:00 appears only once time is over.
		int seconds = Mathf.CeilToInt(timeLeft);
		IngameInterface.instance.Time.text = IngameInterface.instance.TimeDM.text = (seconds / 60) + ":" + (seconds % 60).ToString("00");
		IngameInterface.instance.TeamAScore.text = team1Score.ToString();
		IngameInterface.instance.TeamBScore.text = team2Score.ToString();
		IngameInterface.instance.BestPlayerScore.text = leadingPlayer + ": " + bestKills;
	}

	public bool IsDisbalanced(string team)
	{
		if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
			return false;

		// Only other players are counted, so joining is refused when the chosen team already has
		// more of them than the other team, for example 3 to 2; 2 to 2 is allowed.
		string other = team == team_1.teamName ? team_2.teamName : team_1.teamName;
		int inTeam = 0;
		int inOther = 0;
		foreach (PhotonPlayer p in PhotonNetwork.otherPlayers)
		{
			if ((string)p.customProperties["TeamName"] == team)
				inTeam++;
			else if ((string)p.customProperties["TeamName"] == other)
				inOther++;
		}

		if (inTeam > inOther)
		{
			IngameFeedback.instance.ShowFeedback("This team has too many players!\nPlease join the other team.", 2);
			return true;
		}
		return false;
	}

	public void SpawnPlayer(string team)
	{
		// This spawns only when no player exists yet and TeamName already equals team, which is
		// why SwapTeams sets that property first.
		if (Player || (string)PhotonNetwork.player.customProperties["TeamName"] != team)
			return;

		Transform[] points = team == team_1.teamName ? team_1SpawnPoints : team_2SpawnPoints;
		Transform point = points[Random.Range(0, points.Length)];
		Player = PhotonNetwork.Instantiate(PlayerPrefab, point.position, point.rotation, 0);
		IngameInterface.instance.SetScreen(-1);
	}

	public void SwapTeams(string team)
	{
		Hashtable hash = new Hashtable();
		hash.Add("TeamName", team);
		PhotonNetwork.player.SetCustomProperties(hash);

		if (Player)
		{
			if (VehicleDetector.instance.CurrentVehicle)
				VehicleDetector.instance.CurrentVehicle.SendMessage("ExitVehicle");
			PhotonNetwork.Destroy(Player);
			Player = null;
		}
		SpawnPlayer(team);
	}
}
