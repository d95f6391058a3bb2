/*
 * Fills the two-team scoreboard. AddPlayerSlot sends a player to team A's list when the team
 * matches the room's first team and to team B's list otherwise, skipping players with no team.
 * AddSlot, shared with the deathmatch board, clones a slot and fills its texts and rank sprite.
 */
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
		if (teamName == "")
			return;
		Transform content = teamName == RoomMultiplayerMenu.instance.team_1.teamName ? TeamAContent : TeamBContent;
		AddSlot(PlayerSlot, content, level, name, kills, deaths, ping);
	}

	public static void AddSlot(ScorePlayerSlot prefab, Transform content, int level, string name, string kills, string deaths, string ping)
	{
		ScorePlayerSlot slot = Instantiate(prefab);
		slot.transform.SetParent(content, false);
		slot.Playername.text = name;
		slot.Kills.text = kills;
		slot.Deaths.text = deaths;
		slot.Ping.text = ping;
		slot.RankSprite.sprite = GameResources.instance.GetRankSpriteByLevel(level);
	}
}
