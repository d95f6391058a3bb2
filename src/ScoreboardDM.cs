using UnityEngine;

public class ScoreboardDM : MonoBehaviour
{
	public Transform ScrollContent;
	public ScorePlayerSlot PlayerSlot;

	public void AddPlayerSlot(string teamName, int level, string name, string kills, string deaths, string ping)
	{
		ScorePlayerSlot slot = Instantiate(PlayerSlot);
		slot.transform.SetParent(ScrollContent, false);
		slot.Playername.text = name;
		slot.Kills.text = kills;
		slot.Deaths.text = deaths;
		slot.Ping.text = ping;
		slot.RankSprite.sprite = GameResources.instance.GetRankSpriteByLevel(level);
	}
}
