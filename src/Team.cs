/// <summary>
/// Serializable team name, compared with players' TeamName custom property.
/// </summary>
[System.Serializable]
public class Team
{
	public string teamName;
}
