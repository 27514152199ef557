using UnityEngine;

// Registers every scene builder; the first one is the scene the game starts in.
public static class Scenes
{
	public const string First = "IntroScene";

	public static void RegisterAll()
	{
		Host.RegisterScene(First, IntroScene.Build);
		Host.RegisterScene("MenuSceneNew_v2", MenuScene.Build);
		Host.RegisterScene("LoadingScene", LoadingScene.Build);
		Host.RegisterScene("GameplayScene_v2", GameplayScene.Build);
	}
}
