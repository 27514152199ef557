using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Level mechanisms: the scripted actions and the level scripts that the start builds into the placeholder levels
// (example/LevelMechanisms.cs, the README's table), started from the menu and driven with the start's commands.
public class MechanismTests
{
	// Campaign level n loaded (levels 13 and up have no tutorial).
	static Play Level(int n, params string[] prefs) { return new Play(new[] { "m_levelToLoad=" + n }.Concat(prefs).ToArray()).ToGameplay(); }
	// The first launch of the ball: the level's scripted-action timers start with it.
	static Play Launch(Play p) { return p.Do("wait 0.5", "touch Began 640 360 2", "wait 0.1"); }
	/// <summary>
	/// The scripted timers and triggers start with this first launch.
	/// </summary>
	static Play Launched(int n) { return Launch(Level(n)); }

	static Vector3 Pos(string name) { return Host.FindAny(name).transform.position; }
	static Vector3 Vel(string name) { return Host.FindAny(name).GetComponent<Rigidbody>().velocity; }
	/// <summary>
	/// An active object's Look line begins "name active"; an inactive one's "name inactive" does
	/// not match.
	/// </summary>
	static bool Shown(Play p, string name) { return p.Look(name).StartsWith(name + " active"); }

	// ---- Scripted actions: triggers (level 13) ----

	[Theory]
	[InlineData("LampTwoBlocks", "hit Ball Block1", "hit Ball Block2")]
	[InlineData("LampBlock3", "hit Ball Block1", "hit Ball Block3")]
	[InlineData("LampGate", "enter Ball pad_", "enter Ball Gate")]
	[InlineData("LampSwitch", "hit Ball wallRight", "hit Ball Switch")]
	[InlineData("LampTimer", "wait 2.5", "wait 0.6")]
	public void EachTriggerRunsItsActionsOnItsOwnEventOnly(string lamp, string other, string own)
	{
		// The other event comes first and must leave the lamp off. For LampTimer the lamp is still
		// off about 2.7 s after the launch and on by 3.4 s.
		Play p = Launched(13).Do(other, "wait 0.1");
		Assert.False(Shown(p, lamp));
		p.Do(own, "wait 0.1");
		Assert.True(Shown(p, lamp));
	}

	// ---- Scripted actions: actions (level 14) ----

	[Theory]
	[InlineData("ZoneLampOn", "LampOn", true)]
	[InlineData("ZoneLampOff", "LampOff", false)]
	public void EnableAndDisableActionsSwitchTheObject(string zone, string lamp, bool after)
	{
		Play p = Launched(14);
		// Before the zone, the lamp is in the opposite state.
		Assert.Equal(!after, Shown(p, lamp));
		p.Do("enter Ball " + zone, "wait 0.1");
		Assert.Equal(after, Shown(p, lamp));
	}

	// The crate's move waits its delay, takes its time, and, meant once, does not run again.
	[Fact]
	public void MoveByActionMovesTheObjectAfterItsDelayOnce()
	{
		// The crate has not moved by 0.4 s, is under way at 1.0 s and reaches 12 by 1.6 s; the
		// second entry moves it no more.
		Play p = Launched(14).Do("enter Ball ZoneCrate", "wait 0.4");
		Assert.Equal(16, Pos("Crate").z, 3);
		p.Do("wait 0.6");
		Assert.InRange(Pos("Crate").z, 13, 15.9f);
		p.Do("wait 0.6");
		Assert.Equal(12, Pos("Crate").z, 3);
		p.Do("enter Ball ZoneCrate", "wait 2");
		Assert.Equal(12, Pos("Crate").z, 3);
	}

	[Fact]
	public void RotateByActionTurnsTheObject()
	{
		Launched(14).Do("enter Ball ZoneWheel", "wait 0.7");
		Assert.Equal(90, Host.FindAny("Wheel").transform.eulerAngles.y, 2);
	}

