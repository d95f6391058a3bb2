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
		slot.Playername = Part<Text>("Playername", row);
		slot.Kills = Part<Text>("Kills", row);
		slot.Deaths = Part<Text>("Deaths", row);
		slot.Ping = Part<Text>("Ping", row);
		slot.RankSprite = Part<Image>("RankSprite", row);
		Resources.Add("ScoreRow", Engine.Prefab(row));

		for (int i = 1; i <= 50; i++)
		{
			Resources.Add("icons/" + i, new Sprite { name = "icons/" + i });
		}
	}

	static T Part<T>(string name, GameObject parent) where T : Component
	{
		GameObject part = new GameObject(name);
		part.transform.SetParent(parent.transform, false);
		return part.AddComponent<T>();
	}
}
