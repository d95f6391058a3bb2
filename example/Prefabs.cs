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
}
