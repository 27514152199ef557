using System.Linq;
using UnityEngine;
using Xunit;

// The menu and loading scenes, each run from the start.
public class MenuTests
{
	/// <summary>
	/// Options is reached through the More submenu, and each tap gets a second before the next.
	/// </summary>
	static Play Options(Play play)
	{
		return play.Do("tap MoreButton", "wait 1", "tap OptionsButton", "wait 1");
	}

	static Play LevelSelect(Play play)
	{
		return play.Do("tap LevelSelectButton", "wait 1");
	}

	// Steps one frame at a time until the scene is the given one (at most 2 s).
	static void FramesUntil(Play play, string scene)
	{
		// 60 steps of 0.03 s give at most 1.8 s. The assert after the loop fails if the scene
		// never came.
		for (int i = 0; i < 60 && Host.CurrentScene != scene; i++)
			play.Do("wait 0.03");
		Assert.Equal(scene, Host.CurrentScene);
	}

	/// <summary>
	/// Trimmed lines starting with the prefix, joined by spaces: "  levelNr: 01" and "levelNr: 02"
	/// give "levelNr: 01 levelNr: 02".
	/// </summary>
	static string Lines(string look, string prefix)
	{
		return string.Join(" ", look.Split('\n').Where(l => l.Trim().StartsWith(prefix)).Select(l => l.Trim()));
	}

	// The intro substate on the first entry, then the main menu, and each submenu with its back button.
	[Fact]
	public void FirstEntryShowsTheIntroThenMainMenuAndEachSubmenuGoesBack()
	{
		// At 5 s the intro still holds the camera at y 540; the main menu puts it at 100.
		Play play = new Play().Do("wait 5");
		Assert.Contains("IntroMenu active position (0.0, 540.0", play.Look("IntroMenu"));
		Assert.Contains("MainMenu inactive", play.Look("MainMenu"));
		Assert.Contains("position (0.0, 540.0, -10.0)", play.Look("MainCamera"));
		// 5 s plus 6.2 s is the same 11.2 s that ToMenu waits.
		play.Do("wait 6.2");
		string main = play.Look();
		Assert.Contains("PlayLabel: PLAY", main);
		Assert.Contains("LevelSelectLabel: LEVEL SELECT", main);
		Assert.Contains("MoreLabel: MORE", main);
		Assert.Contains("IntroMenu inactive", play.Look("IntroMenu"));
		Assert.Contains("position (0.0, 100.0, -10.0)", play.Look("MainCamera"));

		Assert.Contains("AboutLabel: ABOUT", play.Do("tap MoreButton", "wait 1").Look());
		string options = play.Do("tap OptionsButton", "wait 1").Look();
		Assert.Contains("MusicLabel: MUSIC", options);
		Assert.DoesNotContain("AboutLabel", options);
		Assert.Contains("AboutLabel: ABOUT", play.Do("tap OptionsBackButton", "wait 1").Look());
		string credits = play.Do("tap AboutButton", "wait 1").Look();
		Assert.Contains("CreditsTitle: CREDITS", credits);
		Assert.DoesNotContain("AboutLabel", credits);
		Assert.Contains("AboutLabel: ABOUT", play.Do("tap CreditsBackButton", "wait 1").Look());
		Assert.Contains("PlayLabel: PLAY", play.Do("tap MoreBackButton", "wait 1").Look());
		string levels = LevelSelect(play).Look();
		Assert.Contains("LevelSelectTitle: SELECT LEVEL", levels);
		Assert.DoesNotContain("PlayLabel", levels);
		string back = play.Do("tap LevelSelectBackButton", "wait 1").Look();
		Assert.Contains("PlayLabel: PLAY", back);
		Assert.DoesNotContain("SELECT LEVEL", back);
	}

