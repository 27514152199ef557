/*
 * Tests that start the game through Play with chosen prefs, drive it with its text commands, and
 * then read back audio sources, transforms, lights and texts to check what the player would hear
 * and see. The helpers at the top turn scene state into short strings: Music for tracks and
 * volumes, Sfx for the effects now playing, and Started for the effects begun by a set of steps.
 * Each test builds its own Play, so game state starts fresh. Calls keep one order: new
 * Play(prefs), then ToMenu or ToGameplay, then Do with further steps, then asserts.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Music, sound effects, camera and light, and the developer and platform tools.
public class SoundCameraTests
{
	// The playing music tracks with their volumes, e.g. "2:1.00".
	static string Music(Play p)
	{
		// Looks up the objects "MSX 1" to "MSX 6" and keeps the playing ones. Substring(4) drops
		// the "MSX " prefix, leaving the track number. The volume uses two decimals in the
		// invariant culture, so output is the same in any locale: "MSX 2" at full volume gives
		// "2:1.00". Returns "" when nothing plays.
		return string.Join(" ", Enumerable.Range(1, 6).Select(i => p.Get<AudioSource>("MSX " + i)).Where(a => a.isPlaying)
			.Select(a => a.name.Substring(4) + ":" + a.volume.ToString("0.00", CultureInfo.InvariantCulture)));
	}

	// The playing sound effects, in the scene's order.
	static string Sfx(Play p)
	{
		// Joins the names of the playing sources under "Sounds" in hierarchy order, not in the
		// order they started, and returns "" when none play.
		return string.Join(" ", Host.FindAny("Sounds").GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying).Select(a => a.name));
	}

	// The sound effects that started playing while the given steps ran.
	static string Started(Play p, params string[] steps)
	{
		// Splitting "" gives one empty name, which is why the empty entry is filtered out below.
		string[] before = Sfx(p).Split(' ');
		p.Do(steps);
		// A source that was already playing before the steps, and is restarted during them, is
		// also in the first list, so it is not reported here.
		return string.Join(" ", Sfx(p).Split(' ').Where(n => n != "" && !before.Contains(n)));
	}

	// On level n (past the tutorial levels), the ball launched.
	static Play Launched(int level, params string[] prefs)
	{
		// The level pref is appended after the caller's prefs, and Play applies prefs in order, so
		// it wins over any m_levelToLoad passed in. The 3.5 s wait and the touch at screen centre
		// come before the launch, and 0.1 s more lets it take effect.
		return new Play(prefs.Concat(new[] { "m_levelToLoad=" + level }).ToArray()).ToGameplay().Do("wait 3.5", "touch Began 640 360 2", "wait 0.1");
	}

	/// <summary>
	/// The bonus logic lives on the GameplayManager object, so tests can grant a bonus directly.
	/// </summary>
	static BonusControl Bonus(Play p) { return p.Get<BonusControl>("GameplayManager"); }

	/// <summary>
	/// Builds a bare object with components added in the given order, for scripts that no scene
	/// object carries.
	/// </summary>
	static GameObject Obj(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Vectors within 0.01 of each other count as equal. The message shows both values when
		// they differ.
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " got " + actual);
	}

	// ---- music

	[Theory]
	[InlineData(1, "1:1.00")]
	[InlineData(6, "2:1.00")]
	[InlineData(11, "6:1.00")]
	[InlineData(16, "5:1.00")]
	[InlineData(22, "4:1.00")]
	[InlineData(36, "3:1.00")]
	public void EachLevelRangePlaysItsTrack(int level, string music)
	{
		// One second into play, exactly one track must play at full volume. For example, level 11
		// gives track 6.
		Play p = new Play("m_levelToLoad=" + level).ToGameplay().Do("wait 1");
		Assert.Equal(music, Music(p));
	}

	[Fact]
	public void MusicGoesToTheBackgroundWhilePausedOrInAPopupAndComesBack()
	{
		// The pause fades the music down: 0.75 after 0.5 s and 0.50 after 1.5 s. Resume brings it
		// back to 1.00 within 1.1 s. The level-finished popup also holds 0.50, even for a second
		// after Continue, until the next level starts.
		Play p = new Play("m_levelToLoad=2").ToGameplay().Do("wait 1", "tap PauseButton", "wait 0.5");
		Assert.Equal("1:0.75", Music(p));
		p.Do("wait 1");
		Assert.Equal("1:0.50", Music(p));
		p.Do("tap PauseResumeButton", "wait 1.1");
		Assert.Equal("1:1.00", Music(p));
		p.Do("tap FinishLevelDebugButton", "wait 1.5");
		Assert.Contains("LEVEL FINISHED", p.Look());
		Assert.Equal("1:0.50", Music(p));
		p.Do("wait 1.5", "tap LevelContinueButton", "wait 1");
		Assert.Equal("1:0.50", Music(p));
		p.Do("wait 2.5");
		Assert.Equal("1:1.00", Music(p));
	}

	/// <summary>
	/// Level 4 keeps track 1 into the next level, held at 0.50 and then back to full. Level 5 fades
	/// from 0.25 at 1.5 s to silence by 2.1 s, because level 6 starts track 2.
	/// </summary>
	[Theory]
	[InlineData(4, "1:0.50", "1:0.50", "1:1.00")]
	[InlineData(5, "1:0.25", "", "2:1.00")]
	public void MusicFadesOutBeforeALevelWithNewMusic(int level, string after1_5s, string after2_1s, string nextLevel)
	{
		Play p = new Play("m_levelToLoad=" + level).ToGameplay().Do("wait 1", "tap FinishLevelDebugButton", "wait 1.5");
		Assert.Equal(after1_5s, Music(p));
		p.Do("wait 0.6");
		Assert.Equal(after2_1s, Music(p));
		// The fade-complete log line is expected only when the music actually stops, which here is
		// for level 5.
		Assert.Equal(level == 5, p.Output.ToString().Contains("music completly faded"));
		p.Do("wait 1", "tap LevelContinueButton", "wait 3.5");
		Assert.Equal(nextLevel, Music(p));
	}

	[Fact]
	public void NoMusicWhenMusicIsOff()
	{
		// With music off, nothing plays through pause, resume and a level change.
		Play p = new Play("s_musicEnabled=0", "m_levelToLoad=5").ToGameplay().Do("wait 1", "tap PauseButton", "wait 1", "tap PauseResumeButton",
			"tap FinishLevelDebugButton", "wait 3.1", "tap LevelContinueButton", "wait 3.5");
		// Checks that Level06 loaded, so the empty music result is not just an earlier scene.
		Assert.Contains("Level06", p.Output.ToString());
		Assert.Equal("", Music(p));
	}

	// ---- sound effects

	[Theory]
	[InlineData(1, "borderHitSfx ballReleaseSfx ballLoseSfx blockDestroyedSfx2 levelChangeSfx pauseOnSfx")]
	[InlineData(0, "")]
	public void EffectsPlayWhenSoundsAreOnAndNoneWhenOff(int on, string sounds)
	{
		// Level 3, with the wall hit at (5, 0.5, 2). When sounds are on, the border-hit source is
		// moved to the ball's position.
		Play p = Launched(3, "s_soundsEnabled=" + on).Do("move Ball 5 0.5 2", "hit Ball wallLeft");
		if (on == 1)
			Near(new Vector3(5, 0.5f, 2), p.Get<Transform>("borderHitSfx").position);
		// Moving the ball to z = -16 is expected to lose it. The expected string lists the sources
		// in scene order, not in the order they played.
		p.Do("hit Ball Block1", "move Ball 0 0.5 -16", "wait 0.1", "tap PauseButton");
		Assert.Equal(sounds, Sfx(p));
	}

	[Theory]
	[InlineData(-1, 0.1f, "padBounceSfx")]
	[InlineData(2, 0.3f, "padBounceBigBalllSfx")]
	[InlineData(3, 0.3f, "padBounceSmallBallSfx")]
	[InlineData(15, 0.1f, "stickyPadCatchSfx")]
	[InlineData(16, 0.5f, "bonusChargeReleaseSmall")]
	[InlineData(16, 3.5f, "bonusChargeReleaseBig")]
	public void BallOnThePadSoundsByBallAndBonus(int bonus, float wait, string sound)
	{
		// Bonus -1 means no bonus is granted. For bonus 16, the wait decides the release sound:
		// 0.5 s gives the small release and 3.5 s the big one.
		Play p = Launched(3);
		if (bonus >= 0)
			Bonus(p).BonusCatched(bonus, null);
		p.Do("wait " + wait.ToString(CultureInfo.InvariantCulture));
		Assert.Equal(sound, Started(p, "enter Ball pad_"));
	}

	[Theory]
	[InlineData(3, "blockFallSfx2 blockFallSfx3 blockFallSfx4 blockFallSfx5 blockFallSfx1 blockFallSfx2")]
	[InlineData(8, "")]
	public void BlockFallsRotateOverFiveSources(int level, string order)
	{
		// Level 3 cycles five fall sources starting at number 2, so the sixth fall wraps back to
		// blockFallSfx2. Level 8 plays no fall sounds.
		Play p = new Play("m_levelToLoad=" + level).ToGameplay().Do("wait 1");
		string seen = "";
		for (int i = 1; i <= 6; i++)
		{
			p.Do("hit Block" + i + " Floor");
			// The sixth fall restarts blockFallSfx2 while it is still playing, so Started would
			// miss it. A source at time 0 that is playing is the one just restarted.
			AudioSource restarted = Host.FindAny("Sounds").GetComponentsInChildren<AudioSource>().FirstOrDefault(a => a.isPlaying && a.time == 0 && a.name.StartsWith("blockFall"));
			seen += restarted == null ? "" : " " + restarted.name;
			p.Do("wait 0.1");
		}
		Assert.Equal(order, seen.Trim());
	}

	[Fact]
	public void BlockDestructionsRotateOverThreeSources()
	{
		Play p = Launched(3);
		string seen = "";
		// Each destruction starts the next source in the cycle 2, 3, 1. The 0.1 s wait lets the
		// sound begin before the next hit.
		for (int i = 1; i <= 3; i++)
			seen += " " + Started(p, "hit Ball Block" + i, "wait 0.1");
		Assert.Equal("blockDestroyedSfx2 blockDestroyedSfx3 blockDestroyedSfx1", seen.Trim());
		p.Do("hit Ball Block4");
		// The fourth hit restarts blockDestroyedSfx2 from zero, while blockDestroyedSfx3 keeps
		// playing.
		Assert.Equal(0f, p.Get<AudioSource>("blockDestroyedSfx2").time);
		Assert.True(p.Get<AudioSource>("blockDestroyedSfx3").time > 0);
	}

	// Blocks in reach of the electric ball (radius 4.5): 1 at (-10, 3.5), 2 at (-8, 3), 4 at (-6.5, 6), 7 at (0, 7.5).
	[Theory]
	[InlineData(-10, 3.5f, "bonusElektro1")]
	[InlineData(-8, 3f, "bonusElektro2")]
	[InlineData(-6.5f, 6, "bonusElektro3")]
	[InlineData(0, 7.5f, "bonusElektro4")]
	public void ElectricBallLayerFollowsTheBlocksInReach(float x, float z, string layer)
	{
		Play p = Launched(3);
		Bonus(p).BonusCatched(BonusControl.BONUS_TYPE_ELECTRIC_BALL, null);
		// Waits 0.1 s after the bonus before moving the ball next to the chosen block, then waits
		// 0.04 s for the sound to respond.
		string started = Started(p, "wait 0.1", "move Ball " + x.ToString(CultureInfo.InvariantCulture) + " 0.5 " + z.ToString(CultureInfo.InvariantCulture), "wait 0.04");
		// Spark sources share the bonusElektro prefix, so they are filtered out to leave only the
		// one layer name.
		Assert.Equal(layer, string.Join(" ", started.Split(' ').Where(n => n.StartsWith("bonusElektro") && !n.StartsWith("bonusElektroSpark"))));
		// Exactly one spark sound starts with the layer.
		Assert.Single(started.Split(' '), n => n.StartsWith("bonusElektroSpark"));
		// Moving the ball away from every block must stop all layer sounds. The Replace removes
		// spark names so only layers are checked.
		p.Do("move Ball 0 0.5 -5", "wait 0.1");
		Assert.DoesNotContain("bonusElektro", Sfx(p).Replace("bonusElektroSpark", ""));
	}

	// A hit that only damages a block sounds the block's own hit sound.
	[Fact]
	public void AHitThatDamagesABlockSoundsItsHitSound()
	{
		// The damage sound is the AudioSource on the block object itself, not a shared source
		// under "Sounds".
		Play p = Launched(3).Do("hit Ball Block6");
		Assert.True(p.Get<AudioSource>("Block6").isPlaying);
	}

	// ---- camera and light

	[Theory]
	[InlineData(5, 1280, 720, 0, 0, 1, 20)]
	[InlineData(5, 720, 1280, 0, 2, -2, 24)]
	[InlineData(6, 1280, 720, 0, 3, -3, 28)]
	public void CameraGroupMovesToTheLevelsSettings(int level, int w, int h, float x, float y, float z, float pitch)
	{
		// The screen size is set on the menu, before Play is tapped, so the level starts in that
		// orientation. 6 s covers loading and the camera move.
		Play p = new Play("m_levelToLoad=" + level).ToMenu().Do("screen " + w + " " + h, "tap PlayButton", "wait 6");
		Transform group = p.Get<Transform>("CamerasIngameGroup");
		Near(new Vector3(x, y, z), group.position);
		Near(new Vector3(pitch, 0, 0), group.eulerAngles);
	}

	[Theory]
	[InlineData(6, 1280, 6)]
	[InlineData(6, 0, -6)]
	[InlineData(5, 1280, 10)]
	public void CameraTargetFollowsThePadWithinTheLevelsMaxShift(int level, int touchX, float targetX)
	{
		// Dragging to x = 1280 or 0 pushes the pad to its limit of ±10. The camera target stops at
		// the level's own limit: 6 on level 6 and 10 on level 5. The main camera is only checked
		// for the side it moved to.
		Play p = new Play("m_levelToLoad=" + level).ToGameplay().Do("wait 2", "touch Began 640 360", "touch Moved " + touchX + " 360", "touch Moved " + touchX + " 360", "touch Ended " + touchX + " 360", "wait 0.5");
		Assert.Equal(Math.Sign(targetX) * 10f, p.Get<Transform>("Pad").position.x, 3);
		Assert.Equal(targetX, p.Get<Transform>("CameraTarget").position.x, 3);
		Assert.Equal(Math.Sign(targetX), Math.Sign(p.Get<Transform>("MainCamera").position.x));
	}

	[Fact]
	public void CameraSetupFollowsTheOrientation()
	{
		// Level 9 starts in landscape: group at (0, 1, 0), no width damping and floor Fresnel size
		// 0.44.
		Play p = new Play("m_levelToLoad=9").ToGameplay().Do("wait 2");
		Transform group = p.Get<Transform>("CamerasIngameGroup");
		Renderer floor = p.Get<Renderer>("GlobalFloor");
		Near(new Vector3(0, 1, 0), group.position);
		Assert.Equal(0f, p.Get<SmoothFollow>("MainCamera").widthDamping);
		Assert.Equal(0.44f, floor.sharedMaterial.GetFloat("_Fresnelsize"), 3);
		// In portrait the group moves to (0, 3, -3) at pitch 28, with width damping 1.75 and
		// Fresnel size 0.4.
		p.Do("screen 720 1280", "wait 0.04");
		Near(new Vector3(0, 3, -3), group.position);
		Near(new Vector3(28, 0, 0), group.eulerAngles);
		Assert.Equal(1.75f, p.Get<SmoothFollow>("MainCamera").widthDamping);
		Assert.Equal(0.4f, floor.sharedMaterial.GetFloat("_Fresnelsize"), 3);
		// Back in landscape, the pitch becomes 22 and the Fresnel size 0.27, not the 0.44 seen at
		// level start.
		p.Do("screen 1280 720", "wait 0.04");
		Near(new Vector3(22, 0, 0), group.eulerAngles);
		Assert.Equal(0f, p.Get<SmoothFollow>("MainCamera").widthDamping);
		Assert.Equal(0.27f, floor.sharedMaterial.GetFloat("_Fresnelsize"), 3);
	}

	[Theory]
	[InlineData(3, "GlobalFloorTextured")]
	[InlineData(10, "GlobalFloorDoublePad1 GlobalFloorDoublePad2")]
	public void CameraSetupShowsTheLevelsFloor(int level, string floors)
	{
		Play p = new Play("m_levelToLoad=" + level).ToGameplay().Do("wait 2");
		// Exactly the listed floors are active, in this list's order. Level 10 uses both
		// double-pad floors and not the plain one.
		string[] all = { "GlobalFloor", "GlobalFloorTextured", "GlobalFloorDoublePad1", "GlobalFloorDoublePad2" };
		Assert.Equal(floors, string.Join(" ", all.Where(n => Host.FindAny(n).activeInHierarchy)));
	}

	// ObjectShake's Shake and Bounce are empty: block hits and explosions leave the camera where it is.
	[Fact]
	public void ObjectShakeLeavesTheCameraInPlace()
	{
		// The hits on Block1 and then Block13, after the ball is moved to z = 12, must set off an
		// explosion sound, and the camera still ends within 0.01 of where it was.
		Play p = Launched(4);
		Vector3 before = p.Get<Transform>("MainCamera").position;
		Assert.Contains("explosionSfx", Started(p, "hit Ball Block1", "move Ball 0 0.5 12", "hit Ball Block13", "wait 0.5"));
		Near(before, p.Get<Transform>("MainCamera").position);
	}

	[Theory]
	[InlineData(true, true, false)]
	[InlineData(true, false, true)]
	[InlineData(false, false, true)]
	[InlineData(true, true, true)]
	public void FollowPositionCopiesTheChosenAxesOnceEnabled(bool x, bool y, bool z)
	{
		// New objects start at the origin. The follower stays there while the component is
		// disabled, even after the leader moves to (1, 2, 3).
		Play p = new Play().ToMenu();
		GameObject leader = Obj("Leader"), follower = Obj("Follower");
		FollowPosition follow = follower.AddComponent<FollowPosition>();
		follow.m_transformToFollow = leader.transform;
		follow.followX = x;
		follow.followY = y;
		follow.followZ = z;
		p.Do("move Leader 1 2 3", "wait 0.1");
		Near(Vector3.zero, follower.transform.position);
		follow.SetEnabled(true);
		p.Do("wait 0.04");
		// Only the chosen axes are copied. For example, x and y without z gives (1, 2, 0).
		Near(new Vector3(x ? 1 : 0, y ? 2 : 0, z ? 3 : 0), follower.transform.position);
	}

	[Fact]
	public void LookAtTargetTurnsTheMainCamera()
	{
		Play p = new Play().ToGameplay().Do("wait 2");
		Transform camera = p.Get<Transform>("MainCamera");
		GameObject target = Obj("LookTarget");
		// The target is 5 to the side and 5 ahead at the same height, so the camera should turn to
		// yaw atan2(5, 5) = 45° with no pitch.
		target.transform.position = camera.position + new Vector3(5, 0, 5);
		Obj("Looker").AddComponent<LookAtTarget>().m_target = target.transform;
		p.Do("wait 0.04");
		Near(new Vector3(0, 45, 0), camera.eulerAngles);
	}

	// The light keeps the Android intensity; each level start turns its colour to a random hue of the same saturation and value.
	[Fact]
	public void LightGetsARandomHuePerLevel()
	{
		Play p = new Play("m_levelToLoad=3").ToGameplay().Do("wait 1");
		Light light = p.Get<Light>("Main Light");
		Color first = light.color;
		// Intensity 0.8 is kept from the start of play.
		Assert.Equal(0.8f, light.intensity, 3);
		p.Do("tap FinishLevelDebugButton", "wait 3.1", "tap LevelContinueButton", "wait 3");
		foreach (Color c in new[] { first, light.color })
		{
			// A maximum of 1 and a minimum of 0.8 mean HSV value 1 and saturation (1 - 0.8) / 1 =
			// 0.2 for both colours, whatever the hue.
			Assert.Equal(1f, Mathf.Max(c.r, Mathf.Max(c.g, c.b)), 3);
			Assert.Equal(0.8f, Mathf.Min(c.r, Mathf.Min(c.g, c.b)), 3);
		}
		// The first level's colour must not be (1, 0.9, 0.8), and the next level's must differ
		// from it.
		Assert.NotEqual(new Color(1f, 0.9f, 0.8f), first);
		Assert.NotEqual(first, light.color);
	}

	// ---- developer and platform tools

	[Fact]
	public void DevSettingsSlidersSetTheLightAndEachTheirOwnText()
	{
		// Every field the script reads is filled with hand-built objects, and the scrollbars are
		// set to 0.5, 1 and 0.2 before any handler runs.
		Play p = new Play().ToGameplay();
		GameObject dev = Obj("DevSettings");
		Temp_onDevSettingsScript s = dev.AddComponent<Temp_onDevSettingsScript>();
		s.m_light = Host.FindAny("Main Light");
		s.m_lightIntenText = Obj("IntenText", typeof(GUIText)).GetComponent<GUIText>();
		s.m_lightShadowText = Obj("ShadowText", typeof(GUIText)).GetComponent<GUIText>();
		s.m_blocksS = Obj("BlocksSText", typeof(GUIText)).GetComponent<GUIText>();
		(s.m_lightIntenScrollBar = Obj("IntenBar", typeof(tk2dUIScrollbar))).GetComponent<tk2dUIScrollbar>().Value = 0.5f;
		(s.m_lightShadowScrollBar = Obj("ShadowBar", typeof(tk2dUIScrollbar))).GetComponent<tk2dUIScrollbar>().Value = 1f;
		(s.m_blocksS_slider = Obj("BlocksSBar", typeof(tk2dUIScrollbar))).GetComponent<tk2dUIScrollbar>().Value = 0.2f;
		// SendMessage calls each handler by name on the object's components. Expected results:
		// light intensity 1.1, shadow strength 0.8, and "51" in the blocks text.
		dev.SendMessage("OnSliderChange_LightInten");
		dev.SendMessage("OnSliderChange_LightShadow");
		dev.SendMessage("OnSliderChange_blockS");
		Light light = p.Get<Light>("Main Light");
		Assert.Equal(1.1f, light.intensity, 3);
		Assert.Equal(0.8f, light.shadowStrength, 3);
		Assert.Equal(1.1f, float.Parse(s.m_lightIntenText.text, CultureInfo.InvariantCulture), 3);
		Assert.Equal(0.8f, float.Parse(s.m_lightShadowText.text, CultureInfo.InvariantCulture), 3);
		Assert.Equal(51f, float.Parse(s.m_blocksS.text, CultureInfo.InvariantCulture), 3);
	}

	[Theory]
	[InlineData(typeof(GUIText), "30.00 FPS / 30")]
	[InlineData(typeof(tk2dTextMesh), "30.00 FPS")]
	public void HudFpsShowsTheFrameRateEachHalfSecond(Type text, string shown)
	{
		// At 0.4 s the label has not been written yet. By 0.6 s it has. The GUIText form adds " /
		// 30" after the FPS figure.
		Play p = new Play().ToGameplay();
		Obj("FpsLabel", text, typeof(HUDFPS));
		p.Do("wait 0.4");
		Assert.DoesNotContain("FpsLabel", p.Look());
		p.Do("wait 0.2");
		Assert.Contains("FpsLabel: " + shown, p.Look());
	}

	[Fact]
	public void CustomCursorMovesWithTheJoystickWithinTheScreen()
	{
		Play p = new Play().ToGameplay();
		GameObject image = Obj("CursorImage");
		Obj("Cursor").AddComponent<CustomCursor>().m_customCursorImage = image;
		// Axis (1, -0.5): after 0.1 s the cursor must sit on the line y = -x/2 with x between 100
		// and 150.
		Host.SetAxis("Joy X", 1);
		Host.SetAxis("Joy Y", -0.5f);
		p.Do("wait 0.1");
		Vector3 at = image.transform.position;
		Assert.True(at.x >= 100 && at.x <= 150 && at.y == -at.x / 2, "cursor at " + at);
		// One more second would carry it further, but it is held at (640, -360).
		p.Do("wait 1");
		Near(new Vector3(640, -360, 0), image.transform.position);
	}

	[Theory]
	[InlineData(1280, 720, false, true, false, true, 30, 0)]
	[InlineData(720, 1280, false, true, false, true, 0, 0)]
	[InlineData(720, 1280, true, false, false, true, 30, 0)]
	[InlineData(1280, 720, false, false, true, false, 0, 30)]
	public void MoveOnStandaloneShiftsByPlatformAndOrientation(int w, int h, bool horizontal, bool vertical, bool android, bool anchor, float offsetY, float y)
	{
		// Each row gives a screen, the flags and the expected anchor offset and y. With m_y at 30,
		// that offset ends up either in the anchor's pixel offset or in the transform's y.
		Play p = new Play().ToMenu().Do("screen " + w + " " + h);
		GameObject go = Obj("Moved", typeof(tk2dCameraAnchor));
		MoveOnStandalone move = go.AddComponent<MoveOnStandalone>();
		move.m_moveOnMobileHorizontal = horizontal;
		move.m_moveOnMobileVertical = vertical;
		move.m_moveOnAndroid = android;
		move.m_updateCameraAnchorScriptPosition = anchor;
		move.m_y = 30;
		p.Do("wait 0.1");
		Assert.Equal(offsetY, go.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y);
		Assert.Equal(y, go.transform.position.y);
	}

	[Theory]
	[InlineData(true, false, false, false, false)]
	[InlineData(false, true, false, false, false)]
	[InlineData(false, false, true, true, true)]
	public void DisableOnStandaloneSetsTheObjectOnWake(bool enableOnStandalone, bool disableOnAndroid, bool disableCollider, bool active, bool colliderEnabled)
	{
		// The Play is built only to reset and start the game; the object under test is built apart
		// from the scene.
		new Play().ToMenu();
		GameObject go = Obj("PlatformThing", typeof(BoxCollider));
		// The object stays inactive until its fields are set, so the wake-time code runs at
		// SetActive(true) with the chosen flags.
		go.SetActive(false);
		go.GetComponent<BoxCollider>().enabled = false;
		DisableOnStandalone d = go.AddComponent<DisableOnStandalone>();
		d.m_enableOnStandalone = enableOnStandalone;
		d.m_disableOnAndroid = disableOnAndroid;
		d.m_disableColliderOnStandalone = disableCollider;
		go.SetActive(true);
		Assert.Equal(active, go.activeSelf);
		Assert.Equal(colliderEnabled, go.GetComponent<BoxCollider>().enabled);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void IntroWhooshPlaysOnTheFirstMenuOnlyWhenSoundsAreOn(int on, bool plays)
	{
		// With sounds on, IntroSound plays on the first menu.
		Play p = new Play("s_soundsEnabled=" + on).ToMenu();
		Assert.Equal(plays, p.Get<AudioSource>("IntroSound").isPlaying);
		// Exiting from the pause menu returns to the menu scene, and the intro must not play a
		// second time.
		p.ToGameplay().Do("wait 1", "tap PauseButton", "tap PauseExitButton", "wait 8");
		Assert.Contains("MenuSceneNew_v2", p.Look());
		Assert.False(p.Get<AudioSource>("IntroSound").isPlaying);
	}
}