	// Each slider may go 2 further only while it ends inside its bounds, read in its own space: once, then no more.
	[Theory]
	[InlineData("SliderWorld")]
	[InlineData("SliderSelf")]
	public void ConditionalMoveStaysInsideItsBounds(string slider)
	{
		string enter = "enter Ball Zone" + slider;
		// There are three entries 0.3 s apart; the moves that would leave the bounds are skipped,
		// so the slider ends at 16.
		Launched(14).Do(enter, "wait 0.3", enter, "wait 0.3", enter, "wait 0.3");
		Assert.Equal(16, Pos(slider).z, 3);
	}

	[Fact]
	public void RandomMoveGoesSomewhereInsideTheBounds()
	{
		Launched(14).Do("enter Ball ZoneDrift", "wait 0.3");
		Vector3 at = Pos("Drifter");
		// Landing on (8, 0.5, 16) fails; the drifter must stay within x -10 to 10 and z 14 to 17.
		Assert.NotEqual(new Vector3(8, 0.5f, 16), at);
		Assert.InRange(at.x, -10, 10);
		Assert.InRange(at.z, 14, 17);
	}

	// ---- Scripted actions: the rules they rest on (level 15) ----

	[Fact]
	public void ATriggerWaitsItsDelayBeforeItCanFireAgain()
	{
		// The Stepper steps by 1 from 15. The second entry, 1 s after the first, falls within the
		// delay and is dropped; the third, 2.1 s later, steps it to 17.
		Play p = Launched(15).Do("enter Ball ZoneStep", "wait 1", "enter Ball ZoneStep", "wait 1.1");
		Assert.Equal(16, Pos("Stepper").z, 3);
		p.Do("enter Ball ZoneStep", "wait 0.3");
		Assert.Equal(17, Pos("Stepper").z, 3);
	}

	[Fact]
	public void AMoveStillRunningIsNotQueuedAgain()
	{
		// The second entry comes while the move still runs and is dropped, so there is one step
		// only.
		Launched(15).Do("enter Ball ZoneSlowCrate", "wait 0.3", "enter Ball ZoneSlowCrate", "wait 1.2");
		Assert.Equal(17, Pos("SlowCrate").z, 3);
	}

	// Nothing counts before the first launch; then the timer fires each interval (at once too, if it starts immediately; not again within its delay).
	[Theory]
	[InlineData("TimerCrate", 15, 17)]
	[InlineData("TimerCrateNow", 16, 18)]
	[InlineData("TimerCrateDelayed", 15, 16)]
	public void TimersAndTriggersStartWithTheFirstLaunch(string crate, float atStart, float later)
	{
		// Before any launch, neither the 2.5 s nor the zone entry moves anything from 15.
		Play p = Level(15).Do("wait 2.5", "enter Ball ZoneStep", "wait 0.1");
		Assert.Equal(15, Pos(crate).z, 3);
		Assert.Equal(15, Pos("Stepper").z, 3);
		// From the launch on the crates count, and the Stepper takes one step from the later
		// entry.
		p.Do("touch Began 640 360 2", "wait 0.5");
		Assert.Equal(atStart, Pos(crate).z, 3);
		p.Do("wait 2", "enter Ball ZoneStep", "wait 0.3");
		Assert.Equal(later, Pos(crate).z, 3);
		Assert.Equal(16, Pos("Stepper").z, 3);
	}

	[Fact]
	public void DefaultActionsStartAndStopTheObjectsMechanism()
	{
		Play p = Launched(15).Do("wait 0.2");
		// Until its go zone, the obstacle stands at x 8.
		Assert.Equal(8, Pos("Obstacle").x);
		p.Do("enter Ball ZoneObstacleGo", "wait 0.2");
		float x = Pos("Obstacle").x;
		Assert.NotEqual(8, x);
		p.Do("enter Ball ZoneObstacleStop", "wait 0.1");
		// The position is read after the stop zone; 0.2 s later the obstacle must not have moved.
		x = Pos("Obstacle").x;
		p.Do("wait 0.2");
		Assert.Equal(x, Pos("Obstacle").x);
	}

