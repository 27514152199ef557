using UnityEngine;

// Scene LoadingScene: LoadScreen with its three dots, on its way to the menu or the gameplay scene.
public static class LoadingScene
{
	public static void Build()
	{
		MenuScene.Localization();
		MenuScene.MainCamera(0);
		GameObject screen = global::Build.Obj("LoadScreen");
		MenuScene.Label("LoadingLabel", screen, "LOADING", 0, 40);
		LoadScreen load = screen.AddComponent<LoadScreen>();
		load.m_dot1 = MenuScene.Art("LoadingDot1", screen, -40, 0);
		load.m_dot2 = MenuScene.Art("LoadingDot2", screen, 0, 0);
		load.m_dot3 = MenuScene.Art("LoadingDot3", screen, 40, 0);
	}
}
