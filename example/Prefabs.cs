using UnityEngine;

// The Resources table: the prefabs, icons and sounds that the game loads by path.
public static class Prefabs
{
	public static void Build()
	{
		MatchPrefabs.Build();
		PlayerPrefabs.Build();
		VehiclePrefabs.Build();
		EffectPrefabs.Build();
	}

	public static GameObject Part(string name, Transform parent)
	{
		GameObject part = new GameObject(name);
		part.transform.SetParent(parent, false);
		return part;
	}
}
