/*
 * Deathmatch scoreboard that puts every player into one list, ignoring team names.
 */
using UnityEngine;

public class ScoreboardDM : MonoBehaviour
{
	public Transform ScrollContent;
	public ScorePlayerSlot PlayerSlot;

	public void AddPlayerSlot(string teamName, int level, string name, string kills, string deaths, string ping)
	{
		ScoreBoard.AddSlot(PlayerSlot, ScrollContent, level, name, kills, deaths, ping);
	}
}