	// Escape goes back from each submenu (and from the reset confirmation to the options).
	[Theory]
	[InlineData("tap MoreButton", "PlayLabel: PLAY", "AboutLabel")]
	[InlineData("tap LevelSelectButton", "PlayLabel: PLAY", "SELECT LEVEL")]
	[InlineData("tap MoreButton|wait 1|tap OptionsButton", "AboutLabel: ABOUT", "MusicLabel")]
	[InlineData("tap MoreButton|wait 1|tap AboutButton", "AboutLabel: ABOUT", "CREDITS")]
	[InlineData("tap MoreButton|wait 1|tap OptionsButton|wait 1|tap ResetButton", "MusicLabel: MUSIC", "ResetYesLabel")]
	public void EscapeGoesBackOneLevel(string path, string shown, string gone)
	{
		// Steps are separated by '|' because each step holds spaces. The closing 1 s wait lets the
		// last submenu come in before it is checked present.
		Play play = new Play().ToMenu().Do(path.Split('|')).Do("wait 1");
		Assert.Contains(gone, play.Look());
		string look = play.Do("key Escape", "wait 1").Look();
		Assert.Contains(shown, look);
		Assert.DoesNotContain(gone, look);
		// Escape inside a submenu must go back, never open the quit alert.
		Assert.DoesNotContain("alert", look);
	}

	// Play starts the campaign (not the single level), with the load sound when sounds are on.
	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void PlayStartsTheCampaignThroughTheLoadingScreen(int sounds)
	{
		// Both level keys are set so PLAY is seen to clear the single level and load campaign
		// level 3.
		Play play = new Play("m_levelToLoad=3", "singlePlayLevelToLoad=5", "s_soundsEnabled=" + sounds).ToMenu();
		AudioSource load = play.Get<AudioSource>("PersistSounds");
		Assert.False(load.isPlaying);
		play.Do("tap PlayButton");
		Assert.Equal("1", play.Pref("loadingGameplayScene"));
		Assert.Equal("(none)", play.Pref("singlePlayLevelToLoad"));
		// Checked right after the tap, before any wait: the load sound starts in that same step.
		Assert.Equal(sounds == 1, load.isPlaying);
		FramesUntil(play, "LoadingScene");
		FramesUntil(play, "GameplayScene_v2");
		Assert.Contains("LevelNumberLabel: LEVEL 3", play.Do("wait 0.5").Look());
	}

	// Numbers, locks above the progress, high scores; an unlocked level starts alone, a locked one does nothing.
	[Fact]
	public void LevelSelectShowsLocksAndHighScoresAndStartsAnUnlockedLevel()
	{
		// With m_levelToLoad 3, levels 1 to 3 are open and 4 on are covered.
		Play play = LevelSelect(new Play("m_levelToLoad=3", "LevelHighScore2=1234").ToMenu());
		string look = play.Look();
		Assert.Equal("levelNr: 01 levelNr: 02 levelNr: 03 levelNr: 04 levelNr: 05 levelNr: 06 levelNr: 07 levelNr: 08 levelNr: 09 levelNr: 10", Lines(look, "levelNr"));
		// Splitting on spaces gives two words per entry, "highScore:" and the score, so six words
		// cover the first three levels. 1234 shows zero-padded to six digits as HS:001234.
		Assert.Equal("highScore: HS:000000 highScore: HS:001234 highScore: HS:000000", string.Join(" ", Lines(look, "highScore").Split(' ').Take(6)));
		Assert.Contains("inactive", play.Look("LevelButtonA3/lockedCover"));
		Assert.Contains("lockedCover active", play.Look("LevelButtonA4/lockedCover"));
		Assert.Contains("lockedCover active", play.Look("LevelButtonB5/lockedCover"));

		// A locked level writes no pref and leaves the scene unchanged.
		play.Do("tap LevelButtonA4", "wait 1");
		Assert.Equal("(none)", play.Pref("singlePlayLevelToLoad"));
		Assert.Equal("MenuSceneNew_v2", Host.CurrentScene);

		play.Do("tap LevelButtonA3");
		Assert.Equal("3", play.Pref("singlePlayLevelToLoad"));
		Assert.Equal("1", play.Pref("loadingGameplayScene"));
		Assert.True(play.Get<AudioSource>("PersistSounds").isPlaying);
		FramesUntil(play, "GameplayScene_v2");
		Assert.Contains("LevelNumberLabel: LEVEL 3", play.Do("wait 0.5").Look());
	}