	// ---- The level scripts ----

	// Level 17: IN leads to OUT, not back; both ends of the two-way teleport lead to the other.
	[Theory]
	[InlineData("TeleportIN", "TeleportOUT", 10, 10)]
	[InlineData("WarpA", "WarpB", 10, -10)]
	public void TeleportMovesTheBallFromAnInToAnOut(string into, string outOf, float outX, float backX)
	{
		// The ball lands exactly on the out end.
		Play p = Launched(17).Do("enter Ball " + into);
		Assert.Equal(Pos(outOf), Pos("Ball"));
		Assert.Equal(outX, Pos("Ball").x);
		// Entering OUT after IN leaves the ball at 10; the two-way warp brings it back to -10.
		p.Do("wait 0.2", "enter Ball " + outOf);
		Assert.Equal(backX, Pos("Ball").x);
	}

	[Fact]
	public void TeleportSwitchedOffByItsZoneLetsTheBallThrough()
	{
		// With the teleport off, the ball stays where it was moved.
		Launched(17).Do("enter Ball ZoneTeleportOff", "wait 0.2", "move Ball -10 0.5 -2", "enter Ball TeleportIN");
		Assert.Equal(new Vector3(-10, 0.5f, -2), Pos("Ball"));
	}

	[Fact]
	public void TeleportBlocksMovesABlockAcrossOncePerThreeSeconds()
	{
		// Block1 comes out of PortalA at (11, 0.5, 6).
		Play p = Launched(17).Do("enter Ball PortalA", "enter Block1 PortalA");
		Assert.Equal(new Vector3(0, 0.5f, -7), Pos("Ball"));
		Assert.Equal(new Vector3(11, 0.5f, 6), Pos("Block1"));
		// 1 s later PortalB does not take the block; 3.1 s after the first crossing it does.
		p.Do("wait 1", "enter Block1 PortalB");
		Assert.Equal(11, Pos("Block1").x);
		p.Do("wait 2.1", "enter Block1 PortalB");
		Assert.Equal(-11, Pos("Block1").x);
	}

	[Fact]
	public void SwitchFlashesColoursAndSqueezesWhenTheBallHitsIt()
	{
		Play p = Launched(13);
		GameObject sw = Host.FindAny("Switch");
		// When idle, the switch is not white.
		Assert.NotEqual(Color.white, sw.GetComponent<Renderer>().material.color);
		p.Do("hit Ball Switch", "wait 0.2");
		// The switch is squeezed to 0.9 at 0.2 s after the hit and is back to 1 by 1.1 s.
		Assert.Equal(0.9f, sw.transform.localScale.x, 3);
		p.Do("wait 0.9");
		Assert.Equal(1, sw.transform.localScale.x, 3);
	}

	// While it is switching (1.1 s) and after its default action is finished, a switch ignores the ball.
	[Fact]
	public void SwitchIgnoresTheBallWhileSwitchingAndWhenFinished()
	{
		// The hits come at 0, 0.5 and 1.2 s; the second falls inside the 1.1 s of switching and is
		// ignored.
		Play p = Launched(13).Do("hit Ball Switch", "wait 0.5", "hit Ball Switch", "wait 0.7", "hit Ball Switch", "wait 0.3");
		Assert.Equal(2, Pos("SwitchCrate").z, 3);
		// After ZoneSwitchOff finishes its default action, a hit no longer moves the crate.
		p.Do("enter Ball ZoneSwitchOff", "wait 1.2", "hit Ball Switch", "wait 0.3");
		Assert.Equal(2, Pos("SwitchCrate").z, 3);
	}

