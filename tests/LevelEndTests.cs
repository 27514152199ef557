/*
 * Plays levels to their end and checks the after-level panels, saved progress and records, then
 * pause, the magnet, the tutorial and the pause menu's settings. Level starts campaign play, and
 * Single goes through the level select. Finish ends a level with the debug button, so most tests
 * need no real play. Checks compare whole dump lines built by Line, saved prefs read through Pref
 * (where "(none)" is expected for a key that isn't set) and Time.timeScale. Pulled, PadX and
 * Charge probe the magnet's pull, the pad's position and the charge bar.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The end of a level, its popups, pause, the magnet, the tutorial and the settings in the pause menu.
public class LevelEndTests
{
	// Blocks of energy 1 in the placeholder layouts (rows 1 and 3).
	static readonly int[] s_weakBlocks = { 1, 2, 3, 4, 5, 11, 12, 13, 14, 15 };

	// Campaign play on level n (progress n unless the prefs say otherwise).
	static Play Level(int n, params string[] prefs)
	{
		// Both defaults use n, and the caller's prefs are appended after them.
		return new Play(new[] { "m_levelToLoad=" + n, "campaingProgress=" + n }.Concat(prefs).ToArray()).ToGameplay();
	}

	// Single play of level n picked in the level select, with campaign progress `progress`.
	static Play Single(int n, int progress, params string[] prefs)
	{
		// The level to load and the progress are both set to progress, while level n is picked
		// through button An on the first page of the select. The 2 s wait lets the select open and
		// the 4 s wait covers the level's load.
		return new Play(new[] { "m_levelToLoad=" + progress, "campaingProgress=" + progress }.Concat(prefs).ToArray())
			.ToMenu().Do("tap LevelSelectButton", "wait 2", "tap LevelButtonA" + n, "wait 4");
	}

	static Play Destroy(Play p, int count)
	{
		// Each weak block falls to one hit, so the first count entries of s_weakBlocks are
		// destroyed in order. Take cuts any count above 10 down to 10.
		foreach (int b in s_weakBlocks.Take(count))
			p.Do("hit Ball Block" + b);
		return p;
	}

	static Play Finish(Play p)
	{
		// The debug button ends the level at once; the 4 s wait covers the finish panel.
		return p.Do("tap FinishLevelDebugButton", "wait 4");
	}

	static string Line(string text)
	{
		// The two spaces before and the newline after make Contains match one whole line, so
		// "LevelScoreValue: 10" won't match "LevelScoreValue: 100".
		return "  " + text + Environment.NewLine;
	}

	static Rigidbody Ball(Play p)
	{
		return p.Get<Rigidbody>("Ball");
	}

	// The ball beside Block10 (8, 9), flying straight ahead: a magnetic ball bends towards +x.
	static bool Pulled(Play p)
	{
		p.Do("move Ball 7 0.5 8");
		// Setting the velocity after the move drops whatever the ball carried before. After 0.1 s,
		// an x speed above 0.1 shows a pull.
		Ball(p).velocity = new Vector3(0, 0, 16);
		p.Do("wait 0.1");
		return Ball(p).velocity.x > 0.1f;
	}

	static float PadX(Play p)
	{
		// A 64 px drag to the right. The pad's absolute x is returned, so repeated calls add up
		// from where the pad already is.
		p.Do("touch Began 640 300", "touch Moved 704 300", "touch Ended 704 300");
		return p.Get<Transform>("Pad").position.x;
	}

	static float Charge(Play p)
	{
		return p.Get<tk2dClippedSprite>("MagnetCharge").ClipRect.height;
	}

	static bool Paused(Play p)
	{
		// Both conditions are needed, because the tutorial's magnet step also stops time but shows
		// no PAUSED label.
		return Time.timeScale == 0 && p.Look().Contains(Line("PausedLabel: PAUSED"));
	}

	// The last block finishes the level; the panel and the saved progress.
	[Fact]
	public void DestroyingTheLastBlockFinishesTheLevel()
	{
		// Level 1's tutorial wants a pad move before the double tap launches. Each of blocks 1-10
		// is then hit twice so the energy-2 blocks also fall.
		Play p = Level(1).Do("touch Began 600 300", "touch Moved 650 300", "touch Ended 650 300", "wait 1", "touch Began 600 300 2", "wait 1");
		for (int b = 1; b <= 10; b++)
			p.Do("hit Ball Block" + b, "hit Ball Block" + b);
		p.Do("wait 4");
		string look = p.Look();
		Assert.Contains(Line("AfterLevelNumber: LEVEL 1/60"), look);
		Assert.Contains(Line("LevelScoreValue: 190"), look);
		Assert.Contains(Line("TotalScoreValue: 190"), look);
		Assert.Contains(Line("LevelRecord: RECORD: 0"), look);
		Assert.Contains(Line("NewRecordLabel: NEW RECORD!"), look);
		// The NEW RECORD label is centred at x 0, checked to one decimal place.
		Assert.Equal(0, p.Get<Transform>("NewRecordLabel").position.x, 1);
		// Finishing level 1 moves the campaign on to level 2 and restores 5 lives.
		Assert.Equal("2", p.Pref("m_levelToLoad"));
		Assert.Equal("2", p.Pref("campaingProgress"));
		Assert.Equal("5", p.Pref("m_lives"));
		Assert.Equal("0", p.Pref("PreviousLevelHighScore1"));
		// The record and the saved total count the last block's points.
		Assert.Equal("190", p.Pref("LevelHighScore1"));
		Assert.Equal("190", p.Pref("m_points"));
	}

	[Theory]
	[InlineData("LevelContinueButton", "LEVEL 2", "00000010")]
	[InlineData("LevelRestartButton", "LEVEL 1", "00000000")]
	public void AfterLevelContinueGoesOnAndRestartPlaysTheLevelAgain(string button, string level, string score)
	{
		// One hit on Block1 scores 10 before the finish. Continuing carries those 10 points into
		// level 2; restarting plays level 1 from 0.
		Play p = Finish(Level(1).Do("hit Ball Block1")).Do("tap " + button, "wait 0.5");
		Assert.Contains(Line("LevelNumberLabel: " + level), p.Look());
		p.Do("wait 3");
		// Only the restarted level 1 shows the tutorial again.
		Assert.Equal(level == "LEVEL 1", p.Look().Contains("tutorialStep1_text"));
		Assert.Equal(score, p.Get<tk2dTextMesh>("ScoreLabel").text);
		// Either way the saved next level stays 2.
		Assert.Equal("2", p.Pref("m_levelToLoad"));
	}

	[Fact]
	public void AfterLevelMenuShowsTheNextLevelUnlockedAndTheRecord()
	{
		Play p = Finish(Level(1).Do("hit Ball Block1")).Do("tap LevelMenuButton", "wait 3");
		string output = p.Output.ToString();
		// The menu button goes through the loading scene before the menu.
		Assert.True(output.LastIndexOf("scene: LoadingScene") < output.LastIndexOf("scene: MenuSceneNew_v2"));
		p.Do("wait 6", "tap LevelSelectButton", "wait 2");
		// Level 1's record of 10 shows in the select, level 2 is unlocked and level 3 is still
		// locked.
		Assert.Equal("HS:000010", p.Get<tk2dTextMesh>("LevelButtonA1/highScore").text);
		Assert.False(Host.FindAny("LevelButtonA2/lockedCover").activeSelf);
		Assert.True(Host.FindAny("LevelButtonA3/lockedCover").activeSelf);
	}

	// The game-finished reset of the progress.
	[Fact]
	public void ContinuingAfterTheLastLevelFinishesTheGameAndRestartsFromLevelOne()
	{
		// Continuing after level 60 marks the campaign finished and resets it: progress and level
		// 1, 0 points, 5 lives.
		Play p = Finish(Level(60, "m_points=5000", "m_lives=2")).Do("tap LevelContinueButton", "wait 1");
		Assert.Contains(Line("GameFinishedTitle: CONGRATULATIONS!"), p.Look());
		Assert.Equal("1", p.Pref("campaingFinished"));
		Assert.Equal("1", p.Pref("m_levelToLoad"));
		Assert.Equal("1", p.Pref("campaingProgress"));
		Assert.Equal("0", p.Pref("m_points"));
		Assert.Equal("5", p.Pref("m_lives"));
		p.Do("tap GameFinishedRestartButton", "wait 1");
		Assert.Contains(Line("LevelNumberLabel: LEVEL 1"), p.Look());
		p.Do("wait 3");
		string look = p.Look();
		Assert.DoesNotContain("GameFinishedTitle", look);
		Assert.Contains(Line("tutorialStep1_text: SLIDE YOUR FINGER TO MOVE THE PAD"), look);
		Assert.Contains(Line("ScoreLabel: 00000000"), look);
	}

	[Fact]
	public void ASingleLevelBeyondTheProgressOffersTheCampaignFromTheNextLevel()
	{
		// Single play of level 3 with progress 3 can't continue past the progress, so a LEVEL
		// LOCKED popup comes up instead of level 4.
		Play p = Finish(Single(3, 3, "m_points=5000", "m_lives=3")).Do("tap LevelContinueButton", "wait 1");
		string look = p.Look();
		Assert.Contains(Line("NextLevelNotAvailableTitle: LEVEL LOCKED"), look);
		Assert.DoesNotContain(Line("LevelNumberLabel: LEVEL 4"), look);
		// The popup's continue button starts the campaign at level 4 with the saved 5000 points
		// and clears the single-play level.
		p.Do("tap NextLevelContinueButton", "wait 1");
		Assert.Contains(Line("LevelNumberLabel: LEVEL 4"), p.Look());
		p.Do("wait 3");
		Assert.DoesNotContain("NextLevelNotAvailableTitle", p.Look());
		Assert.Equal("00005000", p.Get<tk2dTextMesh>("ScoreLabel").text);
		Assert.Equal("4", p.Pref("m_levelToLoad"));
		Assert.Equal("4", p.Pref("campaingProgress"));
		Assert.Equal("(none)", p.Pref("singlePlayLevelToLoad"));
	}

	[Theory]
	[InlineData(60, 0, "key Escape")]
	[InlineData(3, 3, "tap NextLevelMenuButton")]
	[InlineData(3, 3, "key Escape")]
	public void GameFinishedAndNextLevelPopupsGoToTheMenu(int level, int single, string command)
	{
		// A single of 0 picks campaign play of level 60, where continuing shows the game-finished
		// popup. Otherwise single play of level 3 at progress 3 shows the locked popup. Either
		// popup's button or Escape leads to the menu.
		Play p = single == 0 ? Level(level) : Single(level, single);
		p = Finish(p).Do("tap LevelContinueButton", "wait 1", command, "wait 3");
		Assert.Equal("MenuSceneNew_v2", Host.CurrentScene);
	}

	// The finished campaign opens the whole level select; a single play of the last level offers no level after it.
	[Fact]
	public void AfterTheCampaignsLastLevelTheMenuOpensEveryLevel()
	{
		// The 9 s wait covers the menu's load. Page 6 holds button B5, which is unlocked once the
		// campaign is finished.
		Play p = Finish(Level(60)).Do("tap LevelContinueButton", "wait 1", "tap GameFinishedMenuButton", "wait 9", "tap LevelSelectButton", "wait 2", "tap PageDot6", "wait 1.5");
		Assert.Contains("inactive", p.Look("LevelButtonB5/lockedCover"));
		// Finishing that single level shows the single score panel with no continue option.
		p = Finish(p.Do("tap LevelButtonB5", "wait 4")).Do("tap LevelContinueButton", "wait 1");
		string look = p.Look();
		Assert.Contains(Line("SingleLevelScoreLabel: SCORE"), look);
		Assert.DoesNotContain("CONTINUE", look);
		Assert.Contains(Line("LevelFinishedLabel: LEVEL FINISHED"), look);
	}

	[Theory]
	[InlineData(0, 5)]
	[InlineData(1, 3)]
	public void SingleLevelContinueIsRefusedOnlyBeyondAnUnfinishedCampaign(int campaignFinished, int progress)
	{
		// In case (0, 5) level 3 lies within progress 5; in case (1, 3) the campaign is finished.
		// Both continue straight to level 4.
		Play p = Finish(Single(3, progress, "campaingFinished=" + campaignFinished)).Do("tap LevelContinueButton", "wait 1");
		Assert.DoesNotContain("NextLevelNotAvailableTitle", p.Look());
		Assert.Contains(Line("LevelNumberLabel: LEVEL 4"), p.Look());
	}

	// Score 10 on level 3 against the saved record and previous record.
	[Theory]
	[InlineData(5, 0, "10", "5", true)]
	[InlineData(50, 0, "50", "50", false)]
	[InlineData(50, 50, "50", "50", false)]
	public void TheRecordAndTheNewRecordLabelFollowTheSavedHighScores(int high, int previous, string newHigh, string newPrevious, bool label)
	{
		// High 5, previous 0: the score of 10 beats 5, so the high becomes 10 and the previous 5,
		// shown as RECORD, with the NEW RECORD label. A high of 50 isn't beaten, so nothing
		// changes and the label stays hidden.
		Play p = Finish(Level(3, "LevelHighScore3=" + high, "PreviousLevelHighScore3=" + previous).Do("hit Ball Block1"));
		string look = p.Look();
		Assert.Contains(Line("LevelScoreValue: 10"), look);
		Assert.Contains(Line("LevelRecord: RECORD: " + newPrevious), look);
		Assert.Equal(label, look.Contains("NewRecordLabel"));
		Assert.Equal(newHigh, p.Pref("LevelHighScore3"));
		Assert.Equal(newPrevious, p.Pref("PreviousLevelHighScore3"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CampaignAddsToTheTotalAndSinglePlayKeepsTheProgress(bool single)
	{
		Play p = single ? Single(3, 3, "m_points=5000") : Level(3, "m_points=5000");
		string look = Finish(p.Do("hit Ball Block1")).Look();
		Assert.Contains(Line((single ? "SingleLevelScoreValue" : "LevelScoreValue") + ": 10"), look);
		// Only the campaign shows the total: 5000 + 10 = 5010.
		Assert.Equal(!single, look.Contains(Line("TotalScoreValue: 5010")));
		// Single play keeps the saved points and level and records 4 as its next single level. The
		// campaign moves to level 4 and leaves that key unset.
		Assert.Equal(single ? "5000" : "5010", p.Pref("m_points"));
		Assert.Equal(single ? "3" : "4", p.Pref("m_levelToLoad"));
		Assert.Equal(single ? "4" : "(none)", p.Pref("singlePlayLevelToLoad"));
	}

	// Pause by the HUD button, resume, restart from pause.
	[Fact]
	public void PauseResumeAndRestartFromPause()
	{
		// The hit scores 10 before the pause, so a score of 0 after the restart shows the level
		// began anew.
		Play p = Level(3).Do("touch Began 600 300 2", "hit Ball Block1", "wait 0.5", "tap PauseButton", "wait 1");
		Assert.True(Paused(p));
		// A drag while paused leaves the pad at 0. After resuming, the 64 px drag moves it 64 /
		// 1280 x 10 x 2 = 1.
		Assert.Equal(0, PadX(p));
		p.Do("tap PauseResumeButton", "wait 1");
		Assert.False(Paused(p));
		Assert.Equal(1f, PadX(p), 3);
		// The restart puts the ball at rest, the score at 0 and the pad at x 0.
		p.Do("tap PauseButton", "wait 1", "tap PauseRestartButton", "wait 1");
		Assert.Contains(Line("LevelNumberLabel: LEVEL 3"), p.Look());
		p.Do("wait 3");
		Assert.False(Paused(p));
		Assert.Equal(Vector3.zero, Ball(p).velocity);
		Assert.Equal("00000000", p.Get<tk2dTextMesh>("ScoreLabel").text);
		Assert.Equal(0, p.Get<Transform>("Pad").position.x);
	}

	[Fact]
	public void ExitToMenuFromPauseLeavesTheMenuRunning()
	{
		Play p = Level(3).Do("tap PauseButton", "wait 1", "tap PauseExitButton", "wait 3");
		Assert.Equal("MenuSceneNew_v2", Host.CurrentScene);
		// Leaving from pause brings the time scale back to 1 and leaves the loading pref unset.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("(none)", p.Pref("loadingMainMenuScene"));
	}

	[Theory]
	[InlineData("key Escape")]
	[InlineData("focus lost")]
	public void TheButtonEscapeAndFocusLossPause(string how)
	{
		Play p = Level(3);
		// Focus loss goes straight to Host.ApplicationPause rather than through a command.
		if (how == "focus lost")
			Host.ApplicationPause(true);
		else
			p.Do(how);
		p.Do("wait 1");
		Assert.True(Paused(p));
	}

	[Fact]
	public void EscapeAndFocusLossDoNotResumeAndPauseWorksOnlyInPlay()
	{
		Play p = Level(3);
		// Regaining focus doesn't pause.
		Host.ApplicationPause(false);
		p.Do("wait 1");
		Assert.False(Paused(p));
		// Escape pauses and a second Escape doesn't resume; focus loss while paused keeps the game
		// paused.
		p.Do("key Escape", "wait 1", "key Escape", "wait 1");
		Host.ApplicationPause(true);
		p.Do("wait 1");
		Assert.True(Paused(p));
		// The debug finish button does nothing while paused.
		p.Do("tap FinishLevelDebugButton", "wait 1");
		Assert.DoesNotContain("LevelFinishedLabel", p.Look());
		// Once the level is finished, neither Escape nor focus loss pauses, and the finish panel
		// stays.
		Finish(p.Do("tap PauseResumeButton", "wait 1")).Do("key Escape");
		Host.ApplicationPause(true);
		p.Do("wait 1");
		Assert.False(Paused(p));
		Assert.Contains(Line("LevelFinishedLabel: LEVEL FINISHED"), p.Look());
	}

	// On a level without the tutorial: charge, refusal before it, launch and pull.
	[Fact]
	public void TheChargedMagnetLaunchesTheBallAndPullsItToTheNearestBlock()
	{
		Play p = Destroy(Level(3), 7).Do("wait 7.5");
		// Seven destroyed blocks start the charge on level 3. After 7.5 s it stands at about 0.4,
		// too low to use, so the tap leaves the ball at rest.
		Assert.Equal(0.4f, Charge(p), 1);
		p.Do("tap MagnetButton", "wait 0.1");
		Assert.Equal(Vector3.zero, Ball(p).velocity);
		// Nine more seconds fill the charge. The tap then launches the ball, and the magnet bends
		// its path.
		p.Do("wait 9", "tap MagnetButton", "wait 0.1");
		Assert.True(Ball(p).velocity.z > 0);
		Assert.True(Pulled(p));
	}

	// Level 3 has no modificator (1: 7 of 15 blocks), level 2 has 0.5 (3 of 10).
	[Theory]
	[InlineData(3, 7)]
	[InlineData(2, 3)]
	public void TheChargeStartsAtHalfTheBlocksTimesTheModificator(int level, int blocks)
	{
		// One block short of the threshold gives no charge; the block at index blocks - 1 of
		// s_weakBlocks starts it.
		Play p = Destroy(Level(level), blocks - 1).Do("wait 1");
		Assert.Equal(0, Charge(p));
		p.Do("hit Ball Block" + s_weakBlocks[blocks - 1], "wait 1");
		Assert.True(Charge(p) > 0);
	}

	// Without a destroyed block the magnet lasts 5 s; from a block destroyed by it, 1.75 s; both x1.6 with m_longerMagnetActive.
	[Theory]
	[InlineData(0, false, 5.0f)]
	[InlineData(1, false, 8.0f)]
	[InlineData(0, true, 1.75f)]
	[InlineData(1, true, 2.8f)]
	public void TheMagnetEndsAfterItsTimeLimits(int longer, bool hit, float seconds)
	{
		// The magnet is used 16.5 s after the launch, once charged. With hit, Block13 is destroyed
		// by the magnetic ball, which selects the shorter limit.
		Play p = Destroy(Level(3, "m_longerMagnetActive=" + longer), 7).Do("touch Began 600 300 2", "wait 16.5", "tap MagnetButton");
		if (hit)
			p.Do("hit Ball Block13");
		// The ball is still pulled at seconds - 0.2 but not 0.2 s later. For example, 5 x 1.6 = 8
		// s with the longer magnet.
		Host.Run(seconds - 0.2f);
		Assert.True(Pulled(p));
		Host.Run(0.2f);
		Assert.False(Pulled(p));
	}

	// On level 1.
	[Fact]
	public void TheTutorialWalksThroughMovingLaunchingAndTheMagnet()
	{
		Play p = Level(1);
		Assert.Contains(Line("tutorialStep1_text: SLIDE YOUR FINGER TO MOVE THE PAD"), p.Look());
		// A double tap before any pad move is ignored.
		p.Do("touch Began 600 300 2", "wait 0.5");
		Assert.Equal(Vector3.zero, Ball(p).velocity);
		p.Do("touch Began 600 300", "touch Moved 650 300", "touch Ended 650 300", "wait 1.2");
		Assert.Contains(Line("tutorialStep2_text: DOUBLE TAP OR SWIPE UP TO RELEASE THE BALL"), p.Look());
		// After the move and step 2, the double tap launches the ball and the tutorial text is
		// gone.
		p.Do("touch Began 600 300 2", "wait 0.6");
		Assert.True(Ball(p).velocity.z > 0);
		Assert.DoesNotContain("tutorialStep", p.Look());
		// Five destroyed blocks and 16.5 s bring the magnet step, which stops time. The pause
		// button is ignored, and tapping the magnet restarts time and pulls the ball.
		Destroy(p, 5).Do("wait 16.5");
		Assert.Contains(Line("tutorialStep3_text: TAP THE MAGNET TO PULL THE BALL TO THE BLOCKS"), p.Look());
		Assert.Equal(0, Time.timeScale);
		p.Do("tap PauseButton", "wait 1");
		Assert.DoesNotContain("PausedLabel", p.Look());
		p.Do("tap MagnetButton", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("tutorialStep", p.Look());
		Assert.True(Pulled(p));
	}

	[Theory]
	[InlineData(2, 3, true)]
	[InlineData(3, 7, false)]
	public void TheMagnetStepShowsOnLevelTwoOnly(int level, int blocks, bool tutorial)
	{
		Play p = Level(level);
		Assert.DoesNotContain("tutorialStep", p.Look());
		// Level 2's 3 blocks bring the step and stop time. Level 3 with 7 blocks charges the
		// magnet but shows no step.
		Destroy(p, blocks).Do("wait 16.5");
		Assert.Equal(tutorial, p.Look().Contains(Line("tutorialStep3_text: TAP THE MAGNET TO PULL THE BALL TO THE BLOCKS")));
		Assert.Equal(tutorial ? 0 : 1, Time.timeScale);
	}

	[Fact]
	public void TheLevelEndFinishesTheTutorial()
	{
		// Finishing level 1 during the tutorial removes it, and level 2 doesn't show it either.
		Play p = Finish(Level(1));
		Assert.DoesNotContain("tutorialStep", p.Look());
		p.Do("tap LevelContinueButton", "wait 4");
		Assert.DoesNotContain("tutorialStep", p.Look());
	}

	// The pause options. Quality 1-2 use the textured floor, 3-4 the plain one; the overlay and bloom at 4 only.
	[Theory]
	[InlineData(1, 0, true, false)]
	[InlineData(2, 2, true, false)]
	[InlineData(3, 3, false, false)]
	[InlineData(4, 3, false, true)]
	public void QualityButtonsSetThePrefTheDotsTheFloorAndTheEffects(int quality, int unityLevel, bool textured, bool effects)
	{
		// Quality 1-4 maps to Unity levels 0, 2, 3 and 3, and the chosen number lights that many
		// dots from the first.
		Play p = Level(3).Do("tap PauseButton", "wait 1", "tap QualityButton" + quality, "wait 0.5");
		Assert.Equal(quality.ToString(), p.Pref("s_qualitySettings"));
		Assert.Equal(quality, ApplicationInitialSetup.s_qualitySettings);
		Assert.Equal(unityLevel, QualitySettings.GetQualityLevel());
		for (int i = 1; i <= 4; i++)
			Assert.Equal(i <= quality ? Color.white : Color.grey, p.Get<tk2dSprite>("ingameQualitySliderDot" + i).color);
		Assert.Equal(textured, Host.FindAny("GlobalFloorTextured").activeSelf);
		Assert.Equal(!textured, Host.FindAny("GlobalFloor").activeSelf);
		Assert.Equal(effects, p.Get<ScreenOverlay>("MainCamera").enabled);
		Assert.Equal(effects, p.Get<FastBloom>("MainCamera").enabled);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(4, false)]
	public void TheSavedQualityIsAppliedAtTheStart(int saved, bool textured)
	{
		Play p = Level(3, "s_qualitySettings=" + saved);
		// An unset quality (0) falls back to 2, giving the textured floor without effects. A saved
		// 4 gives the plain floor with the overlay.
		Assert.Equal(saved == 0 ? 2 : saved, ApplicationInitialSetup.s_qualitySettings);
		Assert.Equal(textured, Host.FindAny("GlobalFloorTextured").activeSelf);
		Assert.Equal(!textured, p.Get<ScreenOverlay>("MainCamera").enabled);
	}

	// A 64 px drag on the 1280 px screen moves the pad 0.5 units per sensitivity step (2 when never chosen).
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	public void SensitivityButtonsSetThePrefTheDotsAndThePadSpeed(int sensitivity)
	{
		Play p = Level(3).Do("tap PauseButton", "wait 1");
		// With 0 no sensitivity is chosen: the pad moves as at 2 and the pref stays unset, while
		// the static reads 0.
		if (sensitivity > 0)
			p.Do("tap SensitivityButton" + sensitivity, "wait 0.5");
		p.Do("tap PauseResumeButton", "wait 1");
		Assert.Equal(0.5f * (sensitivity == 0 ? 2 : sensitivity), PadX(p), 3);
		Assert.Equal(sensitivity == 0 ? "(none)" : sensitivity.ToString(), p.Pref("s_sensitivitySettings"));
		Assert.Equal(sensitivity, ApplicationInitialSetup.s_sensitivitySettings);
		// Dots are only checked when a sensitivity was chosen.
		for (int i = 1; i <= 4 && sensitivity > 0; i++)
			Assert.Equal(i <= sensitivity ? Color.white : Color.grey, p.Get<tk2dSprite>("mouseSensitivitySliderDot" + i).color);
	}

	[Fact]
	public void TheDebugButtonFinishesTheLevel()
	{
		// Level 3 finished by the debug button shows 3 of 60 on the panel, and the campaign moves
		// on to 4.
		Play p = Finish(Level(3));
		Assert.Contains(Line("AfterLevelNumber: LEVEL 3/60"), p.Look());
		Assert.Equal("4", p.Pref("m_levelToLoad"));
	}
}
