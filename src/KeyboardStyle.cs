/// <summary>
/// Movement key layouts; zqsd replaces W and A with Z and Q.
/// </summary>
public enum KeyboardStyle
{
	wasd, zqsd
}