	// Level 18: the zone takes the support away; the piston crushes the block it falls on, landing on the floor throws the blocks up, and it goes back up.
	[Fact]
	public void GiantPistonCrushesBlocksShakesTheLevelAndReturns()
	{
		Play p = Launched(18).Do("enter Ball ZonePistonDrop", "wait 0.1");
		Assert.False(Shown(p, "PistonSupport"));
		// The piston is placed on Block12; the floor hit throws Block2 up at over 10 units a
		// second.
		p.Do("move Piston 0 1 12", "hit Piston Block12", "hit Piston Floor", "wait 0.1");
		Assert.True(Vel("Block2").y > 10);
		p.Do("wait 3");
		Assert.False(Shown(p, "Block12"));
		// 3 s later the crushed block is gone, the piston is back at (0, 8, 14) and the support
		// shows again.
		Assert.Equal(new Vector3(0, 8, 14), Pos("Piston"));
		Assert.True(Shown(p, "PistonSupport"));
	}

	[Fact]
	public void GiantPistonShakesOnlyOnceUntilItIsBack()
	{
		Play p = Launched(18).Do("hit Piston Floor", "wait 0.1");
		float y = Vel("Block2").y;
		// The second floor hit, at 2.5 s, comes before the piston is back and throws nothing; the
		// third, at 3.1 s, does.
		p.Do("wait 2.4", "hit Piston Floor", "wait 0.1");
		Assert.Equal(y, Vel("Block2").y);
		p.Do("wait 0.5", "hit Piston Floor", "wait 0.1");
		Assert.True(Vel("Block2").y > y);
	}

	[Theory]
	[InlineData("ZoneGravityLeft", -8, 0)]
	[InlineData("ZoneGravityToggle", 8, -19)]
	public void GravityChangerSetsTheGravityAndSwitchesItBack(string zone, float x, float endY)
	{
		// ZoneGravityLeft keeps (-8, 0, 0) on its second entry; the toggle goes from (8, 0, 0) to
		// (0, -19, 0).
		Play p = Launched(18).Do("enter Ball " + zone, "wait 0.1");
		Assert.Equal(new Vector3(x, 0, 0), Physics.gravity);
		p.Do("enter Ball " + zone, "wait 0.1");
		Assert.Equal(endY == 0 ? new Vector3(x, 0, 0) : new Vector3(0, endY, 0), Physics.gravity);
	}

	// Level 19: the belt lays segments along its length between its two ends and runs them along, each wrapping round at the far end.
	[Fact]
	public void ConveyorBeltLaysSegmentsAndRunsThem()
	{
		Play p = Level(19).Do("wait 0.1");
		// There are six segments between ends at x -5 and 5; the object named Segment stays
		// hidden.
		Transform[] segments = Host.FindAny("Belt").GetComponentsInChildren<ConveyorBeliSegmentScript>().Select(s => s.transform).ToArray();
		Assert.Equal(6, segments.Length);
		Assert.False(Shown(p, "Segment"));
		Assert.Equal(-5, Pos("BeltEnd1").x);
		Assert.Equal(5, Pos("BeltEnd2").x);
		float x = segments[0].position.x;
		p.Do("wait 1");
		// A segment runs about 1.25 units a second; the last one lies in the near half, between x
		// -5 and 0.
		Assert.Equal(x + 1.25f, segments[0].position.x, 1);
		Assert.InRange(segments[5].position.x, -5, 0);
	}

	// The dropper holds its blocks hidden and frozen, carries them along as it moves, and once started drops one each spawning delay.
	[Fact]
	public void BlocksDropperDropsItsBlocksOneByOne()
	{
		Play p = Launched(19);
		Assert.False(Shown(p, "Dropped1") || Shown(p, "Dropped2"));
		// Dropping starts with Dropped1 only, at a velocity of (0, 2, 0).
		p.Do("enter Ball ZoneDropper", "wait 0.2");
		Assert.True(Shown(p, "Dropped1"));
		Assert.Equal(new Vector3(0, 2, 0), Vel("Dropped1"));
		Assert.False(Shown(p, "Dropped2"));
		// Dropped2 drops at the dropper's new place (4, 3, 14); Dropped1 stays where it was.
		p.Do("move Dropper 4 3 14", "wait 1");
		Assert.True(Shown(p, "Dropped2"));
		Assert.Equal(new Vector3(4, 3, 14), Pos("Dropped2"));
		Assert.Equal(new Vector3(0, 3, 14), Pos("Dropped1"));
	}

