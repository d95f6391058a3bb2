/*
 * Gives each clickable menu image a press animation and a selected tint, then dispatches the click
 * to the action chosen in the Inspector. Each click first goes to
 * MenuButtonHandler.instance.SetButton. The action then calls the scene singletons for login,
 * lobby screens, region connection, teams or leaving a match. SetButtonSelected and
 * SetButtonUnSelected only set a target colour. Update eases the Image colour and the scale toward
 * their targets every frame, so visual changes appear gradually.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
public class MenuButton : MonoBehaviour, UnityEngine.EventSystems.IEventSystemHandler, IPointerClickHandler
{
    /// <summary>
    /// Chooses which branch of OnPointerClick runs. A value with no matching case only animates the
    /// button and notifies the handler.
    /// </summary>
    public ButtonAction action;
    /// <summary>
    /// Read from the Image in Awake, so the colour set in the editor becomes the unselected look.
    /// </summary>
    Color NormalColor;
    public Color SelectedColor;
    Color curColor;
    public string kind;
    public bool SetSelectedOnStart;
    /// <summary>
    /// The rest scale is captured in Awake; clicks shrink the button and Update eases it back to
    /// this value.
    /// </summary>
    Vector3 originalScale;
    private void Awake()
    {
        originalScale = transform.localScale;
        NormalColor = gameObject.GetComponent<Image>().color;
        // An alpha of zero, as in an unassigned Color, would fade the button out when selected, so
        // it falls back to white.
        if (SelectedColor.a <= 0)
        {
            SelectedColor = Color.white;
        }
    }

    private void Start()
    {
        // curColor starts as transparent black, so without this call Update would fade every
        // button to invisible.
        SetButtonUnSelected();
        if (SetSelectedOnStart)
        {
            MenuButtonHandler.instance.SetButton(this);
        }
    }
    private void Update()
    {


        // Lerp clamps its factor at 1. At 60 fps the factor is 25/60, about 0.42, closing 42% of
        // the gap each frame; below 25 fps it reaches 1 and the colour snaps.
        gameObject.GetComponent<Image>().color = Color.Lerp(gameObject.GetComponent<Image>().color, curColor, 25 * Time.deltaTime);
        // Scale recovers more slowly. At 60 fps a quarter of the gap closes each frame, so for a
        // rest scale of 1 a click's 0.5 becomes 0.625, then about 0.72.
        transform.localScale = Vector3.Lerp(transform.localScale, originalScale, 15 * Time.deltaTime);
    }

    public void SetButtonSelected()
    {
        curColor = SelectedColor;
    }

    public void SetButtonUnSelected()
    {
        
        curColor = NormalColor;

    }
    public void OnPointerClick(PointerEventData data)
    {

        // Shrinks each axis by 0.5 from the current scale, so rapid clicks stack before Update
        // restores the size.
        transform.localScale += new Vector3(-0.5f, -0.5f, -0.5f);
        // The handler is told before the action runs, even for actions that then return early.
        MenuButtonHandler.instance.SetButton(this);
        switch (action)
        {
            case ButtonAction.GoLoginMain:
                LoginInterface.instance.SetScreen(0);
                break;
            case ButtonAction.ShowRegister:
                LoginInterface.instance.SetScreen(1);
                break;
            case ButtonAction.Register:
                Authentication.instance.Register(LoginInterface.instance.RegisterUsername.text,
                    LoginInterface.instance.RegisterPassword.text,
                    LoginInterface.instance.RegisterPasswordConfirm.text);
                break;
            case ButtonAction.Login:
                Authentication.instance.Login(LoginInterface.instance.Username.text,
                    LoginInterface.instance.Password.text);
                break;
            case ButtonAction.PlayAsGuest:
                AccountUtility.GenerateGuest();
                //load menu
                UIHandler.instance.LoginInterface.SetActive(false);
                UIHandler.instance.UserInfoAndRegionSelect.SetActive(true);
                WelcomeWindowBehaviour.instance.SetUserInfo(Authentication.instance.MyAccount.username,
                    Authentication.instance.MyAccount.experience,
                    Authentication.instance.MyAccount.level);
                break;

            // Each region button drops any current Photon connection first, records a display name
            // in ConnectMenu, then connects to that cloud region with the shared GameVersion.
            case ButtonAction.JoinRegionUS:
                IngameFeedback.instance.ShowFeedback("Connecting to region", 1000);
                if (PhotonNetwork.connected)
                {
                    PhotonNetwork.Disconnect();
                }
                ConnectMenu.instance.regionConnected = "USA";
                PhotonNetwork.ConnectToRegion(CloudRegionCode.us, ConnectMenu.instance.GameVersion);
                break;
            case ButtonAction.JoinRegionEU:
                IngameFeedback.instance.ShowFeedback("Connecting to region", 1000);
                if (PhotonNetwork.connected)
                {
                    PhotonNetwork.Disconnect();
                }
                ConnectMenu.instance.regionConnected = "Europe";
                PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, ConnectMenu.instance.GameVersion);
                break;
            case ButtonAction.JoinRegionAS:
                IngameFeedback.instance.ShowFeedback("Connecting to region", 1000);
                if (PhotonNetwork.connected)
                {
                    PhotonNetwork.Disconnect();
                }
                ConnectMenu.instance.regionConnected = "Asia";
                PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, ConnectMenu.instance.GameVersion);
                break;
            case ButtonAction.ShowLoadout:
                LobbyInterface.instance.SetScreen(-1);
                break;
            case ButtonAction.ShowCreate:
                LobbyInterface.instance.SetScreen(0);
                LobbyInterface.instance.UpdateMapPreview();
                break;
            case ButtonAction.ShowFind:
                LobbyInterface.instance.SetScreen(1);
                LobbyInterface.instance.FeedMatchList();
                break;
            case ButtonAction.ShowPlayers:
                LobbyInterface.instance.SetScreen(2);
                // The ranking request is asynchronous; the list reaches LobbyInterface.FeedRanking
                // only when the reply arrives.
                Authentication.instance.GetBestPlayers();
                break;
            case ButtonAction.GetTop:
                Authentication.instance.GetBestPlayers();
                break;
            case ButtonAction.GetWorst:
                Authentication.instance.GetWorstPlayers();
                break;
            case ButtonAction.CreateRoom:
                ConnectMenu.instance.CreateRoom();
                break;
            case ButtonAction.OpenMenuSettings:
                LobbyInterface.instance.SetScreen(3);
                break;
            case ButtonAction.OpenChangeRegion:
                LobbyInterface.instance.SetScreen(4);
                break;
            case ButtonAction.IngameResume:
                IngameInterface.instance.SetScreen(-1);
                break;
            case ButtonAction.IngameChangeTeam:
                // Compares the player's TeamName custom property with team_1. Any other value,
                // including no team yet, moves the player to team_1.
                if ((string)PhotonNetwork.player.customProperties["TeamName"] == RoomMultiplayerMenu.instance.team_1.teamName)
                {
                    RoomMultiplayerMenu.instance.SwapTeams(RoomMultiplayerMenu.instance.team_2.teamName);
                }
                else
                {
                    RoomMultiplayerMenu.instance.SwapTeams(RoomMultiplayerMenu.instance.team_1.teamName);
                }
                break;
            case ButtonAction.IngameSettings:
                IngameInterface.instance.SetScreen(2);
                break;
            case ButtonAction.IngameDisconnect:
                //force exit the vehicle
                StartCoroutine(_IngameDisconnect());
                break;
            case ButtonAction.JoinTeam:
                // Joining is refused while the local player sits in a vehicle. The return skips
                // the rest, but the handler has already been told of the click.
                if(VehicleDetector.instance != null && VehicleDetector.instance.CurrentVehicle!=null)
                {
                    IngameFeedback.instance.ShowFeedback("Exit your Vehicle first!", 1);
                    return;
                }
                // A TeamPicker.TeamID of 0 picks team_1; any other value picks team_2.
                if (GetComponent<TeamPicker>().TeamID == 0)
                {
               
 
                    // When IsDisbalanced returns true, the join is blocked with no feedback.
                    if (!RoomMultiplayerMenu.instance.IsDisbalanced(RoomMultiplayerMenu.instance.team_1.teamName))
                    {
                        RoomMultiplayerMenu.instance.SpawnPlayer(RoomMultiplayerMenu.instance.team_1.teamName);
                        // DontRequireReceiver means SendMessage raises no error when nothing on
                        // that object handles PlayerJoinedTeam.
                        RoomMultiplayerMenu.instance.gameObject.SendMessage("PlayerJoinedTeam", RoomMultiplayerMenu.instance.team_1.teamName, SendMessageOptions.DontRequireReceiver);

                        // When Player is still unset after spawning, SwapTeams is called with the
                        // same team.
                        if (!RoomMultiplayerMenu.instance.Player)
                        {
                            RoomMultiplayerMenu.instance.SwapTeams(RoomMultiplayerMenu.instance.team_1.teamName);
                        }
                        
                    }
                }
                else
                {

                    if (!RoomMultiplayerMenu.instance.IsDisbalanced(RoomMultiplayerMenu.instance.team_2.teamName))
                    {
                        RoomMultiplayerMenu.instance.SpawnPlayer(RoomMultiplayerMenu.instance.team_2.teamName);
                        RoomMultiplayerMenu.instance.gameObject.SendMessage("PlayerJoinedTeam", RoomMultiplayerMenu.instance.team_2.teamName, SendMessageOptions.DontRequireReceiver);
                        if (!RoomMultiplayerMenu.instance.Player)
                        {
                            RoomMultiplayerMenu.instance.SwapTeams(RoomMultiplayerMenu.instance.team_2.teamName);
                        }
                    }
                }
                break;
            case ButtonAction.HowToPlay:
                LobbyInterface.instance.SetScreen(5);
                break;
            case ButtonAction.Credits:
                LobbyInterface.instance.SetScreen(6);
                break;
            case ButtonAction.RefreshServerList:
                LobbyInterface.instance.FeedMatchList();
                break;

            case ButtonAction.OpenMoreGames:
                Application.OpenURL("http://www.games-portal.example/links/vehicle-game.php?more");
                break;
            case ButtonAction.OpenDeveloperGames:
                Application.OpenURL("http://www.developer-site.example/");
     
                break;
            case ButtonAction.OpenPlayStoreDiana:
                // ExternalEval acts through the script of the hosting web page rather than opening
                // a URL directly.
                Application.ExternalEval("window.open(\"https://play.google.com/store/apps/developer?id=ExampleDeveloperOne\")");
                break;
            case ButtonAction.OpenPlayStoreTata:
                Application.ExternalEval("window.open('https://play.google.com/store/apps/developer?id=ExampleDeveloperTwo','_blank')");
                break;
        }
    }

    /// <summary>
    /// Tries to exit through whichever of VehicleBehaviour or HelicopterBehaviour the current
    /// vehicle carries.
    /// </summary>
    IEnumerator _IngameDisconnect()
    {
        // Exceptions from the exit calls are swallowed, so leaving the room and loading the scene
        // below still happen.
        try
        {
            if (VehicleDetector.instance != null && VehicleDetector.instance.CurrentVehicle != null)
            {
                if (VehicleDetector.instance.CurrentVehicle.GetComponent<VehicleBehaviour>() != null)
                {
                    VehicleDetector.instance.CurrentVehicle.GetComponent<VehicleBehaviour>().ExitVehicle();
                }
                if (VehicleDetector.instance.CurrentVehicle.GetComponent<HelicopterBehaviour>() != null)
                {
                    VehicleDetector.instance.CurrentVehicle.GetComponent<HelicopterBehaviour>().ExitVehicle();
                }
            }
        }
        catch
        {

        }
        // Waits one second after the exit before the room is left.
        yield return new WaitForSeconds(1.0f);
        PhotonNetwork.LeaveRoom();
        // Loads the scene named Main by name, so that scene must be in the build settings.
        Application.LoadLevel("Main"); 
    }
}
