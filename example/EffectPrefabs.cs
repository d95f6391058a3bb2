using UnityEngine;

// The page bridge, the War FX effect and the demo wall with its orbiting camera.
public static class EffectPrefabs
{
	static GameObject explosion;

	public static void Build()
	{
		GameObject api = new GameObject("garter_api");
		api.AddComponent<garter>();
		Resources.Add("garter_api", Engine.Prefab(api));

		explosion = new GameObject("WFX_Explosion");
		explosion.AddComponent<CFX_AutodestructWhenNoChildren>();
		explosion.AddComponent<CFX_ShurikenThreadFix>();
		GameObject fire = Prefabs.Part("Fire", explosion.transform);
		fire.AddComponent<ParticleSystem>();
		fire.AddComponent<CFX_AutoDestructShuriken>();
		fire.AddComponent<WFX_Demo_RandomDir>();
		fire.AddComponent<CFX2_AutoRotate>();
		GameObject scorch = Prefabs.Part("Scorch", explosion.transform);
		scorch.AddComponent<WFX_Demo_DeleteAfterDelay>().delay = 2;
		scorch.AddComponent<CFX_Demo_RandomDir>();
		Engine.Prefab(explosion);
	}

	public static void BuildMapPart()
	{
		GameObject wall = Prefabs.Part("DemoWall", null);
		wall.transform.position = new Vector3(0, 2.5f, 30);
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 5, 1);
		WFX_Demo demo = wall.AddComponent<WFX_Demo>();
		demo.ParticleExamples = new[] { explosion };
		wall.AddComponent<WFX_Demo_Wall>().demo = demo;

		IngameInterface ui = MapScene.Hud.GetComponent<IngameInterface>();
		ui.ReloadingSprite.gameObject.AddComponent<ReloadingSpriteBehaviour>();
		// Under the menu: a main camera only while the scoreboard or menu shows (the wall is clicked before joining).
		GameObject camera = Prefabs.Part("DemoCamera", ui.Menu.transform);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 2.5f, 15);
		camera.AddComponent<Camera>();
		camera.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = wall.transform;
	}
}
