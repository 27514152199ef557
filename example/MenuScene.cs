/*
 * Builds the menu scene and shares the 2D UI helpers (At, Label, Art, Button) with the loading and
 * gameplay scenes. Build creates the menu control script first and stores it in s_menu. Every menu
 * button made afterwards through the short Button overload sends its messages to that object. Each
 * menu page is a container that starts inactive, apart from the intro. The level select page is a
 * 2×5 grid of level buttons with six page dots. The persistent sounds object is reused if it
 * already exists.
 */
using System.Collections.Generic;
using UnityEngine;

// Scene MenuSceneNew_v2: MenuV2ControlScript with its containers, buttons, labels, camera, music and persistent sounds.
public static class MenuScene
{
	/// <summary>
	/// The default target of the short Button overload. Build sets it before any such button is
	/// made, and every later Build call replaces it.
	/// </summary>
	static GameObject s_menu;

	public static GameObject At(GameObject go, float x, float y)
	{
		// Sets z to 0, so UI items stay in their parent's plane.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static GameObject Label(string name, GameObject parent, string text, float x = 0, float y = 0, bool localize = true)
	{
		// With localize false, no LocalizeLabel is added and the text stays as given.
		GameObject go = At(global::Build.Obj(name, parent), x, y);
		go.AddComponent<tk2dTextMesh>().text = text;
		if (localize)
			go.AddComponent<LocalizeLabel>();
		return go;
	}

	public static GameObject Art(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject go = At(global::Build.Obj(name, parent), x, y);
		global::Build.Art(go);
		return go;
	}

	// The singleton's own OnEnable keeps the first one and destroys a later copy.
	public static void Localization()
	{
		global::Build.Obj("Localization").AddComponent<LocalizationScript>();
	}

	public static GameObject MainCamera(float y)
	{
		GameObject cam = global::Build.Obj("MainCamera", null, "MainCamera");
		// The camera sits 10 units in front of the UI plane, at the given height.
		cam.transform.position = new Vector3(0, y, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<tk2dCamera>();
		return cam;
	}

	/// <summary>
	/// Only valid after s_menu is set in Build. Any earlier call would give the button a null
	/// target.
	/// </summary>
	static GameObject Button(string name, GameObject parent, string click, string text, float x, float y, string down = null, string up = null)
	{
		return Button(name, parent, s_menu, click, text, x, y, down, up);
	}

	// A tappable button with placeholder art, a collider and its label.
	public static GameObject Button(string name, GameObject parent, GameObject target, string click, string text, float x, float y, string down = null, string up = null)
	{
		GameObject go = At(global::Build.Button(name, parent, target, click, down, up), x, y);
		// The collider is what the tap command checks, so a button whose collider is disabled
		// reports as not active.
		go.AddComponent<BoxCollider>();
		global::Build.Art(go);
		if (text != null)
			Label(name.Replace("Button", "Label"), go, text);
		return go;
	}

	/// <summary>
	/// Icons get art and a collider but no UIButton. The tap command rejects them as not being
	/// buttons.
	/// </summary>
	static GameObject Icon(string name, GameObject parent, float x, float y)
	{
		GameObject go = Art(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		return go;
	}

	static GameObject LevelButton(string id, GameObject parent, float x, float y)
	{
		// Level button A1 sends LevelSelectMenu_A1ButtonPressed. Its number, locked cover and high
		// score children use unlocalized placeholder text.
		GameObject go = Button("LevelButton" + id, parent, "LevelSelectMenu_" + id + "ButtonPressed", null, x, y);
		Label("levelNr", go, "00", 0, 10, false);
		Art("lockedCover", go);
		Label("highScore", go, "HS:000000", 0, -30, false);
		return go;
	}

	static GameObject PageDot(int nr, GameObject parent)
	{
		// x = (nr − 3.5) × 40 centres the six dots, from -100 for dot 1 to 100 for dot 6. Only the
		// first dot starts white.
		GameObject go = Button("PageDot" + nr, parent, "LevelSelectMenu_Dot" + nr + "Pressed", null, (nr - 3.5f) * 40, 0);
		go.AddComponent<tk2dSprite>().color = nr == 1 ? Color.white : Color.gray;
		return go;
	}

	static GameObject Container(string name)
	{
		GameObject go = global::Build.Obj(name);
		go.SetActive(false);
		return go;
	}

	public static void Build()
	{
		// The localization object comes first, so the labels made below have it in the scene.
		Localization();
		global::Build.Obj("ApplicationInitialSetup").AddComponent<ApplicationInitialSetup>();
		GameObject cam = MainCamera(0);
		cam.AddComponent<ScreenOverlay>();
		cam.AddComponent<FastBloom>();
		cam.AddComponent<Vignetting>();
		cam.AddComponent<Blur>();
		// The fade starts inactive and goes to the menu script.
		GameObject fade = Art("InitialFade", cam);
		fade.SetActive(false);

		s_menu = global::Build.Obj("MenuControl");
		MenuV2ControlScript m = s_menu.AddComponent<MenuV2ControlScript>();
		m.m_initialFade = fade;
		m.m_levelOrderXMLFile = global::Build.Text("LevelOrder.xml");
		m.m_music = global::Build.Sound(global::Build.Obj("MenuMusic"), "menu music");
		m.m_music.loop = true;

		// The game wires this field in the scene; a copy kept by DontDestroyOnLoad from an earlier load is reused.
		GameObject persist = Host.FindAny("PersistSounds");
		if (persist == null)
		{
			persist = global::Build.Obj("PersistSounds");
			persist.AddComponent<DontDestroyMe>().m_loadGameSound = global::Build.Sound(persist, "load game");
		}
		m.PersistSounds = persist;

		m.m_floors = global::Build.Obj("Floors");
		m.p_floor1 = Art("Floor1", m.m_floors, -320, 0);
		m.p_floor2 = Art("Floor2", m.m_floors, 320, 0);
		m.p_floor1B = Art("Floor1B", m.m_floors, -320, 200);
		m.p_floor2B = Art("Floor2B", m.m_floors, 320, 200);

		// The intro page is not a Container, so it is the only page active from the start, placed
		// at y 540.
		m.m_introMenuContainer = At(global::Build.Obj("IntroMenu"), 0, 540);
		Art("IntroLogo", m.m_introMenuContainer);
		Art("IntroPresentsSprite", m.m_introMenuContainer, 0, -80).AddComponent<LocalizeSprite>();
		GameObject introSound = global::Build.Obj("IntroSound", m.m_introMenuContainer);
		global::Build.Sound(introSound, "intro whoosh");
		introSound.AddComponent<PlaySoundOnAwake>();

		GameObject main = m.m_mainMenuContainer = At(Container("MainMenu"), 0, 100);
		m.m_mainMenuLogo = Art("MainMenuLogo", main, 0, 200);
		m.m_mainMenuPlayButton = Button("PlayButton", main, "MainMenu_PlayButtonPressed", "PLAY", 0, 80);
		m.m_mainMenuLevelSelectButton = Button("LevelSelectButton", main, "MainMenu_LevelSelectButtonPressed", "LEVEL SELECT", 0, -20);
		m.m_mainMenuMoreButton = Button("MoreButton", main, "MainMenu_MoreButtonPressed", "MORE", 0, -120);
		// The store and Google Play icons share one spot at (240, -120).
		m.m_mainMenuGameCenterButton = Icon("GameCenterButton", main, 240, -120);
		m.m_mainMenuGameCenterButtonAndroid = Icon("GooglePlayButton", main, 240, -120);
		m.m_mainMenuGameCenter2Button = Icon("AchievementsButton", main, 360, -120);

		GameObject level = m.m_levelMenuContainer = At(Container("LevelSelectMenu"), 0, 100);
		Label("LevelSelectTitle", level, "SELECT LEVEL", 0, 220);
		m.m_levelMenuButtonA1 = LevelButton("A1", level, -400, 80);
		m.m_levelMenuButtonA2 = LevelButton("A2", level, -200, 80);
		m.m_levelMenuButtonA3 = LevelButton("A3", level, 0, 80);
		m.m_levelMenuButtonA4 = LevelButton("A4", level, 200, 80);
		m.m_levelMenuButtonA5 = LevelButton("A5", level, 400, 80);
		m.m_levelMenuButtonB1 = LevelButton("B1", level, -400, -80);
		m.m_levelMenuButtonB2 = LevelButton("B2", level, -200, -80);
		m.m_levelMenuButtonB3 = LevelButton("B3", level, 0, -80);
		m.m_levelMenuButtonB4 = LevelButton("B4", level, 200, -80);
		m.m_levelMenuButtonB5 = LevelButton("B5", level, 400, -80);
		m.m_levelMenuDots = At(global::Build.Obj("PageDots", level), 0, -200);
		m.m_levelMenuPageDot1 = PageDot(1, m.m_levelMenuDots);
		m.m_levelMenuPageDot2 = PageDot(2, m.m_levelMenuDots);
		m.m_levelMenuPageDot3 = PageDot(3, m.m_levelMenuDots);
		m.m_levelMenuPageDot4 = PageDot(4, m.m_levelMenuDots);
		m.m_levelMenuPageDot5 = PageDot(5, m.m_levelMenuDots);
		m.m_levelMenuPageDot6 = PageDot(6, m.m_levelMenuDots);
		m.m_levelMenuBackButton = Button("LevelSelectBackButton", level, "LevelSelectMenu_BackButtonPressed", "BACK", -500, -200);

		GameObject more = m.m_moreMenuContainer = At(Container("MoreMenu"), 0, 100);
		m.m_moreMenuLogo = Button("StudioLogoButton", more, "RalratroLogoButtonPressed", null, 0, 200);
		m.m_moreMenuOptionsButton = Button("OptionsButton", more, "MoreMenu_OptionsButtonPressed", "OPTIONS", 0, 60);
		m.m_moreMenuAboutButton = Button("AboutButton", more, "MoreMenu_CreditsButtonPressed", "ABOUT", 0, -40);
		m.m_moreMenuBackButton = Button("MoreBackButton", more, "MoreMenu_BackButtonPressed", "BACK", 0, -140);

		GameObject options = m.m_optionsMenuContainer = At(Container("OptionsMenu"), 0, 100);
		// The title and the music, sounds and reset buttons sit in one group. The back button and
		// the reset questions hang directly on the options page.
		GameObject texts = m.m_optionsMenuTexts = global::Build.Obj("OptionsTexts", options);
		Label("OptionsTitle", texts, "OPTIONS", 0, 200);
		m.m_optionsMenuMusicButton = Button("MusicButton", texts, "OptionsMenu_MusicButtonPressed", "MUSIC", 0, 80);
		m.m_optionsMenuSoundsButton = Button("SoundsButton", texts, "OptionsMenu_SoundsButtonPressed", "SOUNDS", 0, -20);
		m.m_optionsMenuResetButton = Button("ResetButton", texts, "OptionsMenu_ResetButtonPressed", "RESET DATA", 0, -120);
		m.m_optionsMenuBackButton = Button("OptionsBackButton", options, "OptionsMenu_BackButtonPressed", "BACK", 0, -220);
		m.m_optionsMenuResetSubmenu_question1Label = Label("ResetQuestion1Label", options, "DELETE ALL YOUR PROGRESS?", 0, 80);
		m.m_optionsMenuResetSubmenu_question2Label = Label("ResetQuestion2Label", options, "HOLD YES FOR 3 SECONDS", 0, 20);
		// The click and up messages are both ResetConfirmationButtonReleased, and down is
		// ResetConfirmationButtonPushing. A hold therefore sends Pushing and then Released.
		m.m_optionsMenuResetSubmenu_yesButton = Button("ResetYesButton", options, "OptionsMenu_ResetConfirmationButtonReleased", "YES", 0, -80, "OptionsMenu_ResetConfirmationButtonPushing", "OptionsMenu_ResetConfirmationButtonReleased");
		m.m_optionsMenuResetSubmenu_BackButton = Button("ResetBackButton", options, "OptionsMenu_ResetConfirmationBackButtonPressed", "BACK", 0, -180);

		GameObject credits = m.m_creditsMenuContainer = At(Container("CreditsMenu"), 0, 100);
		m.m_creditsMenuTexts = global::Build.Obj("CreditsTexts", credits);
		Label("CreditsTitle", m.m_creditsMenuTexts, "CREDITS", 0, 220);
		Label("CreditsDeveloperLabel", m.m_creditsMenuTexts, "DEVELOPED BY", 0, 160);
		Label("CreditsPublisherLabel", m.m_creditsMenuTexts, "PUBLISHED BY", 0, 40);
		m.m_creditsMenuButtons = global::Build.Obj("CreditsButtons", credits);
		Button("StudioLinkButton", m.m_creditsMenuButtons, "CreditsMenu_RalratroLinkPressed", "www.studio.example", 0, 110);
		Button("PublisherLinkButton", m.m_creditsMenuButtons, "CreditsMenu_BulkyLinkPressed", "www.publisher.example", 0, -10);
		Button("PrivacyButton", m.m_creditsMenuButtons, "CreditsMenu_PrivacyButtonPressed", "PRIVACY POLICY", -200, -120);
		Button("TermsButton", m.m_creditsMenuButtons, "CreditsMenu_TermsButtonPressed", "TERMS OF USE", 200, -120);
		Button("CreditsBackButton", m.m_creditsMenuButtons, "CreditsMenu_BackButtonPressed", "BACK", 0, -220);

		PadUIControl pad = global::Build.Obj("PadUIControl").AddComponent<PadUIControl>();
		// The list holds four buttons: play, level select, more, and the Google Play icon. The
		// other two icons are not in it.
		pad.m_activeUIButtons = new List<GameObject> { m.m_mainMenuPlayButton, m.m_mainMenuLevelSelectButton, m.m_mainMenuMoreButton, m.m_mainMenuGameCenterButtonAndroid };
	}
}
