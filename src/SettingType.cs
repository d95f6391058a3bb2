/// <summary>
/// Two kinds of room setting: TimeOfGame and MaxPlayers.
/// </summary>
public enum SettingType
{
	TimeOfGame, MaxPlayers
}
