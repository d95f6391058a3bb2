/*
 * Drives the in-match HUD and pause overlays. The integer `curScreen` picks which panels are
 * active, and the room's "GameMode" property ("TDM" or "DM") picks between the team and
 * free-for-all versions of those panels. `Start` fills the scoreboard and opens screen 1. After
 * that, Tab switches between screen 1 (menu plus scoreboard) and -1 (gameplay HUD), and refills
 * the scoreboard each time it opens. `SetScreen` also writes the pause flag on
 * `RoomMultiplayerMenu` and the cursor lock on `GameResources`, so those two states follow the
 * screen that is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameInterface : MonoBehaviour
{
  /// <summary>
  /// Assigned in `Awake`, so it points at the last `IngameInterface` that woke; other scripts reach
  /// the HUD through it.
  /// </summary>
  public static IngameInterface instance;

  [HideInInspector]
  public int curScreen = -1;

  public GameObject Menu;
  public GameObject Scores;
  public GameObject ScoresDM;
  public GameObject Settings;
  public GameObject TimeAndScoresTDM;
  public GameObject TimeAndScoresDM;
  public GameObject WinScreen;

  public ScoreBoard ScoreBoard;
  public ScoreboardDM DMBoard;

  public Text Time;
  public Text TeamAScore;
  public Text TeamBScore;
  public Text TimeDM;
  public Text BestPlayerScore;
  public Text QualityLevel;
  public Slider Sensitivity;
  public Text WinText;

  public AudioClip WinSound;
  public AudioClip LoseSound;
  public AudioClip DrawSound;

  public Image VehicleCrosshair;
  public Image ReloadingSprite;
  public Image VehicleScope;

  void Awake()
  {
    instance = this;
    if(instance != null)
    {
      Debug.Log("Initialized");
    }
  }
  /// <summary>
  /// Swaps the sprite before enabling. `HideCrosshair` only disables the image, so the last sprite
  /// stays assigned until the next call here.
  /// </summary>
  public void ShowCrosshair(Sprite crosshairSprite)
  {
    VehicleCrosshair.sprite = crosshairSprite;
    VehicleCrosshair.enabled = true;
  }
  public void HideCrosshair()
  {
    VehicleCrosshair.enabled = false;
  }
  // Use this for initialization
  void Start ()
  {
    // The scoreboard is filled before screen 1 shows it, so the match opens on a populated
    // scoreboard with the cursor unlocked.
    FeedScoreboard();
    SetScreen(1);
  }
  
  // Update is called once per frame
  void Update ()
  {
    // From any screen other than 1, including menu or settings, Tab opens the scoreboard and
    // pauses. From screen 1 it goes back to the HUD.
    if(CFInput.GetKeyDown(KeyCode.Tab))
    {
      if(curScreen != 1)
      {
        FeedScoreboard();
        // Pausing is set here because `SetScreen(1)` does not touch `isPaused`.
        RoomMultiplayerMenu.instance.isPaused = true;
        SetScreen(1);
      }
      else
      {
        RoomMultiplayerMenu.instance.isPaused = false;
        GameResources.instance.CursorLocked = true;
        SetScreen(-1);
      }
    }
  }

  public void FeedScoreboard()
  {
    #region Clear previous scoreboard
    // All old rows are destroyed before new ones are added, so repeated calls don't stack
    // duplicates. Unity's `Destroy` takes effect at the end of the frame.
    foreach(Transform child in ScoreBoard.TeamAContent)
    {
      Destroy(child.gameObject);
    }
    foreach(Transform child in ScoreBoard.TeamBContent)
    {
      Destroy(child.gameObject);
    }
    foreach(Transform child in DMBoard.ScrollContent)
    {
      Destroy(child.gameObject);
    }
    #endregion
    #region Add scoreboard slots per player
    for(int i = 0; i < PhotonNetwork.playerList.Length; ++i)
    {
      // Any exception for one player is swallowed, for example a missing key or a "level" that is
      // not a boxed int. That player gets no row, and the loop goes on with the rest.
      try
      {
        if((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
        {
          ScoreBoard.AddPlayerSlot(PhotonNetwork.playerList[i].customProperties["TeamName"].ToString(),
                  (int)PhotonNetwork.playerList[i].customProperties["level"],
                  PhotonNetwork.playerList[i].name,
                  PhotonNetwork.playerList[i].customProperties["Kills"].ToString(),
                    PhotonNetwork.playerList[i].customProperties["Deaths"].ToString(),
                       PhotonNetwork.playerList[i].customProperties["Ping"].ToString()
                  );
        }
        else if((string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
        {
          DMBoard.AddPlayerSlot(PhotonNetwork.playerList[i].customProperties["TeamName"].ToString(),
                  (int)PhotonNetwork.playerList[i].customProperties["level"],
                  PhotonNetwork.playerList[i].name,
                  PhotonNetwork.playerList[i].customProperties["Kills"].ToString(),
                    PhotonNetwork.playerList[i].customProperties["Deaths"].ToString(),
                       PhotonNetwork.playerList[i].customProperties["Ping"].ToString()
                  );
        }
      }catch{}
    }
    #endregion

    // Team headers are written in every mode as name, colon and score, e.g. team name "Alpha" with
    // score 12 gives "Alpha: 12".
    ScoreBoard.TeamAName.text = RoomMultiplayerMenu.instance.team_1.teamName + ": " + RoomMultiplayerMenu.instance.team1Score.ToString();
    ScoreBoard.TeamBName.text = RoomMultiplayerMenu.instance.team_2.teamName + ": " + RoomMultiplayerMenu.instance.team2Score.ToString();
  }

  #region Screens
  /// <summary>
  /// Each case first records `i` in `curScreen`. In a room whose mode is neither "TDM" nor "DM",
  /// the mode-specific panels keep whatever state they had.
  /// </summary>
  public void SetScreen(int i)
  {
    curScreen = i;
    switch(i)
    {
      // Gameplay view: only the time and score strip for the current mode stays visible. The game
      // is unpaused and the cursor locked.
      case -1:
        Menu.SetActive(false);
        Settings.SetActive(false);
        if((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(true);
          TimeAndScoresDM.SetActive(false);
        }
        else if((string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(true);
        }
        WinScreen.SetActive(false);
        RoomMultiplayerMenu.instance.isPaused = false;
        GameResources.instance.CursorLocked = true;
        break;
      // Menu alone: the game is paused and the cursor is freed.
      case 0:
        GameResources.instance.CursorLocked = false;
        Menu.SetActive(true);
        Scores.SetActive(false);
        Settings.SetActive(false);
        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);
        }
        else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);
        }
        WinScreen.SetActive(false);
        RoomMultiplayerMenu.instance.isPaused = true;
        break;
      // `Scores` is switched on first and then turned off again in DM, where `ScoresDM` is shown
      // instead. The pause flag is left for the caller to set.
      case 1:
        Menu.SetActive(true);
        Scores.SetActive(true);
        Settings.SetActive(false);
        GameResources.instance.CursorLocked = false;
        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
        {
          Scores.SetActive(true);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);
        }
        else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(true);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);
        }
        WinScreen.SetActive(false);
        break;
      // Settings panel alone, with the cursor freed; pause state is unchanged.
      case 2:
        Menu.SetActive(false);
        Scores.SetActive(false);
        Settings.SetActive(true);
        GameResources.instance.CursorLocked = false;
        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);
        }
        else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);
        }
        WinScreen.SetActive(false);
        break;
      // Hides every panel listed and leaves the cursor lock and pause flag as they were.
      case 3:
        Menu.SetActive(false);
        Scores.SetActive(false);
        Settings.SetActive(false);
        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);
        }
        else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);
        }
        WinScreen.SetActive(false);
        break;
      // Win screen: the result text is chosen from the mode and the final scores.
      case 4:
        Menu.SetActive(false);
        Scores.SetActive(false);
        Settings.SetActive(false);
        WinScreen.SetActive(true);
        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);

          // The result is worked out from the local player's side. With `team1Score` 30 and
          // `team2Score` 25, a local "TeamName" equal to `team_1`'s name gives "Your Team Won!"
          // and any other name gives "Your Team Lost". Equal scores give "Draw!".
          if (RoomMultiplayerMenu.instance.team1Score > RoomMultiplayerMenu.instance.team2Score)
          {
            if (PhotonNetwork.player.customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_1.teamName)
              WinText.text = "Your Team Won!";
            else
              WinText.text = "Your Team Lost";
          }
          else if (RoomMultiplayerMenu.instance.team2Score > RoomMultiplayerMenu.instance.team1Score)
          {
            if (PhotonNetwork.player.customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_2.teamName)
              WinText.text = "Your Team Won!";
            else
              WinText.text = "Your Team Lost";
          }
          else
          {
            WinText.text = "Draw!";
          }
        }
        else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
        {
          Scores.SetActive(false);
          ScoresDM.SetActive(false);
          TimeAndScoresTDM.SetActive(false);
          TimeAndScoresDM.SetActive(false);

          // DM names `leadingPlayer` as the winner and does not check whether the local player
          // won.
          WinText.text = RoomMultiplayerMenu.instance.leadingPlayer + " won!";
        }
        break;
    }
  }
  #endregion
}
