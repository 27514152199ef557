/*
 * Builds the gameplay scene from code. Cameras, light, pad, managers, ball, walls and the whole 2D
 * UI are each made first and then wired to the manager scripts through their public fields. Before
 * anything else, the level, bonus and thunder prefabs are registered as resources. Each one is
 * built only if Resources.Load cannot find it yet. Fill uses reflection to give each public field
 * whose name matches a pattern its own object, named after the field. The small helpers at the end
 * (O, Art, Box, Fx, Hide) set the name, position, tag, collider and visibility that the rest of
 * the code relies on.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using B = global::Build;

// Scene GameplayScene_v2: managers, pad, ball, cameras, light, HUD, popups, after-level panel, and the placeholder level, bonus and thunder prefabs.
public static class GameplayScene
{
	/// <summary>
	/// The five block materials are made on the first LevelPrefab call and shared by every block of
	/// every level. Block reads them by index: 0 destroyable, 1 hit destroyable, 2 exploding, 3
	/// frozen, 4 hit.
	/// </summary>
	static Material[] s_blockMaterials;

	// The level whose walls are icy.
	public const int IcyLevel = 40;

	public static void Build()
	{
		// The level prefabs are registered before the managers exist, so loading a level by
		// resource path already finds them.
		RegisterLevelPrefabs();
		MenuScene.Localization();

		// Cameras come first: LevelControl's Awake reads Camera.main, CameraSetup and the camera target.
		GameObject cameras = O("Cameras and related (ingame)");
		CameraSetup setup = cameras.AddComponent<CameraSetup>();
		setup.m_globalFloor = Art("GlobalFloor", cameras, 0, -1, 10);
		setup.m_globalFloor_withTexture = Art("GlobalFloorTextured", cameras, 0, -40, 10);
		setup.m_globalFloor_doublePadCase1 = Art("GlobalFloorDoublePad1", cameras, 0, -1, -20);
		setup.m_globalFloor_doublePadCase2 = Art("GlobalFloorDoublePad2", cameras, 0, -1, 40);
		GameObject group = O("CamerasIngameGroup", cameras);
		GlobalCameraGroupMovement groupMove = group.AddComponent<GlobalCameraGroupMovement>();
		GameObject target = O("CameraTarget", group);
		CameraTargetControl targetControl = target.AddComponent<CameraTargetControl>();
		// The height is added to y, so the main camera sits at local (0, 22, -30), pitched down 40
		// degrees and following the target. The frog camera is much lower, at (0, 3, -22) with an
		// 8 degree pitch.
		GameObject mainCamera = Camera3D("MainCamera", group, target, 0, 22, -30, 40);
		mainCamera.AddComponent<FastBloom>();
		mainCamera.AddComponent<Vignetting>();
		mainCamera.AddComponent<Blur>();
		GameObject frogCamera = Camera3D("FrogCamera", group, target, 0, 3, -22, 8);
		// The frog camera starts inactive. BonusControl gets it as m_frogCamera further down.
		frogCamera.SetActive(false);

		GameObject light = O("Main Light", null, 0, 20, 0);
		light.AddComponent<Light>();
		LightAdjust lightAdjust = light.AddComponent<LightAdjust>();
		// This Android intensity is also handed to the gameplay manager as the light's initial
		// intensity.
		lightAdjust.m_intensityAndroid = 0.8f;
		lightAdjust.m_colorAndroid = new Color(1f, 0.9f, 0.8f);
		lightAdjust.m_randomizeColor = true;

		// The pad sits at z -8 and the ball at z -7, just in front of it.
		GameObject pad = O("Pad", null, 0, 0.5f, -8);
		PadControl padControl = pad.AddComponent<PadControl>();
		padControl.m_movementRangeX = 10;
		// With trigger set, Box adds no renderer, so pad_ holds only the 4×1×1 collider and the
		// pad shapes below it.
		GameObject padTrigger = Box("pad_", pad, Vector3.zero, new Vector3(4, 1, 1), "pad_", true);
		// The order is normal, wide, small. The lines below reach the wide and small ones by
		// index.
		padControl.m_padTypeObjects = new[] { Art("PadNormal", padTrigger), Art("PadWide", padTrigger), Art("PadSmall", padTrigger) };
		// Each pad object's collider is the width the bounce angle follows while it is the active one (PadControl.SetCurrentPadObject).
		foreach (GameObject padType in padControl.m_padTypeObjects)
			padType.AddComponent<BoxCollider>().size = new Vector3(4, 1, 1);
		// Scaling the 4-wide collider gives the wide pad 4 × 1.5 = 6 and the small pad 4 × 0.6 =
		// 2.4. Both start inactive, so the normal pad is the one in use.
		padControl.m_padTypeObjects[1].transform.localScale = new Vector3(1.5f, 1, 1);
		padControl.m_padTypeObjects[1].SetActive(false);
		padControl.m_padTypeObjects[2].transform.localScale = new Vector3(0.6f, 1, 1);
		padControl.m_padTypeObjects[2].SetActive(false);
		padControl.m_padChargedFX = Fx("PadChargedFX", padTrigger, typeof(ParticleSystem));
		PadCollisionManager padCollisions = padTrigger.AddComponent<PadCollisionManager>();
		// The collision manager starts with the normal pad's collider, which matches the only
		// active pad shape.
		padCollisions.m_actualCollider = padControl.m_padTypeObjects[0].GetComponent<BoxCollider>();
		padCollisions.m_bonusCatchedFX = Fx("BonusCatchedFX", padTrigger, typeof(ParticleEmitter));
		padCollisions.m_extraLifeCatchedFX = Fx("ExtraLifeCatchedFX", padTrigger, typeof(ParticleSystem));

		GameObject manager = O("GameplayManager");
		GameplayManagerScript gameplay = manager.AddComponent<GameplayManagerScript>();
		GameplaySubstatesManager substates = manager.AddComponent<GameplaySubstatesManager>();
		BonusControl bonus = manager.AddComponent<BonusControl>();
		SoundsManager sounds = manager.AddComponent<SoundsManager>();
		LevelControl level = manager.AddComponent<LevelControl>();
		TutorialControlScript tutorial = manager.AddComponent<TutorialControlScript>();
		GameOverControlScript gameOver = manager.AddComponent<GameOverControlScript>();
		GameFinishedControlScript gameFinished = manager.AddComponent<GameFinishedControlScript>();
		NextLevelNotAvailableControlScript nextLevel = manager.AddComponent<NextLevelNotAvailableControlScript>();
		// Three pool names, each with and without "_optimized", make six pools. Each pool holds
		// four hidden particle objects.
		foreach (string pool in new[] { "BlockBigExplosionFXsPool", "BlockSmallExplosionFXsPool", "BlockDestructionFXsPool" })
			foreach (string suffix in new[] { "", "_optimized" })
			{
				GameObject go = O(pool + suffix, manager);
				go.AddComponent<SimplePoolScript>();
				for (int i = 1; i <= 4; i++)
					Fx("FX" + i, go, typeof(ParticleSystem));
			}
		GameObject music = O("Music", manager);
		// Six looping music tracks, "MSX 1" to "MSX 6", all under one container that the sounds
		// manager receives.
		for (int i = 1; i <= 6; i++)
			B.Sound(O("MSX " + i, music), "MSX " + i).loop = true;
		sounds.m_msxContainer = music;
		GameObject sfx = O("Sounds", manager);
		// Every public AudioSource field of the sounds manager gets its own child under Sounds.
		// The child and its clip are named after the field.
		Fill(sounds, typeof(AudioSource), "", n => B.Sound(O(n, sfx), n));
		GameObject layout = O("CurrentLevelLayout");

		// Tagged "ball". With gravity off it stays on the floor plane, and its mass of 20 is four
		// times a block's 5.
		GameObject ball = O("Ball", null, 0, 0.5f, -7, "ball");
		B.Art(ball);
		Rigidbody ballBody = ball.AddComponent<Rigidbody>();
		ballBody.mass = 20;
		ballBody.useGravity = false;
		ball.AddComponent<SphereCollider>();
		BallControl ballControl = ball.AddComponent<BallControl>();
		ballControl.m_pad = pad;
		ballControl.m_gameplayManager = manager;
		// Each public GameObject field with "TrailFX" in its name gets a trail object on the ball.
		// The trail has a Particles child with a particle system and a renderer.
		Fill(ballControl, typeof(GameObject), "TrailFX", n => { GameObject trail = O(n, ball), particles = O("Particles", trail); particles.AddComponent<ParticleSystem>(); B.Art(particles); return trail; });
		ballControl.m_ballBounceFX = Fx("BallBounceFX", ball, typeof(ParticleSystem));
		ballControl.m_ballInstantChargeFX = Fx("BallInstantChargeFX", ball, typeof(ParticleSystem));
		ballControl.m_sealGapDisableFX = Fx("SealGapDisableFX", ball, typeof(ParticleSystem));
		ballControl.m_lineRenderer = Fx("ElectricBallLine", ball, typeof(LineRenderer));
		GameObject ballFx = O("BallFX");
		ballControl.m_speedDisplayObject = Fx("BallSpeedDisplay", ballFx, typeof(GUIText));
		// The three wall bounce effects have no component, just hidden placeholder objects.
		ballControl.m_wallBounceFxsArray = new[] { Fx("WallBounceFX1", ballFx, null), Fx("WallBounceFX2", ballFx, null), Fx("WallBounceFX3", ballFx, null) };
		// The light running along the top of the walls, which the levels' top flashes react to.
		GameObject wallManager = O("WallManager", null, 0, 2, 18.5f);
		wallManager.AddComponent<WallManagerScript>();
		ballControl.m_wallsFlashIgniter = O("wallsTopFlashIgniter", wallManager, 0, 0, 0, "wallsTopFlashIgniter");
		ballControl.m_wallsFlashIgniter.AddComponent<BoxCollider>();
		ballControl.m_wallsFlashIgniter.AddComponent<WallsTopFlashIgniterControlScript>();

		// The 2D UI lies far from the playfield so that its colliders never meet the level's physics queries.
		GameObject ui = O("UICamera", null, 0, 0, -1000);
		ui.AddComponent<Camera>();
		ui.AddComponent<tk2dCamera>();
		GameObject hud = O("HUD", ui);
		hud.SetActive(false);
		HUDConrolScript hudControl = hud.AddComponent<HUDConrolScript>();
		// Labels built with localize set to false get no LocalizeLabel, so their text stays as
		// written here.
		hudControl.m_scoresLabel = Label("ScoreLabel", hud, "00000000", -500, 320, false);
		hudControl.m_multiplerLabel = Label("MultiplierLabel", hud, "x1", -300, 320, false);
		hudControl.m_multiplerProgressBar = O("MultiplierBar", hud, -300, 290).AddComponent<tk2dUIProgressBar>();
		// A single life dot is built, inside the Lives group at (560, 320).
		hudControl.m_liveDot1 = Label("LifeDot", O("Lives", hud, 560, 320), "(o)", 0, 0, false);
		hudControl.m_magneticButtonDisabled = Art("MagnetButtonDisabled", hud, 560, -300);
		// The magnet button, its disabled art and its charge clip all sit at (560, -300), one on
		// top of the other.
		hudControl.m_magneticButton = Button("MagnetButton", hud, hud, "MagnetButtonPressed", null, 560, -300);
		hudControl.m_magneticButtonProgressingClip = Art("MagnetCharge", hud, 560, -300);
		hudControl.m_magneticButtonProgressingClip.AddComponent<tk2dClippedSprite>();
		Button("PauseButton", hud, hud, "PauseButtonPressed", null, 580, 320);
		Button("FinishLevelDebugButton", hud, hud, "OnFinishLevelDebugButtonPressed", null, 0, 320);
		GameObject icons = O("BonusIcons", hud, -580, 200);
		// A field hudBonusItem_X gets a hidden, clipped icon named BonusIcon_X inside the
		// BonusIcons group.
		Fill(hudControl, typeof(GameObject), "hudBonusItem_", n => { GameObject icon = Fx(n.Replace("hudBonusItem_", "BonusIcon_"), icons, typeof(tk2dClippedSprite)); B.Art(icon); return icon; });

		GameObject settingsObject = O("GameSettings");
		ApplicationInitialSetup settings = settingsObject.AddComponent<ApplicationInitialSetup>();
		settings.m_cameraUIIngame = ui;
		GameObject pause = O("PauseHUD", ui);
		pause.SetActive(false);
		Label("PausedLabel", pause, "PAUSED", 0, 250);
		Button("PauseResumeButton", pause, hud, "PauseButtonPressed", "RESUME", 0, 150);
		Button("PauseRestartButton", pause, hud, "RestartButtonPressed", "RESTART", 0, 75);
		Button("PauseExitButton", pause, hud, "ExitToMenuButtonPressed", "MENU", 0, 0);
		Label("QualityLabel", pause, "QUALITY", -300, -100);
		Label("SensitivityLabel", pause, "SENSITIVITY", -300, -200);
		for (int i = 1; i <= 4; i++)
		{
			// x = i × 80 − 100 puts the four buttons at -20, 60, 140 and 220. They send their
			// messages to the settings object, not to the HUD.
			Button("QualityButton" + i, pause, settingsObject, "QualityLevel" + i + "Selected", null, i * 80 - 100, -100);
			Button("SensitivityButton" + i, pause, settingsObject, "MouseSensitivity" + i + "Selected", null, i * 80 - 100, -200);
		}
		// The field name's last character, as a digit, picks the column. A name ending in 3 gives
		// x = 3 × 80 − 100 = 140. Quality dots go 30 units below their buttons at -130, and the
		// others at -230.
		Fill(settings, typeof(GameObject), "SliderDot", n => { GameObject dot = Art(n, pause, (n[n.Length - 1] - '0') * 80 - 100, n.Contains("Quality") ? -130 : -230); dot.AddComponent<tk2dSprite>(); return dot; });

		GameObject tutorialHud = O("TutorialHUD", ui);
		string[] touchTexts = { "SLIDE YOUR FINGER TO MOVE THE PAD", "DOUBLE TAP OR SWIPE UP TO RELEASE THE BALL", "TAP THE MAGNET TO PULL THE BALL TO THE BLOCKS" };
		string[] mouseTexts = { "MOVE THE MOUSE TO MOVE THE PAD", "CLICK TO RELEASE THE BALL", "CLICK THE MAGNET TO PULL THE BALL TO THE BLOCKS" };
		// Each tutorial field with "_bg" in its name gets hidden placeholder art at (0, 100).
		Fill(tutorial, typeof(GameObject), "_bg", n => Hide(Art(n, tutorialHud, 0, 100)));
		// The character at index 12 of the stripped field name must be a digit from 1 to 3. It
		// picks the text, so '2' picks the second entry. Names containing "standalone" take the
		// mouse texts, and all others take the touch texts.
		Fill(tutorial, typeof(GameObject), "_text", n => Hide(Label(n, tutorialHud, (n.Contains("standalone") ? mouseTexts : touchTexts)[n[12] - '1'], 0, 100)));

		GameObject popup = Popup("GameOverPopup", ui, "GAME OVER");
		// Popup makes the background as the container's first child, so GetChild(0) is that
		// background.
		gameOver.m_infoPopup_bg = popup.transform.GetChild(0).gameObject;
		gameOver.m_infoPopup_text = Label("GameOverText", popup, "CONTINUE THE CAMPAIGN FOR 20000 POINTS?", 0, 0);
		gameOver.m_infoPopup_text_singleGame = Label("GameOverTextSingle", popup, "NO LIVES LEFT", 0, 0);
		gameOver.m_continueButton = Button("GameOverContinueButton", popup, manager, "ContinueButtonAfterGameOverPressed", "CONTINUE", -150, -100);
		gameOver.m_menuButton = Button("GameOverMenuButton", popup, manager, "MenuButtonAfterGameOverPressed", "MENU", 150, -100);
		popup = Popup("GameFinishedPopup", ui, "CONGRATULATIONS!");
		gameFinished.m_infoPopup_bg = popup.transform.GetChild(0).gameObject;
		gameFinished.m_infoPopup_text = Label("GameFinishedText", popup, "YOU HAVE FINISHED THE CAMPAIGN", 0, 0);
		// The restart button is a child of the popup's background, not of the popup itself.
		gameFinished.m_restartButton = Button("GameFinishedRestartButton", gameFinished.m_infoPopup_bg, manager, "RestartButtonAfterGameFinishedPressed", "PLAY AGAIN", -150, -100);
		gameFinished.m_menuButton = Button("GameFinishedMenuButton", popup, manager, "MenuButtonAfterGameFinishedPressed", "MENU", 150, -100);
		popup = Popup("NextLevelNotAvailablePopup", ui, "LEVEL LOCKED");
		nextLevel.m_infoPopup_bg = popup.transform.GetChild(0).gameObject;
		nextLevel.m_infoPopup_text = Label("NextLevelNotAvailableText", popup, "THE NEXT LEVEL IS NOT UNLOCKED YET. CONTINUE THE CAMPAIGN FROM HERE?", 0, 0);
		nextLevel.m_continueButton = Button("NextLevelContinueButton", popup, manager, "ContinueButtonAfterGameFinishedSingleLevelPressed", "CONTINUE", -150, -100);
		nextLevel.m_menuButton = Button("NextLevelMenuButton", popup, manager, "MenuButtonAfterGameFinishedSingleLevelPressed", "MENU", 150, -100);

		GameObject after = O("AfterLevel", ui);
		after.SetActive(false);
		AfterLevelItemsAnims anims = after.AddComponent<AfterLevelItemsAnims>();
		after.AddComponent<AfterLevelStateControlScript>();
		anims.m_UICamera = ui;
		anims.m_background = Art("AfterLevelBackground", after, 0, 0);
		anims.m_levelNumberLabel = Label("AfterLevelNumber", after, "LEVEL xxx", 0, 250, false);
		anims.m_levelFinishedLabel = Label("LevelFinishedLabel", after, "LEVEL FINISHED", 0, 200);
		anims.m_levelScoreLabel = Label("LevelScoreLabel", after, "LEVEL SCORE", -150, 120);
		anims.m_levelScoreValueLabel = Label("LevelScoreValue", after, "xxx", 150, 120, false);
		anims.m_levelScoreLabel_singlePlay = Label("SingleLevelScoreLabel", after, "SCORE", -150, 120);
		anims.m_levelScoreValueLabel_singlePlay = Label("SingleLevelScoreValue", after, "xxx", 150, 120, false);
		anims.m_levelRecordLabel = Label("LevelRecord", after, "RECORD: xxx", 0, 70, false);
		anims.m_levelRecordLabel_singlePlay = Label("SingleLevelRecord", after, "RECORD: xxx", 0, 70, false);
		anims.m_totalScoreLabel = Label("TotalScoreLabel", after, "TOTAL SCORE", -150, 20);
		anims.m_totalScoreValueLabel = Label("TotalScoreValue", after, "xxx", 150, 20, false);
		anims.m_newRecordLabel = Label("NewRecordLabel", after, "NEW RECORD!", 1280, 160);
		anims.m_buttonContinue = Button("LevelContinueButton", after, after, "OnContinueButtonRelease", "CONTINUE", 200, -150);
		anims.m_buttonRestart = Button("LevelRestartButton", after, after, "OnRestartButtonRelease", "RESTART", 0, -150);
		anims.m_buttonMenu = Button("LevelMenuButton", after, after, "OnMainMenuButtonRelease", "MENU", -200, -150);

		GameObject appObject = O("ApplicationControl");
		ApplicationControlScript app = appObject.AddComponent<ApplicationControlScript>();
		app.m_camerasIngameGroup = group;
		// The release label, screen fade and level number label start hidden.
		app.m_releaseBallLabel = Hide(Label("ReleaseBallLabel", ui, "DOUBLE TAP TO RELEASE THE BALL", 0, -200));
		app.m_screenFade = Hide(Art("ScreenFade", ui, 0, 0));
		app.m_ingameHUD = hud;
		app.m_outgameHUD = after;
		app.m_pauseHUD = pause;
		app.m_levelNumberLabel = Hide(Label("LevelNumberLabel", ui, "LEVEL xxx", 0, 0, false));

		// The gameplay scene starts with an empty list of active UI buttons.
		O("PadUIControl").AddComponent<PadUIControl>().m_activeUIButtons = new List<GameObject>();
		GameObject keptSounds = O("SFX not destroyable");
		keptSounds.AddComponent<DontDestroyMe>().m_loadGameSound = B.Sound(keptSounds, "loadGame");

		// The cross-references are set only now, after every object they point to exists.
		groupMove.m_gameplayManager = manager;
		targetControl.m_objectToFollow = pad;
		gameplay.m_padObject = pad;
		gameplay.m_initialBallObject = ball;
		gameplay.m_cameraTrgetToFollow = target;
		gameplay.m_currentLevelLayout = layout;
		gameplay.mHUDControl = hud;
		gameplay.m_mainLight = light;
		gameplay.m_mainLightInitialIntensity = lightAdjust.m_intensityAndroid;
		gameplay.m_floorObject = setup.m_globalFloor;
		gameplay.m_mainCamera = mainCamera;
		gameplay.m_hudCamera = ui;
		substates.ApplicationControl = appObject;
		substates.AfterLevelControlControl = after;
		substates.m_HUD = hud;
		substates.m_UICamera = ui;
		level.m_currentLevelParent = layout;
		level.m_HUD = hud;
		// Reads Levels/LevelConfiguration.xml from the program's base directory each time Build
		// runs.
		level.m_levelConfigurationXMLFile = B.Text("LevelConfiguration.xml");
		level.m_levelOrderXMLFile = B.Text("LevelOrder.xml");
		level.m_icyFloorMaterial = new Material { name = "icyFloor" };
		level.m_icyWallsMaterial = new Material { name = "icyWalls" };
		bonus.m_padObject = pad;
		bonus.m_HUD = hud;
		bonus.m_mainCamera = mainCamera;
		bonus.m_frogCamera = frogCamera;
		bonus.m_currentLevelLayout = layout;
		// Prefab returns the thunder strike that is already registered, or builds and registers
		// one.
		bonus.m_thunderStrike = Prefab("Bonuses/ThunderStrike", () => { GameObject go = O("ThunderStrike"); B.Art(go); go.AddComponent<ThunderStrikeScript>(); return go; });
		// A field pickableBonusItem_X becomes the resource Bonuses/X. The first time, it is built
		// as a pickup named Bonus_X.
		Fill(bonus, typeof(GameObject), "pickableBonusItem_", n => Prefab("Bonuses/" + n.Replace("pickableBonusItem_", ""), () => Pickup(n.Replace("pickableBonusItem_", "Bonus_"))));
		hudControl.m_pauseHUD = pause;
		hudControl.m_tutorialHUD = tutorialHud;
		hudControl.m_cameraOutgame = ui;
	}

	// Each level of the level order becomes the resource Levels/Full/<levelNameInSceneView> once per Host.Reset.
	public static void RegisterLevelPrefabs()
	{
		XMLNode order = new XMLParser().Parse(B.Text("LevelOrder.xml").text);
		// The level count comes from numberOfLevels, and the loop reads exactly that many level
		// entries.
		int count = int.Parse(order.GetValue("levels>0>numberOfLevels>0>_text"));
		for (int i = 0; i < count; i++)
		{
			string name = order.GetValue("levels>0>level>" + i + ">levelNameInSceneView>0>_text");
			// name and nr are declared inside the loop, so each closure keeps its own level's
			// values. nr counts from 1.
			int nr = i + 1;
			Prefab("Levels/Full/" + name, () => LevelPrefab(name, nr));
		}
	}

	// Floor with its bottom line, walls with their squares and top line (icy on IcyLevel), seal gap, the out-of-area box behind the pad, and rows of blocks (ids 1..n; from level 3 a concrete obstacle, from level 4 an exploding block).
	static GameObject LevelPrefab(string name, int nr)
	{
		if (s_blockMaterials == null)
			s_blockMaterials = new[] { new Material { name = "destroyableBlock" }, new Material { name = "destroyableHittedBlock" }, new Material { name = "explodingBlock" }, new Material { name = "frozenBlock" }, new Material { name = "hitBlock" } };
		GameObject root = O(name);
		// These tags mark the block layout, environment and scripted actions children of each
		// level root.
		GameObject blocks = O("BlockLayout", root, 0, 0, 0, "_LevelBlockLayouts");
		GameObject env = O("Environment", root, 0, 0, 0, "_LevelEnvironment");
		O("ScriptedActions", root, 0, 0, 0, "_LevelScriptedActions");
		// The 24×30 floor centred at z 3 covers x -12 to 12 and z -12 to 18.
		GameObject floor = Box("Floor", env, new Vector3(0, -0.5f, 3), new Vector3(24, 1, 30), "floor");
		// Local z -15 from the floor's centre is the floor's near edge, at world z -12.
		O("floorBottomLine", floor, 0, 0.5f, -15, "floorBottomLine");
		Flash<FloorFlashScript>("floorFlash", floor, Vector3.up, new Vector3(24, 1, 30));
		string wall = nr == IcyLevel ? "wallIcy" : "wall";
		// The walls are 1 thick and centred at x ±12.5, so their inner faces are at ±12, the
		// floor's side edges. The top wall at z 18.5 meets the floor's far edge at 18.
		Wall(wall + "Left", env, new Vector3(-12.5f, 1, 3), new Vector3(1, 2, 30));
		Wall(wall + "Right", env, new Vector3(12.5f, 1, 3), new Vector3(1, 2, 30));
		Wall(wall + "Top", env, new Vector3(0, 1, 18.5f), new Vector3(26, 2, 1));
		// Covers z -20 to -12, behind the pad at z -8 and outside the floor.
		Box("outsideOfGameplayAreaBoundingBox", env, new Vector3(0, 0, -16), new Vector3(60, 10, 8), "outsideOfGameplayAreaBoundingBox");
		// The seal gap lies at z -10, between the pad and the out-of-area box.
		Box("SealGap", env, new Vector3(0, 0.5f, -10), new Vector3(24, 1, 0.5f), "SealGapObject");
		// From level 3 on, a concrete block with id 100 sits at (0, 2), clear of the ids 1 to 15
		// used by the rows.
		if (nr >= 3)
			Block(env, "ConcreteBlock", "concreteBlock", 0, 2, BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE, 1, 100);
		int id = 0;
		// Levels 1 and 2 have two rows and later levels three. Each row has five blocks at x -8,
		// -4, 0, 4 and 8, and the rows sit at z 6, 9 and 12. Blocks are 3 wide on a spacing of 4,
		// which leaves gaps of 1. Rows 1 and 3 have energy 1 and row 2 has energy 2. From level 4,
		// the middle block of row 3 (id 13) is an exploding block.
		for (int r = 0; r < (nr <= 2 ? 2 : 3); r++)
		{
			GameObject row = O("Row" + (r + 1), blocks);
			for (int c = 0; c < 5; c++)
				Block(row, "Block" + ++id, "destroyableBlock", (c - 2) * 4, 6 + r * 3, nr >= 4 && r == 2 && c == 2 ? BlockControl.blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING : BlockControl.blockTypesEnum.BLOCK_TYPE_DESTROYABLE, 1 + r % 2, id);
		}
		LevelMechanisms.Add(root, nr);
		return root;
	}

	// A border with its glowing squares (LevelControl raises them per level) and their top line.
	static void Wall(string name, GameObject env, Vector3 position, Vector3 size)
	{
		GameObject go = Box(name, env, position, size, "border");
		// The squares are flattened to a tenth of the wall's height.
		Art("wallSqueares", go).transform.localScale = new Vector3(1, 0.1f, 1);
		Art("wallSquearesTopLine", go, 0, 1);
		Flash<WallsFlashScript>("wallFlash", go, Vector3.zero, size);
		Flash<WallsTopFlashScript>("wallTopFlash", go, Vector3.up, new Vector3(size.x, 0.2f, size.z));
	}

	// A see-through overlay with its own trigger that lights up when something passes.
	static void Flash<T>(string name, GameObject parent, Vector3 position, Vector3 size) where T : Component
	{
		GameObject go = Box(name, parent, position, size, "Untagged");
		// A white colour with alpha 0 makes the overlay invisible until its flash script changes
		// it.
		go.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
		go.AddComponent<T>();
	}

	static void Block(GameObject parent, string name, string tag, float x, float z, BlockControl.blockTypesEnum type, float energy, int id)
	{
		GameObject go = Box(name, parent, new Vector3(x, 0.5f, z), new Vector3(3, 1, 1.5f), tag);
		go.AddComponent<Rigidbody>().mass = 5;
		BlockControl block = go.AddComponent<BlockControl>();
		block.m_blockType = type;
		block.m_blockEnergy = energy;
		// The normal and optimized material fields get the same shared material.
		block.m_destroyableBlockMaterial = block.m_destroyableBlockMaterial_optimized = s_blockMaterials[0];
		block.m_destroyableHittedBlockMaterial = block.m_destroyableHittedBlockMaterial_optimized = s_blockMaterials[1];
		block.m_destroyableExplodingBlockMaterial = s_blockMaterials[2];
		block.m_frozenBlockMaterial = s_blockMaterials[3];
		block.m_hitBlockMaterial = s_blockMaterials[4];
		go.AddComponent<ID>().m_ID = id;
		block.m_hitSfx = B.Sound(go, "blockHitSfx");
	}

	static GameObject Pickup(string name)
	{
		GameObject go = O(name, null, 0, 0, 0, "bonusPickable");
		B.Art(go);
		// A 1.5×1×1.5 collider, with gravity off so the pickup does not fall.
		go.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1, 1.5f);
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<BonusPickableControl>();
		return go;
	}

	static GameObject Prefab(string path, System.Func<GameObject> build)
	{
		// Once a path is registered, later calls and later Resources.Load calls find the prefab
		// there, so build runs only for a path that is not yet known.
		GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
		if (prefab == null)
			Host.RegisterResource(path, prefab = Host.MakePrefab(build));
		return prefab;
	}

	static GameObject Camera3D(string name, GameObject parent, GameObject target, float y, float height, float z, float pitch)
	{
		// Both 3D cameras are tagged MainCamera.
		GameObject go = O(name, parent, 0, y + height, z, "MainCamera");
		go.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
		go.AddComponent<Camera>();
		go.AddComponent<ObjectShake>();
		go.AddComponent<SmoothFollow>().target = target.transform;
		go.AddComponent<ScreenOverlay>();
		go.AddComponent<SmoothRorationChange>();
		return go;
	}

	// A popup container, hidden until its script shows it; its first child is the background holding the title.
	static GameObject Popup(string name, GameObject parent, string title)
	{
		GameObject go = O(name, parent);
		// For "GameOverPopup", the background is GameOverBg and the title GameOverTitle, placed at
		// y 80 on the background. The popup is deactivated only after its children exist.
		Label(name.Replace("Popup", "Title"), Art(name.Replace("Popup", "Bg"), go, 0, 0), title, 0, 80);
		go.SetActive(false);
		return go;
	}

	// Sets every public field of the type whose name contains part to make(field name without "m_").
	static void Fill(object script, System.Type type, string part, System.Func<string, object> make)
	{
		// Only public fields are read, and the field's type must match type exactly. Substring(2)
		// drops the first two characters, so a field named m_abc gives "abc".
		foreach (FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == type && f.Name.Contains(part))
				f.SetValue(script, make(f.Name.Substring(2)));
	}

	static GameObject O(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		GameObject go = B.Obj(name, parent, tag);
		// Sets the local position even when there is no parent, in which case it is the world
		// position.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Hide(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static GameObject Fx(string name, GameObject parent, System.Type component)
	{
		GameObject go = O(name, parent);
		if (component != null)
			go.AddComponent(component);
		// Effects start inactive. Their owners switch them on when needed.
		return Hide(go);
	}

	static GameObject Art(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = O(name, parent, x, y, z);
		// The material is named after the object, so LookAt can show which art a renderer carries.
		B.Art(go).material.name = name;
		return go;
	}

	static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size, string tag, bool trigger = false)
	{
		GameObject go = trigger ? O(name, parent) : Art(name, parent);
		go.transform.localPosition = position;
		// The tag is always set. Flash overlays pass "Untagged".
		go.tag = tag;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	static GameObject Label(string name, GameObject parent, string text, float x, float y, bool localize = true)
	{
		// Labels and buttons come from MenuScene, so both scenes build their UI the same way.
		return MenuScene.Label(name, parent, text, x, y, localize);
	}

	static GameObject Button(string name, GameObject parent, GameObject target, string method, string text, float x, float y)
	{
		return MenuScene.Button(name, parent, target, method, text, x, y);
	}
}
