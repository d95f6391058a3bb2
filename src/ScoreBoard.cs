using UnityEngine;
using UnityEngine.UI;

public class ScoreBoard : MonoBehaviour
{
	public Transform TeamAContent;
	public Transform TeamBContent;
	public Text TeamAName;
	public Text TeamBName;
	public ScorePlayerSlot PlayerSlot;

	public void AddPlayerSlot(string teamName, int level, string name, string kills, string deaths, string ping)
	{
		Transform content;
		if (teamName == RoomMultiplayerMenu.instance.team_1.teamName)
			content = TeamAContent;
		else if (teamName == RoomMultiplayerMenu.instance.team_2.teamName)
			content = TeamBContent;
		else
			return;

		ScorePlayerSlot slot = Instantiate(PlayerSlot);
		slot.transform.SetParent(content, false);
		slot.Playername.text = name;
		slot.Kills.text = kills;
		slot.Deaths.text = deaths;
		slot.Ping.text = ping;
		slot.RankSprite.sprite = GameResources.instance.GetRankSpriteByLevel(level);
	}
}
