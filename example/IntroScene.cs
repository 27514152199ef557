using UnityEngine;

// The intro splash: a main camera and the object holding IntroController with its initial fade.
public static class IntroScene
{
	public static void Build()
	{
		GameObject camera = global::Build.Obj("Main Camera", null, "MainCamera");
		camera.AddComponent<Camera>();
		GameObject fade = global::Build.Obj("InitialFade", camera);
		global::Build.Art(fade);
		MenuScene.Localization();
		global::Build.Obj("ApplicationInitialSetup").AddComponent<ApplicationInitialSetup>();
		GameObject intro = global::Build.Obj("IntroController");
		intro.AddComponent<IntroController>().m_initialFade = fade;
	}
}
