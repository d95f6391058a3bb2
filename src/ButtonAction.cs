/// <summary>
/// Actions a MenuButton can carry. Prefabs.Button names objects after them plus "Button", so
/// renaming a value renames those objects.
/// </summary>
public enum ButtonAction
{
	GoLoginMain, ShowRegister, Register, Login, PlayAsGuest,
	JoinRegionUS, JoinRegionEU, JoinRegionAS,
	ShowLoadout, ShowCreate, ShowFind, ShowPlayers, GetTop, GetWorst, CreateRoom,
	OpenMenuSettings, OpenChangeRegion, HowToPlay, Credits, RefreshServerList,
	IngameResume, IngameChangeTeam, IngameSettings, IngameDisconnect, JoinTeam,
	OpenMoreGames, OpenDeveloperGames, OpenPlayStoreDiana, OpenPlayStoreTata
}

namespace MenuEnums
{
}