	// A dropped block's flash lights up while the block moves and fades once it stands.
	[Fact]
	public void MovableObjectFlashFollowsTheBlocksMovement()
	{
		Launched(19).Do("enter Ball ZoneDropper", "wait 1.5");
		Renderer flash = Host.FindAny("DroppedFlash1").GetComponent<Renderer>();
		Assert.True(flash.enabled);
		float lit = flash.material.color.a;
		// While the block moves, the flash's alpha is above 0.01 and at most 12/255.
		Assert.InRange(lit, 0.01f, 2 * 6 / 255f);
		// Stopped by hand, the block stands, and after 3.5 s the flash is under half its lit
		// alpha.
		Host.FindAny("Dropped1").GetComponent<Rigidbody>().velocity = Vector3.zero;
		Host.Run(3.5f);
		Assert.True(flash.material.color.a < lit / 2);
	}

	// All the level's blocks, the blocks under a parent, or one block change to concrete, and back when finished (also after the end zone came first).
	[Theory]
	[InlineData("All", true, true)]
	[InlineData("Row1", true, false)]
	[InlineData("Block3", false, false)]
	public void BlocksTypeChangerChangesBlocksAndBack(string changer, bool row1Changes, bool row2Changes)
	{
		// The end zone is entered first, so an end before the start must not stop the later
		// change. "All" changes both rows, "Row1" only row 1 and "Block3" only Block3.
		Play p = Launched(19).Do("enter Ball ZoneConcrete" + changer + "End", "wait 0.6", "enter Ball ZoneConcrete" + changer, "wait 0.6");
		Func<string, bool> concrete = n => p.Get<BlockControl>(n).GetBlockType() == BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE;
		Assert.True(concrete("Block3"));
		Assert.Equal(row1Changes, concrete("Block1"));
		Assert.Equal(row2Changes, concrete("Block6"));
		// The end zone turns every changed block back.
		p.Do("enter Ball ZoneConcrete" + changer + "End", "wait 0.6");
		Assert.False(concrete("Block3") || concrete("Block1") || concrete("Block6"));
	}

	// Level 20.
	[Fact]
	public void BouncyWallBoostsTheBallForAMomentAndBounces()
	{
		Play p = Launched(20).Do("wait 0.3");
		float speed = Vel("Ball").magnitude;
		// The hit pushes the wall off x 11 and plays its sound.
		p.Do("hit Ball BouncyWall", "wait 0.05");
		Assert.NotEqual(11, Pos("BouncyWall").x);
		Assert.True(p.Get<AudioSource>("BouncyWall").isPlaying);
		p.Do("wait 0.05");
		// 0.1 s after the hit, the ball runs at over 1.5 times its speed.
		Assert.True(Vel("Ball").magnitude > speed * 1.5f);
		p.Do("wait 0.6");
		// 0.7 s after the hit, the speed is back within 10% and the wall is back at (11, 1, 0).
		Assert.InRange(Vel("Ball").magnitude, speed * 0.9f, speed * 1.1f);
		Assert.Equal(new Vector3(11, 1, 0), Pos("BouncyWall"));
	}

	// Emergency: the main light dims and the rotating beacons light up; when finished, back to normal and the beacons off.
	[Fact]
	public void EmergencyLightsDimTheLevelAndTurnTheBeacons()
	{
		Play p = Launched(20);
		Light main = p.Get<Light>("Main Light");
		Assert.False(Shown(p, "Beacon1"));
		p.Do("enter Ball ZoneAlarm", "wait 3");
		// After 3 s of alarm, the main light is below 0.1 and the beacons burn at 1.5 to 2 and
		// have turned.
		Assert.True(main.intensity < 0.1f);
		Assert.InRange(p.Get<Light>("Beacon1").intensity, 1.5f, 2);
		Assert.NotEqual(Quaternion.identity, Host.FindAny("Beacon1").transform.rotation);
		p.Do("enter Ball ZoneAlarmOff", "wait 3");
		// 3 s after the off zone, the main light is back above 0.75 and the beacons are hidden.
		Assert.True(main.intensity > 0.75f);
		Assert.False(Shown(p, "Beacon1"));
	}

