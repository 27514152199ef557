/*
 * Runs the game through text commands on a Play session (taps, touches, hits, moves and waits) and
 * checks the result through the scene dump from Look, components fetched by name with Get, saved
 * prefs and the recorded output. Helpers pull labelled lines and life dots out of that dump, so
 * most assertions compare displayed strings. Most tests start on campaign level 3 through Level,
 * and the traced numbers below depend on its layout. ToX2 brings that level to multiplier x2 for
 * the scoring tests. Each test builds its own Play, and each command acts on the state the earlier
 * commands in its chain left behind.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The gameplay core loop from the start (menu -> play -> loading -> gameplay), driven by the start's commands.
public class GameplayTests
{
	// Campaign level N in play (level 3: 15 blocks in rows of energy 1, 2, 1; a concrete block; no tutorial).
	static Play Level(int level, params string[] prefs)
	{
		// The caller's prefs come first and the level pref is appended after them. ToGameplay then
		// carries the session to the level in play, so each test begins with the ball waiting on
		// the pad.
		return new Play(prefs.Concat(new[] { "m_levelToLoad=" + level }).ToArray()).ToGameplay();
	}

	static string Line(string look, string label)
	{
		// Matches two spaces, the label, a colon and a space, then captures to the end of the
		// line, since . stops at a newline. For "  ScoreLabel: 00000100\r\n" the group is
		// "00000100\r", and Trim leaves "00000100". Only the first match counts.
		Match m = Regex.Match(look, "  " + label + ": (.*)");
		// Null when the label is absent from the dump; tests use this to check that a label is
		// hidden.
		return m.Success ? m.Groups[1].Value.Trim() : null;
	}

	static int Lives(string look)
	{
		// Each life shows as its own LifeDot line, so the match count is the number of lives
		// shown: 4 at the start of a level.
		return Regex.Matches(look, "  LifeDot").Count;
	}

	static Vector3 Position(Play play, string name)
	{
		return play.Get<Transform>(name).position;
	}

	static Vector3 Velocity(Play play, string name)
	{
		return play.Get<Rigidbody>(name).velocity;
	}

	// The ball launched along z at the level's force (it grows a little each physics step).
	static void Launched(Play play, float force)
	{
		Vector3 v = Velocity(play, "Ball");
		Assert.Equal(0f, v.x);
		Assert.Equal(0f, v.y);
		// x and y must be exactly zero, while z may exceed the force by up to 0.05 because the
		// force grows each step. So Launched(play, 16) accepts 16 to 16.05.
		Assert.InRange(v.z, force, force + 0.05f);
	}

	// Quick hits on level 3 that destroy blocks 1-5 and 11-15 and take one energy from 6, 7 and 8: the bar of 12 fills, x2 with 100 points.
	static Play ToX2(Play play)
	{
		// Blocks 1-5 and 11-15 have energy 1 and fall to one hit each, scoring 10 x 10 = 100 at
		// x1. The last three hits only take energy, so the score is still 100 when x2 arrives.
		foreach (int i in new[] { 1, 2, 3, 4, 5, 11, 12, 13, 14, 15, 6, 7, 8 })
			play.Do("hit Ball Block" + i);
		return play;
	}

	// On a phone whose locale writes decimals with a comma, the level settings are still read as written.
	[Fact]
	public void CampaignStartsAtTheSavedLevelWithItsSettingsThenShowsTheHud()
	{
		// The invariant culture is cloned and its separators swapped so that a decimal written
		// with a point would misread under the current culture. The old culture is kept so it can
		// be restored.
		System.Globalization.CultureInfo culture = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone(), before = System.Globalization.CultureInfo.CurrentCulture;
		culture.NumberFormat.NumberDecimalSeparator = ",";
		culture.NumberFormat.NumberGroupSeparator = ".";
		System.Globalization.CultureInfo.CurrentCulture = culture;
		Play play;
		string label, hud;
		try
		{
			// After 1.5 s the loading screen still shows the level number. The further 2.5 s reach
			// the HUD, where that label is gone.
			play = new Play("m_levelToLoad=3").ToMenu().Do("tap PlayButton", "wait 1.5");
			label = Line(play.Look(), "LevelNumberLabel");
			hud = play.Do("wait 2.5").Look();
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = before; }
		Assert.Equal("LEVEL 3", label);
		Assert.Equal(0.00004f, LevelControl.s_ballForceIncreasingFactor);
		Assert.Null(Line(hud, "LevelNumberLabel"));
		Assert.Equal("00000000", Line(hud, "ScoreLabel"));
		Assert.Equal("x1", Line(hud, "MultiplierLabel"));
		Assert.Equal(4, Lives(hud));
		// Level03's camera shift, its layout under CurrentLevelLayout, its bonus list and its ball force.
		Assert.Equal(new Vector3(0, 1, -1), Position(play, "CamerasIngameGroup"));
		Assert.Contains("Block15 active", play.Look("CurrentLevelLayout/BlockLayout/Row3/Block15"));
		BonusControl bonus = play.Get<BonusControl>("GameplayManager");
		Assert.True(bonus.IsBonusAvailableOnLevel(BonusControl.BONUS_TYPE_SEAL_GAP));
		Assert.False(bonus.IsBonusAvailableOnLevel(BonusControl.BONUS_TYPE_MULTI_BALL3));
		// The trailing 2 makes the touch a double tap, which launches the ball at level 3's force
		// of 16.
		play.Do("touch Began 640 300 2", "wait 0.1");
		Launched(play, 16);
	}

	// The walls' squares raised per level (not on level 3, more on a few), the icy walls' to a fixed height; the top lines and the floor's bottom line hidden.
	[Theory]
	[InlineData(3, "wallLeft", 0.1f)]
	[InlineData(5, "wallRight", 2f)]
	[InlineData(16, "wallTop", 3.1f)]
	[InlineData(GameplayScene.IcyLevel, "wallIcyLeft", 0.47f)]
	public void WallSquaresAreRaisedPerLevel(int level, string wall, float height)
	{
		Play play = Level(level);
		// Compared to 3 decimal places because the scale is a float.
		Assert.Equal(height, play.Get<Transform>(wall + "/wallSqueares").localScale.y, 3);
		Assert.False(Host.FindAny(wall + "/wallSquearesTopLine").activeSelf);
		Assert.False(Host.FindAny("Floor/floorBottomLine").activeSelf);
		// Every case expects the icy floor material. StartsWith allows the " (Instance)" suffix
		// Unity adds to a renderer's material.
		Assert.StartsWith("icyFloor", play.Get<Renderer>("Floor").material.name);
	}

	[Fact]
	public void LevelFinishesWhenEveryCountedBlockIsGoneTheLastPushedOutOfTheArea()
	{
		Play play = Level(3);
		// Two hits per block also destroy the energy-2 blocks 6-10; the energy-1 blocks already
		// fell to the first hit. Block15 is left standing, so no finish label appears after the
		// wait.
		for (int i = 1; i <= 14; i++)
			play.Do("hit Ball Block" + i, "hit Ball Block" + i);
		string look = play.Do("wait 1").Look();
		Assert.Null(Line(look, "LevelFinishedLabel"));
		// Score and multiplier are read before the last block so the expected level score can be
		// built from them. Substring(1) drops the x, turning "x2" into 2.
		int score = int.Parse(Line(look, "ScoreLabel")), multiplier = int.Parse(Line(look, "MultiplierLabel").Substring(1));
		// Moving Block15 to z -16 takes it out of the play area, and it counts as destroyed. It
		// adds its 10 points times the multiplier: for example, 320 at x2 becomes 340.
		look = play.Do("move Block15 0 0.5 -16", "wait 3").Look();
		Assert.Equal("LEVEL FINISHED", Line(look, "LevelFinishedLabel"));
		Assert.Equal(score + 10 * multiplier, int.Parse(Line(look, "LevelScoreValue")));
	}

	[Fact]
	public void PadFollowsAHorizontalDragAndTheBallRidesOnIt()
	{
		Play play = new Play().ToGameplay();
		// The second Moved only changes y, so the pad keeps the x of the first. A downward drag
		// doesn't launch the ball.
		play.Do("touch Began 640 300", "touch Moved 740 300", "touch Moved 740 200", "wait 0.1");
		// 100 px of the 1280 px screen x the pad's range 10 x the default sensitivity 2.
		Assert.Equal(1.5625f, Position(play, "Pad").x, 3);
		// The ball isn't launched yet, so it rides at the pad's x.
		Assert.Equal(Position(play, "Pad").x, Position(play, "Ball").x, 3);
		Assert.Equal(Vector3.zero, Velocity(play, "Ball"));
		// A drag far past the screen's edge stops the pad at x 10, the end of its range.
		play.Do("touch Moved 5000 200", "wait 0.1");
		Assert.Equal(10f, Position(play, "Pad").x, 3);
	}

	[Fact]
	public void DoubleTapLaunchesTheBallAlongZWithTheReleaseSound()
	{
		Play play = Level(3);
		Assert.False(play.Get<AudioSource>("ballReleaseSfx").isPlaying);
		play.Do("touch Began 640 300 2", "wait 0.1");
		Launched(play, 16);
		Assert.True(play.Get<AudioSource>("ballReleaseSfx").isPlaying);
		// Once launched, the ball no longer follows the pad, so a 260 px drag leaves it at x 0.
		play.Do("touch Ended 640 300", "touch Began 640 300", "touch Moved 900 300", "wait 0.1");
		Assert.Equal(0f, Position(play, "Ball").x);
	}

	[Theory]
	[InlineData("touch Moved 640 400", true)]
	[InlineData("touch Moved 700 400", false)]
	[InlineData("touch Moved 640 200", false)]
	[InlineData("touch Stationary 640 300", false)]
	public void OnlyAStraightUpwardSwipeLaunches(string swipe, bool launched)
	{
		// Every case begins at (640, 300). Only a move straight up to y 400 launches; a 60 px
		// sideways shift, a downward move or a stationary touch leaves the ball at rest.
		Play play = Level(3).Do("touch Began 640 300", swipe, "wait 0.1");
		if (launched)
			Launched(play, 16);
		else
			Assert.Equal(Vector3.zero, Velocity(play, "Ball"));
	}

	[Fact]
	public void OnTheFirstLevelTheBallStaysUntilThePadHasMoved()
	{
		// Level 1 by default: two double taps before any pad move are ignored.
		Play play = new Play().ToGameplay().Do("touch Began 640 300 2", "wait 0.5", "touch Began 640 300 2", "wait 0.1");
		Assert.Equal(Vector3.zero, Velocity(play, "Ball"));
		Assert.Equal("SLIDE YOUR FINGER TO MOVE THE PAD", Line(play.Look(), "tutorialStep1_text"));
		// A 20 px drag moves the pad, and after 1.1 s the tutorial goes to its second step. The
		// next double tap then launches at level 1's force of 15.
		play.Do("touch Began 640 300", "touch Moved 660 300", "touch Ended 660 300", "wait 1.1");
		Assert.Equal("DOUBLE TAP OR SWIPE UP TO RELEASE THE BALL", Line(play.Look(), "tutorialStep2_text"));
		play.Do("touch Began 660 300 2", "wait 0.1");
		Launched(play, 15);
	}

	[Fact]
	public void BallHitTakesBlockEnergyAndDestroyingItScores()
	{
		// Block6 in row 2 has energy 2, so one hit leaves it enabled and scores nothing.
		Play play = Level(3).Do("touch Began 640 300 2", "wait 0.1", "hit Ball Block6", "wait 0.5");
		Assert.Equal("00000000", Line(play.Look(), "ScoreLabel"));
		Assert.True(play.Get<BlockControl>("Block6").m_isEnabled);
		play.Do("hit Ball Block6", "wait 0.2");
		// The second hit destroys it: 2 energy x 1 x 10 = 20 points.
		Assert.Equal("00000020", Line(play.Look(), "ScoreLabel"));
		// Single throws unless exactly one effect in the pool is active, so the one found is the
		// effect spawned for Block6. It sits within 2 units of the block.
		GameObject fx = play.Get<Transform>("BlockDestructionFXsPool").Cast<Transform>().Select(t => t.gameObject).Single(g => g.activeSelf);
		Assert.InRange(Vector3.Distance(Position(play, "Block6"), fx.transform.position), 0f, 2f);
		Assert.False(play.Get<Renderer>("Block6").enabled);
		// After 2 s the effect is off and the block's object is deactivated.
		play.Do("wait 2");
		Assert.False(fx.activeSelf);
		Assert.Contains("Block6 inactive", play.Look("Block6"));
	}

	// A contact with an object that has no collider (the pad's trigger is pad_) is not delivered; the next contact still is.
	[Fact]
	public void AContactWithAColliderlessObjectIsRefusedAndTheGameGoesOn()
	{
		Play play = Level(3).Do("touch Began 640 300 2", "wait 0.1");
		float energy = play.Get<BlockControl>("Block6").m_blockEnergy;
		// The refused contact is reported in the output rather than stopping the run. The
		// following hit still takes one energy.
		play.Do("enter Pad Floor/floorFlash", "hit Ball Block6");
		Assert.Contains("no contact between Pad and Floor/floorFlash", play.Output.ToString());
		Assert.Equal(energy - 1, play.Get<BlockControl>("Block6").m_blockEnergy);
	}

	[Fact]
	public void PointsAreEnergyTimesMultiplierTimesTen()
	{
		Play play = ToX2(Level(3));
		Assert.Equal("00000100", Line(play.Look(), "ScoreLabel"));
		Assert.Equal("x2", Line(play.Look(), "MultiplierLabel"));
		play.Do("hit Ball Block6");
		// Block6 destroyed at x2 gives 2 energy x 2 x 10 = 40, taking the score from 100 to 140.
		Assert.Equal("00000140", Line(play.Look(), "ScoreLabel"));
	}

	[Fact]
	public void MultiplierDecaysOverTime()
	{
		// A hit keeps x2 for at least a second. With no further hits it drops to x1 within the
		// next 1.5 s.
		Play play = ToX2(Level(3)).Do("hit Ball Block9", "wait 1");
		Assert.Equal("x2", Line(play.Look(), "MultiplierLabel"));
		play.Do("wait 1.5");
		Assert.Equal("x1", Line(play.Look(), "MultiplierLabel"));
	}

	[Fact]
	public void MultiplierStopsAtNine()
	{
		Play play = Level(3);
		// A sturdy block as a level designer would set it: 166 energy fill the bar from x1 to x9.
		play.Get<BlockControl>("Block6").m_blockEnergy = 1000;
		// 165 hits are one short of the 166 that reach x9.
		for (int i = 0; i < 165; i++)
			play.Do("hit Ball Block6");
		Assert.Equal("x8", Line(play.Look(), "MultiplierLabel"));
		// The 40 extra hits show that the multiplier doesn't pass x9, and the bar stays full at 1.
		for (int i = 0; i < 40; i++)
			play.Do("hit Ball Block6");
		Assert.Equal("x9", Line(play.Look(), "MultiplierLabel"));
		Assert.Equal(1f, play.Get<tk2dUIProgressBar>("MultiplierBar").Value);
	}

	[Fact]
	public void ConcreteBlockIsNeverDestroyed()
	{
		// Three hits on the concrete block score nothing and leave it drawn and active after 2.5
		// s.
		Play play = Level(3).Do("touch Began 640 300 2", "hit Ball ConcreteBlock", "hit Ball ConcreteBlock", "hit Ball ConcreteBlock", "wait 2.5");
		Assert.Equal("00000000", Line(play.Look(), "ScoreLabel"));
		Assert.True(play.Get<Renderer>("ConcreteBlock").enabled);
		Assert.Contains("ConcreteBlock active", play.Look("ConcreteBlock"));
	}

	[Fact]
	public void LosingTheLastBallCostsALifePutsTheBallBackOnThePadAndResetsMultiplierAndBonuses()
	{
		// The pad is dragged to x 1.5625 before the launch. First then needs ToX2's destructions
		// to have left a bonus pickup active.
		Play play = ToX2(Level(3).Do("touch Began 640 300", "touch Moved 740 300", "touch Ended 740 300", "touch Began 740 300 2", "wait 0.1")).Do("wait 0.1");
		GameObject pickup = Host.SceneObjects.First(o => o.name.StartsWith("Bonus_") && o.activeInHierarchy);
		// The HUD icon's name is the pickup's name with the prefix changed and Unity's (Clone)
		// suffix removed.
		string icon = pickup.name.Replace("Bonus_", "BonusIcon_").Replace("(Clone)", "");
		// Entering the pad's trigger pad_ collects the pickup and turns its icon on.
		play.Do("enter pad_ " + pickup.name, "wait 0.2");
		Assert.Contains(" active", play.Look(icon));
		// Moving the only ball to z -16 loses it. Lives drop from 4 to 3, x2 falls to x1, the
		// bonus ends, and the ball waits on the pad at its x 1.5625 with its scale back to one.
		play.Do("move Ball 3 0.5 -16", "wait 0.1");
		string look = play.Look();
		Assert.Equal(3, Lives(look));
		Assert.Equal("x1", Line(look, "MultiplierLabel"));
		Assert.Contains(" inactive", play.Look(icon));
		Assert.Equal(Vector3.zero, Velocity(play, "Ball"));
		Assert.Equal(new Vector3(1.5625f, 0.5f, -7f), Position(play, "Ball"));
		Assert.Equal(Vector3.one, play.Get<Transform>("Ball").localScale);
		play.Do("touch Began 740 300 2", "wait 0.1");
		Launched(play, 16);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void GameOverContinueRestartsTheLevelWithFullLives(bool campaign)
	{
		Play play = campaign ? Level(3, "m_lives=1", "m_points=50000")
			: new Play("m_levelToLoad=5", "m_points=50000").ToMenu().Do("tap LevelSelectButton", "wait 1", "tap LevelButtonA3", "wait 4");
		// Block1 gives 10 points before the lives are lost.
		play.Do("touch Began 640 300 2", "hit Ball Block1", "wait 0.1");
		// In the campaign with m_lives=1, one loss ends the game; single play starts with full
		// lives and needs five losses.
		for (int i = campaign ? 1 : 5; i > 0; i--)
			play.Do("move Ball 0 0.5 -16", "wait 0.1", "touch Began 640 300 2", "wait 0.1");
		string popup = play.Do("wait 1").Look();
		// The campaign popup offers to continue for 20000 of the saved 50000 points.
		Assert.Equal(campaign ? "CONTINUE THE CAMPAIGN FOR 20000 POINTS?" : "NO LIVES LEFT", Line(popup, campaign ? "GameOverText" : "GameOverTextSingle"));
		Assert.Null(Line(popup, "ScoreLabel"));
		string hud = play.Do("tap GameOverContinueButton", "wait 4").Look();
		// Continuing the campaign costs 20000 points: 50000 - 20000 + 10 from Block1 = 30010.
		// Single play restarts at 0.
		Assert.Equal(campaign ? "00030010" : "00000000", Line(hud, "ScoreLabel"));
		Assert.Equal(4, Lives(hud));
		Assert.Null(Line(hud, "GameOverText"));
		// The level is restarted, so Block1 is back.
		Assert.Contains("Block1 active", play.Look("Block1"));
	}

	[Fact]
	public void GameOverMenuButtonGoesBackToTheMenu()
	{
		// With one life, a single loss opens the game-over popup, whose menu button loads the menu
		// scene.
		Play play = Level(3, "m_lives=1").Do("touch Began 640 300 2", "move Ball 0 0.5 -16", "wait 1", "tap GameOverMenuButton", "wait 3");
		Assert.Equal("MenuSceneNew_v2", Host.CurrentScene);
	}

	[Fact]
	public void SingleLevelStartsFromTheChosenLevelWithItsOwnScoreAndFullLives()
	{
		// The campaign prefs hold level 5, 50000 points and 2 lives. Single play of level 3 still
		// starts at score 0 with 4 lives and saves its level under its own key.
		Play play = new Play("m_levelToLoad=5", "m_points=50000", "m_lives=2").ToMenu().Do("tap LevelSelectButton", "wait 1", "tap LevelButtonA3", "wait 2");
		Assert.Equal("LEVEL 3", Line(play.Look(), "LevelNumberLabel"));
		string hud = play.Do("wait 2").Look();
		Assert.Equal("00000000", Line(hud, "ScoreLabel"));
		Assert.Equal(4, Lives(hud));
		Assert.Contains("Block15 active", play.Look("Block15"));
		Assert.Equal("3", play.Pref("singlePlayLevelToLoad"));
	}

	[Fact]
	public void PadDragIsScaledByTheSensitivityChosenInPause()
	{
		Play play = Level(3).Do("touch Began 640 300", "touch Moved 740 300", "touch Ended 740 300");
		Assert.Equal(1.5625f, Position(play, "Pad").x, 3);
		// While paused the drag doesn't move the pad, but the chosen sensitivity 4 is stored.
		play.Do("tap PauseButton", "wait 1", "tap SensitivityButton4", "touch Began 740 300", "touch Moved 840 300", "touch Ended 840 300");
		Assert.Equal(1.5625f, Position(play, "Pad").x, 3);
		play.Do("tap PauseResumeButton", "wait 1", "touch Began 740 300", "touch Moved 840 300", "touch Ended 840 300");
		// After resuming, the same 100 px drag moves the pad 100 / 1280 x 10 x 4 = 3.125.
		Assert.Equal(1.5625f + 3.125f, Position(play, "Pad").x, 3);
		Assert.Equal("4", play.Pref("s_sensitivitySettings"));
	}

	[Fact]
	public void TouchThatPressedTheMagnetButtonDoesNotMoveThePad()
	{
		Play play = Level(3).Do("touch Began 640 300 2");
		foreach (int i in new[] { 1, 2, 3, 4, 5, 11, 12 })
			play.Do("hit Ball Block" + i);
		// After 17 s the magnet is charged. The touch that began and pressed the magnet button
		// doesn't steer, so its moves leave the pad at 0.
		play.Do("wait 17", "touch Began 1200 100", "tap MagnetButton", "touch Moved 1000 100", "touch Moved 900 100");
		Assert.Equal(0f, Position(play, "Pad").x);
		// Once that touch ends, a fresh 100 px drag moves the pad as usual.
		play.Do("touch Ended 900 100", "touch Began 640 300", "touch Moved 740 300");
		Assert.Equal(1.5625f, Position(play, "Pad").x, 3);
	}
}