	// The dots turn the page: the next ten levels, their scores and locks, the current dot white.
	[Fact]
	public void PageDotTurnsToTheSecondPage()
	{
		// m_levelToLoad 11 opens the first level of page two and leaves the second locked. The
		// score 77 shows as HS:000077.
		Play play = LevelSelect(new Play("m_levelToLoad=11", "LevelHighScore12=77").ToMenu());
		Assert.Equal(Color.white, play.Get<tk2dSprite>("PageDot1").color);
		string look = play.Do("tap PageDot2", "wait 1.5").Look();
		Assert.Equal("levelNr: 11 levelNr: 12 levelNr: 13 levelNr: 14 levelNr: 15 levelNr: 16 levelNr: 17 levelNr: 18 levelNr: 19 levelNr: 20", Lines(look, "levelNr"));
		Assert.StartsWith("highScore: HS:000000 highScore: HS:000077 highScore: HS:000000", Lines(look, "highScore"));
		Assert.Contains("inactive", play.Look("LevelButtonA1/lockedCover"));
		Assert.Contains("lockedCover active", play.Look("LevelButtonA2/lockedCover"));
		Assert.Equal(Color.gray, play.Get<tk2dSprite>("PageDot1").color);
		Assert.Equal(Color.white, play.Get<tk2dSprite>("PageDot2").color);

		play.Do("tap LevelButtonA2", "wait 1");
		Assert.Equal("(none)", play.Pref("singlePlayLevelToLoad"));
		play.Do("tap LevelButtonA1");
		Assert.Equal("11", play.Pref("singlePlayLevelToLoad"));
	}

	// Swipes turn the page: left to the next, right to the previous, not before page 1, not when vertical.
	[Theory]
	[InlineData("", 900, 300, 300, 300, "11")]
	[InlineData("", 300, 300, 900, 300, "01")]
	[InlineData("tap PageDot2", 300, 300, 900, 300, "01")]
	[InlineData("tap PageDot2", 300, 100, 380, 600, "11")]
	public void SwipeTurnsThePage(string start, int x0, int y0, int x1, int y1, string first)
	{
		Play play = LevelSelect(new Play().ToMenu());
		if (start != "")
			play.Do(start, "wait 1.5");
		// The first row swipes 600 px left to the next page, and right swipes go back, never
		// before page one. The last row moves 80 px sideways and 500 vertically, so it counts as
		// vertical and the page stays.
		play.Do("touch Began " + x0 + " " + y0, "touch Ended " + x1 + " " + y1, "wait 1.5");
		Assert.StartsWith("levelNr: " + first, Lines(play.Look(), "levelNr"));
	}

	// Once the campaign is finished nothing is locked, on any page.
	[Fact]
	public void FinishedCampaignUnlocksEveryLevel()
	{
		// campaingFinished alone, with no m_levelToLoad, opens level 12 on page two.
		Play play = LevelSelect(new Play("campaingFinished=1").ToMenu()).Do("tap PageDot2", "wait 1.5");
		Assert.Contains("inactive", play.Look("LevelButtonA2/lockedCover"));
		play.Do("tap LevelButtonA2");
		Assert.Equal("12", play.Pref("singlePlayLevelToLoad"));
	}

	// Music and sounds on/off: statics, prefs, music paused or playing, button grey or white.
	[Fact]
	public void MusicAndSoundsButtonsSwitchOffAndOn()
	{
		Play play = Options(new Play().ToMenu());
		AudioSource music = play.Get<AudioSource>("MenuMusic");
		Assert.True(music.isPlaying);
		play.Do("tap MusicButton", "tap SoundsButton", "wait 0.5");
		Assert.False(ApplicationInitialSetup.s_musicEnabled);
		Assert.False(ApplicationInitialSetup.s_soundsEnabled);
		Assert.Equal("0", play.Pref("s_musicEnabled"));
		Assert.Equal("0", play.Pref("s_soundsEnabled"));
		Assert.False(music.isPlaying);
		Assert.Equal(Color.grey, play.Get<tk2dTextMesh>("MusicLabel").color);
		Assert.Equal(Color.grey, play.Get<tk2dTextMesh>("SoundsLabel").color);

		play.Do("tap MusicButton", "tap SoundsButton", "wait 0.5");
		Assert.True(ApplicationInitialSetup.s_musicEnabled);
		Assert.True(ApplicationInitialSetup.s_soundsEnabled);
		Assert.Equal("1", play.Pref("s_musicEnabled"));
		Assert.Equal("1", play.Pref("s_soundsEnabled"));
		Assert.True(music.isPlaying);
		Assert.Equal(Color.white, play.Get<tk2dTextMesh>("MusicLabel").color);
		Assert.Equal(Color.white, play.Get<tk2dTextMesh>("SoundsLabel").color);
	}

