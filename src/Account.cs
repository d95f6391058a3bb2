/// <summary>
/// Serializable account record: login token, guest flag, progress and ranking.
/// </summary>
[System.Serializable]
public class Account
{
	public bool IsGuest;
	public string username;
	public string token;
	public int level;
	public float experience;
	public int kills;
	public int deaths;
	public int PositionInRanking;
}