	[Fact]
	public void MoveFromToFromGoesThereAndBack()
	{
		// About 1 s in, the pusher is at its far point 13; 1.1 s later it is back at 16.
		Play p = Launched(20).Do("enter Ball ZonePusher", "wait 1.05", "enter Ball ZonePusher");
		Assert.Equal(13, Pos("Pusher").z, 1);
		p.Do("wait 1.1");
		Assert.Equal(16, Pos("Pusher").z, 1);
	}

	// Level 21: the fan (left) blows Block1 and the launched ball away, the magnet (right) pulls Block5 and the ball in; a ball not launched stays.
	[Theory]
	[InlineData("Block1", 1, -9)]
	[InlineData("Block5", -1, 9)]
	public void FanPushesAndMagnetPullsBlocksAndTheLaunchedBall(string block, int zSign, float ballX)
	{
		// Before the launch the blocks already move towards -x while the ball stays at rest; once
		// launched and placed at either side, the ball also moves towards -x.
		Play p = Level(21).Do("wait 0.3");
		Assert.True(Vel(block).x < 0);
		Assert.Equal(zSign, Math.Sign(Vel(block).z));
		Assert.Equal(Vector3.zero, Vel("Ball"));
		Launch(p).Do("move Ball " + ballX + " 0.5 0", "wait 0.2");
		Assert.True(Vel("Ball").x < 0);
	}

	// Level 23: each obstacle runs its speed a physics step along its axis (x forwards, z backwards) between its borders,
	// wrapping round from the far one to the near one; tracked frame by frame.
	[Theory]
	[InlineData("ObstacleX", 0.1f, 1.2f)]
	[InlineData("ObstacleZ", -0.06f, 1.8f)]
	public void MovingObstacleRunsAlongItsAxisAndWrapsAround(string obstacle, float step, float seconds)
	{
		Play p = Level(23);
		Func<float> along = () => obstacle == "ObstacleX" ? Pos(obstacle).x : Pos(obstacle).z;
		float previous = along();
		// One frame is 0.03 s, so 1.2 s gives 40 frames and 1.8 s gives 60.
		int runs = 0, wraps = 0, frames = (int)(seconds * 30);
		for (int frame = 0; frame < frames; frame++)
		{
			p.Do("wait 0.03");
			float delta = along() - previous;
			previous = along();
			// The borders are ±2.5; one step past them is allowed before the wrap.
			Assert.InRange(previous, -2.5f - Math.Abs(step), 2.5f + Math.Abs(step));
			// A frame may hold up to two steps, so a run moves with the step's sign by at most
			// twice its size; a wrap jumps by over 4, near the 5 of the whole span.
			if (Math.Sign(delta) == Math.Sign(step) && Math.Abs(delta) <= 2 * Math.Abs(step) + 0.001f)
				runs++;
			else if (Math.Abs(delta) > 4)
				wraps++;
		}
		// Every frame is either a run or a wrap. ObstacleX's 40 frames at 0.1 to 0.2 a frame cover
		// 4 to 8 units of the 5 unit span.
		Assert.InRange(wraps, 1, 2);
		Assert.Equal(frames, runs + wraps);
	}

	// Each moving obstacle reports its speed when it changes; the loop plays at the loudest report of the frame and stops when they stand.
	[Fact]
	public void MovingObstaclesSoundAtTheLoudestOfTheFrame()
	{
		// Stopped obstacles report no speed, so the loop is silent.
		Play p = Launched(23).Do("enter Ball ZoneObstaclesStop", "wait 0.2");
		AudioSource loop = p.Get<AudioSource>("DropperMove");
		Assert.False(loop.isPlaying);
		p.Do("enter Ball ZoneObstaclesGo", "wait 0.1");
		Assert.True(loop.isPlaying);
		// Once the obstacles restart, the loop plays at 0.5, the loudest report of the frame.
		Assert.Equal(0.5f, loop.volume, 3);
	}