	// Switched off, they stay off on the next start; the first tap then switches them on.
	[Fact]
	public void MusicAndSoundsOffAreKeptOnTheNextStart()
	{
		Play first = Options(new Play().ToMenu()).Do("tap MusicButton", "tap SoundsButton");
		// Only the prefs carry over. The new Play restores the statics, so the false flags can
		// come only from what the first run saved.
		Play play = new Play("s_musicEnabled=" + first.Pref("s_musicEnabled"), "s_soundsEnabled=" + first.Pref("s_soundsEnabled")).ToMenu();
		Assert.False(ApplicationInitialSetup.s_musicEnabled);
		Assert.False(ApplicationInitialSetup.s_soundsEnabled);
		AudioSource music = play.Get<AudioSource>("MenuMusic");
		Assert.False(music.isPlaying);
		Options(play);
		Assert.Equal(Color.grey, play.Get<tk2dTextMesh>("MusicLabel").color);
		Assert.Equal(Color.grey, play.Get<tk2dTextMesh>("SoundsLabel").color);
		play.Do("tap MusicButton", "wait 0.5");
		Assert.True(music.isPlaying);
		Assert.Equal("1", play.Pref("s_musicEnabled"));
	}

	// The start keeps the prefs in the file that GAME_PREFS names, a bare file name too.
	[Fact]
	public void TheStartWritesThePrefsToTheFileThatGamePrefsNames()
	{
		// This Play resets the statics and the host before Program.Main runs on them.
		string cwd = System.IO.Directory.GetCurrentDirectory(), dir = System.IO.Directory.CreateTempSubdirectory().FullName;
		new Play();
		try
		{
			System.IO.Directory.SetCurrentDirectory(dir);
			System.Environment.SetEnvironmentVariable("GAME_PREFS", "prefs.txt");
			// Eleven seconds reach the main menu. The last tap switches music off, so the file
			// must hold it as 0.
			System.Console.SetIn(new System.IO.StringReader("wait 11\ntap MoreButton\nwait 1\ntap OptionsButton\nwait 1\ntap MusicButton"));
			Program.Main();
		}
		finally
		{
			// Undone in finally, even when Main throws, so no later test writes its prefs to the
			// temporary file.
			System.IO.Directory.SetCurrentDirectory(cwd);
			System.Environment.SetEnvironmentVariable("GAME_PREFS", null);
			Host.PrefsPath = null;
		}
		// The bare name resolves against the temporary working directory, not the test's own.
		Assert.Contains("s_musicEnabled\tint\t0", System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "prefs.txt")));
	}

	static readonly string[] s_kept = { "m_moreMultiballsFeaturePurchased", "m_moreMultiballsFeatureActive", "m_moreElectricballFeaturePurchased",
		"m_moreElectricballFeatureActive", "m_longerMagnetFeaturePurchased", "m_longerMagnetActive", "m_bigPaddlePurchased", "m_bigPaddleActive",
		"m_noSmallBallsPurchased", "m_noSmallBallsActive", "m_noGluePurchased", "m_noGlueActive", "adsDisabled" };

	static Play WithProgressAndPurchases()
	{
		// Every kept key at 1, plus progress keys the reset must delete and coins it must keep.
		return new Play(s_kept.Select(k => k + "=1").Concat(new[] { "m_currentCoins=250", "m_levelToLoad=5", "LevelHighScore1=900", "campaingFinished=1" }).ToArray());
	}

	// A 3 s hold deletes the progress, keeps coins, purchase keys and adsDisabled, and closes the confirmation.
	[Fact]
	public void ResetHoldDeletesProgressAndKeepsPurchases()
	{
		// 3.2 s is past the 3 s the question asks for; 2.8 s in the next test falls short of it.
		Play play = Options(WithProgressAndPurchases().ToMenu()).Do("tap ResetButton", "wait 1");
		Assert.Contains("ResetQuestion2Label: HOLD YES FOR 3 SECONDS", play.Look());
		play.Do("hold ResetYesButton 3.2", "wait 1");
		Assert.Equal("(none)", play.Pref("m_levelToLoad"));
		Assert.Equal("(none)", play.Pref("LevelHighScore1"));
		Assert.Equal("(none)", play.Pref("campaingFinished"));
		Assert.Equal("250", play.Pref("m_currentCoins"));
		foreach (string key in s_kept)
			Assert.Equal(key + " 1", key + " " + play.Pref(key));
		string look = play.Look();
		Assert.Contains("MusicLabel: MUSIC", look);
		Assert.DoesNotContain("ResetYesLabel", look);
	}

	// A shorter hold deletes nothing; back closes the confirmation.
	[Fact]
	public void ShorterResetHoldDeletesNothingAndBackClosesTheConfirmation()
	{
		Play play = Options(WithProgressAndPurchases().ToMenu()).Do("tap ResetButton", "wait 1", "hold ResetYesButton 2.8", "wait 1");
		Assert.Equal("5", play.Pref("m_levelToLoad"));
		Assert.Equal("900", play.Pref("LevelHighScore1"));
		Assert.Contains("ResetYesLabel: YES", play.Look());
		string look = play.Do("tap ResetBackButton", "wait 1").Look();
		Assert.Contains("MusicLabel: MUSIC", look);
		Assert.DoesNotContain("ResetYesLabel", look);
		Assert.Equal("5", play.Pref("m_levelToLoad"));
	}

	// Escape on the main menu (or during the intro) opens the quit alert; yes quits.
	[Theory]
	[InlineData("wait 5")]
	[InlineData("wait 11.2")]
	public void EscapeAsksToQuitAndYesQuits(string wait)
	{
		// 5 s is during the intro, 11.2 s is on the main menu.
		Play play = new Play().Do(wait, "key Escape");
		Assert.Contains("alert: Quit", play.Look());
		Assert.False(Host.QuitRequested);
		play.Do("alert yes");
		Assert.True(Host.QuitRequested);
	}

	// Answering no closes the alert without quitting, and a later Escape opens it again.
	[Fact]
	public void QuitAlertNoClosesItAndEscapeOpensItAgain()
	{
		Play play = new Play().ToMenu().Do("key Escape", "alert no", "wait 0.5");
		Assert.DoesNotContain("alert", play.Look());
		Assert.False(Host.QuitRequested);
		play.Do("key Escape");
		Assert.Contains("alert: Quit", play.Look());
	}

	// The credits links and the studio logo open their addresses.
	[Fact]
	public void CreditsLinksOpenTheirAddresses()
	{
		Play play = new Play().ToMenu().Do("tap MoreButton", "wait 1", "tap StudioLogoButton", "tap AboutButton", "wait 1",
			"tap StudioLinkButton", "tap PublisherLinkButton", "tap PrivacyButton", "tap TermsButton");
		// Substring(8) drops "OpenURL" and the space after it. The logo is tapped before About, so
		// its address comes first and matches the studio link's.
		string opened = string.Join(" ", play.Output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL")).Select(l => l.Trim().Substring(8)));
		Assert.Equal("http://www.studio.example http://www.studio.example http://www.publisher.example "
			+ "http://static.publisher.example/legal/Privacy_Policy.pdf http://static.publisher.example/legal/Terms_of_Use.pdf", opened);
	}

	// Labels go through the localization (English) and get maxChars twice their length, in the menu and the loading screen.
	[Fact]
	public void LabelsAreLocalizedWithMaxChars()
	{
		Play play = new Play().ToMenu();
		Assert.Equal("PLAY", play.Get<tk2dTextMesh>("PlayLabel").text);
		// Twice the text length: "PLAY" has 4 characters, so 8; "LOADING" has 7, so 14 below.
		Assert.Equal(8, play.Get<tk2dTextMesh>("PlayLabel").maxChars);
		play.Do("tap PlayButton");
		FramesUntil(play, "LoadingScene");
		Assert.Contains("LoadingLabel: LOADING", play.Look());
		Assert.Equal(14, play.Get<tk2dTextMesh>("LoadingLabel").maxChars);
	}

	// On the way to gameplay the loading screen animates its dots and asks for GameplayScene_v2.
	[Fact]
	public void LoadingScreenGoesToGameplayAnimatingItsDots()
	{
		Play play = new Play().ToMenu().Do("tap PlayButton");
		FramesUntil(play, "LoadingScene");
		GameObject dot1 = play.Get<Transform>("LoadingDot1").gameObject;
		GameObject dot3 = play.Get<Transform>("LoadingDot3").gameObject;
		// One 0.03 s frame is enough: the loading screen has already asked for gameplay and
		// deleted its pref.
		play.Do("wait 0.03");
		Assert.Equal("GameplayScene_v2", Host.CurrentScene);
		Assert.Equal("(none)", play.Pref("loadingGameplayScene"));
		// The loading screen lives one frame here: its dots were left shown and given their colour tweens.
		Assert.True(dot1.activeSelf && dot3.activeSelf);
		// Casting to object compares plain references, bypassing the overloaded == of
		// UnityEngine.Object.
		Assert.True((object)dot1.GetComponent<iTween>() != null && (object)dot3.GetComponent<iTween>() != null);
	}

	// From gameplay the loading screen hides its dots and goes to the menu, straight to the main menu.
	[Fact]
	public void LoadingScreenGoesBackToTheMenuWithoutDotsAndTheMenuSkipsTheIntro()
	{
		Play play = new Play().ToGameplay().Do("tap PauseButton", "wait 1", "tap PauseExitButton");
		FramesUntil(play, "LoadingScene");
		Assert.Equal("1", play.Pref("loadingMainMenuScene"));
		GameObject dot1 = play.Get<Transform>("LoadingDot1").gameObject;
		play.Do("wait 0.03");
		Assert.Equal("MenuSceneNew_v2", Host.CurrentScene);
		Assert.Equal("(none)", play.Pref("loadingMainMenuScene"));
		Assert.False(dot1.activeSelf);
		// On the way to the menu the dots get no colour tween, unlike on the way to gameplay.
		Assert.Null((object)dot1.GetComponent<iTween>());
		play.Do("wait 0.5");
		// Back from gameplay the menu skips the intro: after 0.5 s the camera is already at the
		// main menu position.
		Assert.Contains("IntroMenu inactive", play.Look("IntroMenu"));
		Assert.Contains("position (0.0, 100.0, -10.0)", play.Look("MainCamera"));
		Assert.Contains("PlayLabel: PLAY", play.Look());
	}

	// PadUIControl picks the nearest active button in each direction and moves the pad position there.
	[Fact]
	public void PadUIControlPicksTheNearestButtonInEachDirection()
	{
		Play play = new Play().ToMenu();
		PadUIControl pad = play.Get<PadUIControl>("PadUIControl");
		// Gives the picked button and the pad position after the move. The buttons stand 100
		// apart: PLAY at 180, LEVEL SELECT at 80, MORE at -20.
		string Step(GameObject go) { return (go == null ? "none" : go.name) + " " + pad.m_currentPadPositionX + "," + pad.m_currentPadPositionY; }
		Assert.Equal("MoreButton 0,-20", Step(pad.GetUIButtonOnTheRight()));
		Assert.Equal("LevelSelectButton 0,80", Step(pad.GetUIButtonOnTheTop()));
		Assert.Equal("PlayButton 0,180", Step(pad.GetUIButtonOnTheTop()));
		Assert.Equal("GooglePlayButton 240,-20", Step(pad.GetUIButtonOnTheRight()));
		Assert.Equal("MoreButton 0,-20", Step(pad.GetUIButtonOnTheLeft()));
		// Nothing lies below MoreButton, so null comes back and the pad position stays at 0,-20.
		Assert.Equal("none 0,-20", Step(pad.GetUIButtonOnTheBottom()));
	}
}
