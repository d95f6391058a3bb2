/*
 * Registers the match UI prefabs in Resources: a nameplate text with a rank icon child, and the
 * ScoreRow whose name, kills, deaths, ping and rank parts ScorePlayerSlot points to. It also adds
 * sprites named "icons/1" through "icons/50", each stored under its own name.
 */
using UnityEngine;
using UnityEngine.UI;

public static class MatchPrefabs
{
	public static void Build()
	{
		GameObject plate = new GameObject("Nameplate");
		plate.AddComponent<Text>();
		plate.AddComponent<NameplateBehaviour>();
		new GameObject("RankIcon").AddComponent<Image>().transform.SetParent(plate.transform, false);
		Resources.Add("Nameplate", Engine.Prefab(plate));

		GameObject row = new GameObject("ScoreRow");
		ScorePlayerSlot slot = row.AddComponent<ScorePlayerSlot>();
		slot.Playername = Prefabs.Part("Playername", row.transform).AddComponent<Text>();
		slot.Kills = Prefabs.Part("Kills", row.transform).AddComponent<Text>();
		slot.Deaths = Prefabs.Part("Deaths", row.transform).AddComponent<Text>();
		slot.Ping = Prefabs.Part("Ping", row.transform).AddComponent<Text>();
		slot.RankSprite = Prefabs.Part("RankSprite", row.transform).AddComponent<Image>();
		Resources.Add("ScoreRow", Engine.Prefab(row));

		for (int i = 1; i <= 50; i++)
		{
			Resources.Add("icons/" + i, new Sprite { name = "icons/" + i });
		}
	}
}