	// Level 24: a mirrored copy of the pad across the level follows the real pad; finished, the copy goes.
	[Fact]
	public void PadClonerMirrorsThePadAndFollowsIt()
	{
		Play p = Launched(24);
		// The copy stands across the level at z 12 and faces back, turned 180°.
		Assert.Equal(new Vector3(0, 0.5f, 12), Pos("Pad(Clone)"));
		Assert.Equal(180, Host.FindAny("Pad(Clone)").transform.eulerAngles.y, 1);
		p.Do("touch Began 640 360", "touch Moved 740 360", "touch Ended 740 360", "wait 0.1");
		Assert.NotEqual(0, Pos("Pad").x);
		// After a 100 px drag, the copy follows the pad's x.
		Assert.Equal(Pos("Pad").x, Pos("Pad(Clone)").x, 3);
		// Switching the cloner on and then off removes the copy.
		p.Do("enter Ball ZoneClonerOn", "wait 0.1", "enter Ball ZoneClonerOff", "wait 0.1");
		Assert.Null(Host.FindAny("Pad(Clone)"));
	}

	// Level 25.
	[Fact]
	public void PadTranslationMovesThePadSealGapAndBottomBox()
	{
		Play p = Launched(25).Do("enter Ball ZonePadShift", "wait 0.1");
		// The shift moves the pad to z -11, the seal gap to -13 and the out-of-play box to -19,
		// and shows the seal gap.
		Assert.Equal(-11, Pos("Pad").z, 3);
		Assert.Equal(-13, Pos("SealGap").z, 3);
		Assert.Equal(-19, Pos("outsideOfGameplayAreaBoundingBox").z, 3);
		Assert.True(Shown(p, "SealGap"));
	}

	[Fact]
	public void SideWallExplodingElementBlowsUpAndGoes()
	{
		Play p = Launched(25).Do("enter Ball ZoneSideBlast", "wait 0.1");
		GameObject piece = Host.FindAny("SidePiece");
		Assert.True(Shown(p, "SidePieceFX"));
		// The piece's renderer and collider go off at once and its effect shows; 2 s later the
		// piece is gone.
		Assert.False(piece.GetComponent<Renderer>().enabled || piece.GetComponent<Collider>().enabled);
		p.Do("wait 2");
		Assert.False(Shown(p, "SidePiece"));
	}

	// Level 2 (a tutorial level).
	[Fact]
	public void TutorialStepActivatorShowsAndFinishesItsStep()
	{
		Play p = Launched(2);
		// The step text shows only between the two zones.
		Assert.DoesNotContain("SLIDE YOUR FINGER", p.Look());
		p.Do("enter Ball ZoneTutorial", "wait 0.6");
		Assert.Contains("SLIDE YOUR FINGER", p.Look());
		p.Do("enter Ball ZoneTutorialEnd", "wait 0.6");
		Assert.DoesNotContain("SLIDE YOUR FINGER", p.Look());
	}

	// Level 26: the floor block rises when the ball rolls over it and sinks back after its delay.
	[Fact]
	public void FloorBlockObstacleRisesUnderTheBallAndSinksBack()
	{
		Level(26).Do("wait 0.1", "enter Ball FloorBlock", "wait 0.6");
		// The block has risen to y 2 within 0.6 s; 1 s more brings it back to 0.
		Assert.Equal(2, Pos("FloorBlock").y, 3);
		Host.Run(1);
		Assert.Equal(0, Pos("FloorBlock").y, 3);
	}

