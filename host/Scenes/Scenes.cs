// Stand-in for Unity's build settings (scene list): the scenes in build order.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		// 0 Boot: the persistent managers; MediaAssetBundleManagement.Finish loads the next level.
		// 1 Intersticiel: AdManager's splash ad; AdManager.LoadNextLevel loads the next level.
		// 2 Menu.
		// Then the event scenes (loaded by the sceneName of their event setup) and their media prefabs.
		public static void RegisterAll()
		{
			Engine.RegisterScene("Boot", BootScene.Build);
			Engine.RegisterScene("Intersticiel", IntersticielScene.Build);
			Engine.RegisterScene("Menu", MenuScene.Build);
			BoxingScene.Register();
			HurdlesScene.Register();
			JavelinScene.Register();
			HammerThrowScene.Register();
			PingPongScene.Register();
			CanoeSlalomScene.Register();
			SwimmingScene.Register();
			SkeetScene.Register();
			WeightLiftingScene.Register();
			WindsurfScene.Register();
			BMXScene.Register();
			PoleVaultScene.Register();
		}
	}
}
