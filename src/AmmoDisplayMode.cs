/// <summary>
/// Chooses whether AmmoDisplay reads the vehicle or the player's weapon.
/// </summary>
public enum AmmoDisplayMode
{
	Player, Vehicle
}