	[Theory]
	[InlineData("TurnTable", 1)]
	[InlineData("TurnTableBack", -1)]
	public void RotateObjectSpinsAroundTheUpAxis(string table, int sign)
	{
		Play p = Level(26).Do("wait 0.1");
		float y = Host.FindAny(table).transform.eulerAngles.y;
		p.Do("wait 0.5");
		// The change is wrapped into -180 to 180 before the sign is applied: going from 350° to
		// 40° gives (40 − 350 + 540) % 360 − 180 = 50.
		Assert.InRange(sign * ((Host.FindAny(table).transform.eulerAngles.y - y + 540) % 360 - 180), 45, 55);
	}

	// A belt piece runs along the floor and turns down under it at either end.
	[Fact]
	public void MoveOnGamefloorBeltRunsAndTurnsUnderAtTheEnd()
	{
		Play p = Level(26).Do("wait 0.1");
		float x = Pos("BeltPiece").x;
		p.Do("wait 0.5");
		// The piece runs 2.6 to 2.9 units along x in 0.5 s, at floor height 0.5.
		Assert.InRange(Pos("BeltPiece").x - x, 2.6f, 2.9f);
		Assert.Equal(0.5f, Pos("BeltPiece").y, 3);
		// Placed at x 15, past the end, the piece turns down below 0.
		p.Do("move BeltPiece 15 0.5 -3", "wait 0.3");
		Assert.True(Pos("BeltPiece").y < 0);
	}

	[Fact]
	public void IgnoreWallCollisionLetsTheObjectPassTheWalls()
	{
		Play p = Level(26).Do("wait 0.1", "hit Crate wallLeft", "hit Crate Floor", "hit Crate BeltFloor");
		Collider crate = p.Get<Collider>("Crate");
		// After the hits only the wall is ignored; the floor still collides.
		Assert.True(Physics.GetIgnoreCollision(crate, p.Get<Collider>("wallLeft")));
		Assert.False(Physics.GetIgnoreCollision(crate, p.Get<Collider>("Floor")));
		// The position's y and the rotation are frozen.
		Assert.Equal(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation, p.Get<Rigidbody>("Crate").constraints);
	}

	[Fact]
	public void JointOnCollisionFixesTheObjectToTheFirstRotatingFloorItHits()
	{
		Play p = Level(26).Do("wait 0.1", "hit JointCrate Floor");
		// A plain floor adds no joint.
		Assert.DoesNotContain("FixedJoint", p.Look("JointCrate"));
		p.Do("hit JointCrate TurnTable", "hit JointCrate wallLeft");
		GameObject crate = Host.FindAny("JointCrate");
		// There is one joint, to the turntable; the later wall hit adds none.
		Assert.Single(crate.GetComponents<FixedJoint>());
		Assert.Same(p.Get<Rigidbody>("TurnTable"), crate.GetComponent<FixedJoint>().connectedBody);
	}

	// ---- The level environment on every level ----

	// A flash lights up when the ball (the top flash: the walls' igniter) passes, then fades out.
	[Theory]
	[InlineData("wallLeft/wallFlash", "Ball", 70 / 255f, 0.2f)]
	[InlineData("Floor/floorFlash", "Ball", 47.5f / 255f, 0.2f)]
	[InlineData("wallTop/wallTopFlash", "wallsTopFlashIgniter", 0.1f, 0.5f)]
	public void WallsAndFloorFlashLightUpAndFade(string flash, string by, float peak, float rise)
	{
		// The alpha is read rise + 0.03 s after the pass and must be within 0.01 below the peak:
		// 70/255 for the wall and 47.5/255 for the floor.
		Play p = Level(5, "s_qualitySettings=4").Do("wait 0.1", "enter " + by + " " + flash, "wait " + (rise + 0.03f));
		Renderer r = p.Get<Renderer>(flash);
		Assert.InRange(r.material.color.a, peak - 0.01f, peak);
		Assert.True(r.enabled);
		p.Do("wait 4.5");
		// 4.5 s later the flash has faded to 0.
		Assert.Equal(0, r.material.color.a);
	}
}
