using System;
using System.Linq;
using UnityEngine;
using Xunit;
using SAC = ScriptedActionController;
using T = ScriptedActionController.Trigger.triggerEnum;
using A = ScriptedActionController.Action.actionEnum;

// Level mechanisms (issue 7): scripted actions and the level scripts, built into the loaded level as a level designer would.
public class MechanismTests
{
	static int s_id = 5000;

	// Campaign level 5 loaded (no tutorial): Block1..15 in Row1..3, Environment(Clone) with Floor, walls, SealGap.
	static Play Level(params string[] prefs) { return new Play(new[] { "m_levelToLoad=5" }.Concat(prefs).ToArray()).ToGameplay(); }
	// The first launch of the ball: the level's scripted-action timers start with it.
	static Play Launch(Play p) { return p.Do("wait 0.5", "touch Began 640 360 2", "wait 0.1"); }

	// A level object with its ID and renderer, under the level's environment (or parent); a Box has a box collider too.
	static GameObject Make(string name, float x, float y, float z, string tag = null, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = (parent ?? Host.FindAny("Environment(Clone)")).transform;
		go.transform.position = new Vector3(x, y, z);
		go.tag = tag ?? go.tag;
		go.AddComponent<ID>().m_ID = ++s_id;
		go.AddComponent<MeshRenderer>();
		return go;
	}
	static GameObject Box(string name, float x, float y, float z, string tag = null, GameObject parent = null)
	{
		GameObject go = Make(name, x, y, z, tag, parent);
		go.AddComponent<BoxCollider>();
		return go;
	}

	static SAC Script(T kind, float value, GameObject connected, params SAC.Action[] actions)
	{
		SAC sac = Make("Script" + s_id, 0, 0, 0, null, Host.FindAny("ScriptedActions(Clone)")).AddComponent<SAC>();
		sac.trigger = new SAC.Trigger { m_trigger = kind, m_intValue = value, m_connectedGameObject = connected };
		sac.actions = actions;
		return sac;
	}

	static SAC.Action Act(A kind, GameObject target, float x = 0, float y = 0, float z = 0, bool once = true, float time = 0.2f, Space space = Space.World)
	{
		return new SAC.Action { m_action = kind, m_connectedGameObject = target, m_moveRotatateVector3 = new Vector3(x, y, z), m_shouldBeExecutedOnce = once, m_moveRotateDuration = time, m_moveRotateSpace = space };
	}

	// The designer's wiring: each time the ball enters the returned trigger zone, the action runs.
	static string OnEnter(SAC.Action act, float retrigger = 0)
	{
		GameObject zone = Box("Zone" + (s_id + 1), 0, 0, 40);
		Script(T.OnBallEntersTriggerCollider, 0, zone, act).trigger.m_delayBeforeNextTriggerPossible = retrigger;
		return "enter Ball " + zone.name;
	}
	static string OnEnter(A kind, GameObject target) { return OnEnter(Act(kind, target, once: false)); }

	static Vector3 Pos(string name) { return Host.FindAny(name).transform.position; }
	static Vector3 Vel(string name) { return Host.FindAny(name).GetComponent<Rigidbody>().velocity; }
	static bool Shown(Play p, string name) { return p.Look(name).StartsWith(name + " active"); }
	static GameObject Hidden(string name) { GameObject go = Make(name, 0, 0, 30); go.SetActive(false); return go; }

	// ---- Scripted actions: triggers ----

	[Theory]
	[InlineData(T.OnDestroyBlocks, 2, null, "hit Ball Block1", "hit Ball Block2")]
	[InlineData(T.OnDestroyParticularBlock, 0, "Block3", "hit Ball Block1", "hit Ball Block3")]
	[InlineData(T.OnBallEntersTriggerCollider, 0, "Gate", "enter Ball Other", "enter Ball Gate")]
	[InlineData(T.OnSwitchSwitched, 0, "Switch", "hit Ball Other", "hit Ball Switch")]
	[InlineData(T.OnTimePassed, 3, null, "wait 2.5", "wait 0.6")]
	public void EachTriggerRunsItsActionsOnItsOwnEventOnly(T kind, float value, string connected, string other, string own)
	{
		Play p = Level();
		GameObject lamp = Hidden("Lamp");
		Box("Gate", 0, 0.5f, 35);
		Box("Other", 4, 0.5f, 35);
		Box("Switch", 8, 0.5f, 35, "switch").AddComponent<SwitchScript>();
		Script(kind, value, connected == null ? null : Host.FindAny(connected), Act(A.EnableObject, lamp));
		Launch(p).Do(other, "wait 0.1");
		Assert.False(Shown(p, "Lamp"));
		p.Do(own, "wait 0.1");
		Assert.True(Shown(p, "Lamp"));
	}

	// ---- Scripted actions: actions ----

	[Theory]
	[InlineData(A.EnableObject, false)]
	[InlineData(A.DisableObject, true)]
	public void EnableAndDisableActionsSwitchTheObject(A kind, bool before)
	{
		Play p = Level();
		GameObject lamp = Make("Lamp", 0, 0, 30);
		lamp.SetActive(before);
		string enter = OnEnter(kind, lamp);
		Launch(p).Do(enter, "wait 0.1");
		Assert.Equal(!before, Shown(p, "Lamp"));
	}

	[Fact]
	public void MoveByActionMovesTheObjectAfterItsDelay()
	{
		Play p = Level();
		SAC.Action move = Act(A.MoveObjectBy, Make("Crate", 0, 0.5f, 20), z: -4, time: 1);
		move.m_actionInitializationDelay = 0.5f;
		string enter = OnEnter(move);
		Launch(p).Do(enter, "wait 0.4");
		Assert.Equal(20, Pos("Crate").z, 3);
		p.Do("wait 0.6");
		Assert.InRange(Pos("Crate").z, 17, 19.9f);
		p.Do("wait 0.6");
		Assert.Equal(16, Pos("Crate").z, 3);
	}

	[Fact]
	public void RotateByActionTurnsTheObject()
	{
		Play p = Level();
		string enter = OnEnter(Act(A.RotateObjectBy, Make("Crate", 0, 0.5f, 20), y: 90, time: 0.5f));
		Launch(p).Do(enter, "wait 0.7");
		Assert.Equal(90, Host.FindAny("Crate").transform.eulerAngles.y, 2);
	}

	// A conditional move runs only while it ends inside the bounds, read in its own space (the rail lies at z 5).
	[Theory]
	[InlineData(Space.World, 5)]
	[InlineData(Space.Self, 7)]
	public void ConditionalMoveStaysInsideItsBounds(Space space, float endZ)
	{
		Play p = Level();
		GameObject slider = Make("Slider", 0, 0.5f, 5, null, Make("Rail", 0, 0, 5));
		SAC.Action move = Act(A.MoveObjectBy, slider, z: 2, once: false, time: 0.1f, space: space);
		move.m_conditionalMovement = true;
		move.m_positionConditionMinVector3 = new Vector3(-1, -1, -1);
		move.m_positionConditionMaxVector3 = new Vector3(1, 1, 3);
		string enter = OnEnter(move);
		Launch(p).Do(enter, "wait 0.3", enter, "wait 0.3", enter, "wait 0.3");
		Assert.Equal(endZ, Pos("Slider").z, 3);
	}

	[Fact]
	public void RandomMoveGoesSomewhereInsideTheBounds()
	{
		Play p = Level();
		SAC.Action move = Act(A.MoveObjectBy, Make("Crate", 10, 0.5f, 10), time: 0.1f);
		move.m_conditionalMovement = move.m_moveToRandomPosition = true;
		move.m_positionConditionMinVector3 = new Vector3(-3, 0.5f, 20);
		move.m_positionConditionMaxVector3 = new Vector3(3, 0.5f, 24);
		string enter = OnEnter(move);
		Launch(p).Do(enter, "wait 0.3");
		Vector3 at = Pos("Crate");
		Assert.InRange(at.x, -3, 3);
		Assert.InRange(at.z, 20, 24);
	}

	[Theory]
	[InlineData(A.InitObjectsDefaultAction, false, true)]
	[InlineData(A.FinishObjectsDefaultAction, true, false)]
	public void DefaultActionsStartAndStopTheObjectsMechanism(A kind, bool runningBefore, bool runningAfter)
	{
		Play p = Level();
		GameObject obstacle = Box("Obstacle", 0, 0.5f, 20);
		obstacle.AddComponent<MovingObstacleScript>().m_enabled = runningBefore;
		string enter = OnEnter(kind, obstacle);
		Launch(p).Do(enter, "wait 0.1");
		float x = Pos("Obstacle").x;
		p.Do("wait 0.2");
		Assert.Equal(runningAfter, Pos("Obstacle").x != x);
	}

	// ---- Scripted actions: the rules they rest on ----

	[Theory]
	[InlineData(true, 2)]
	[InlineData(false, 6)]
	public void AnActionMeantOnceRunsOnTheFirstTriggerOnly(bool once, float endZ)
	{
		Play p = Level();
		string enter = OnEnter(Act(A.MoveObjectBy, Make("Crate", 0, 0.5f, 0), z: 2, once: once, time: 0.1f));
		Launch(p).Do(enter, "wait 0.3", enter, "wait 0.3", enter, "wait 0.3");
		Assert.Equal(endZ, Pos("Crate").z, 3);
	}

	[Fact]
	public void ATriggerWaitsItsDelayBeforeItCanFireAgain()
	{
		Play p = Level();
		string enter = OnEnter(Act(A.MoveObjectBy, Make("Crate", 0, 0.5f, 0), z: 1, once: false, time: 0.1f), 2);
		Launch(p).Do(enter, "wait 1", enter, "wait 1.1");
		Assert.Equal(1, Pos("Crate").z, 3);
		p.Do(enter, "wait 0.3");
		Assert.Equal(2, Pos("Crate").z, 3);
	}

	[Fact]
	public void AMoveStillRunningIsNotQueuedAgain()
	{
		Play p = Level();
		string enter = OnEnter(Act(A.MoveObjectBy, Make("Crate", 0, 0.5f, 0), z: 2, once: false, time: 1));
		Launch(p).Do(enter, "wait 0.3", enter, "wait 1.2");
		Assert.Equal(2, Pos("Crate").z, 3);
	}

	// Nothing counts before the first launch; then the timer fires each interval (at once too, if it starts immediately).
	[Theory]
	[InlineData(false, 0, 2)]
	[InlineData(true, 1, 3)]
	public void TimersAndTriggersStartWithTheFirstLaunch(bool immediate, float atStart, float later)
	{
		Play p = Level();
		SAC timer = Script(T.OnTimePassed, 1, null, Act(A.MoveObjectBy, Make("Crate", 0, 0.5f, 0), z: 1, once: false, time: 0.1f));
		timer.trigger.m_startImmediate = immediate;
		string enter = OnEnter(A.EnableObject, Hidden("Lamp"));
		p.Do("wait 2.5", enter, "wait 0.1");
		Assert.Equal(0, Pos("Crate").z, 3);
		Assert.False(Shown(p, "Lamp"));
		p.Do("touch Began 640 360 2", "wait 0.5");
		Assert.Equal(atStart, Pos("Crate").z, 3);
		p.Do("wait 2", enter, "wait 0.1");
		Assert.Equal(later, Pos("Crate").z, 3);
		Assert.True(Shown(p, "Lamp"));
	}

	// The level's scripted actions are copied from the level prefab apart from its blocks: their connected objects are re-pointed to the level's copies by ID.
	[Fact]
	public void ConnectedObjectsArePointedAtTheLevelsCopiesByID()
	{
		Play p = new Play("m_levelToLoad=5");
		GameplayScene.RegisterLevelPrefabs();
		GameObject prefab = (GameObject)Resources.Load("Levels/Full/Level05", typeof(GameObject));
		Host.MakePrefab(() =>
		{
			GameObject lamp = Make("Lamp", 0, 0, 30, null, prefab.transform.GetChild(1).gameObject);
			lamp.SetActive(false);
			GameObject block3 = prefab.GetComponentsInChildren<BlockControl>().First(b => b.name == "Block3").gameObject;
			SAC sac = Make("LampScript", 0, 0, 0, null, prefab.transform.GetChild(2).gameObject).AddComponent<SAC>();
			sac.trigger = new SAC.Trigger { m_trigger = T.OnDestroyParticularBlock, m_connectedGameObject = block3 };
			sac.actions = new[] { Act(A.EnableObject, lamp) };
			return prefab;
		});
		Launch(p.ToGameplay()).Do("hit Ball Block3", "wait 0.1");
		Assert.True(Shown(p, "Lamp"));
	}

	// ---- The level scripts ----

	[Theory]
	[InlineData(false, 6)]
	[InlineData(true, -6)]
	public void TeleportMovesTheBallFromAnInToAnOut(bool both, float backX)
	{
		Play p = Level();
		GameObject teleport = Make("Teleport", 0, 0.5f, 0);
		Box("IN", -6, 0.5f, 0, null, teleport);
		Box("OUT", 6, 0.5f, 2, null, teleport);
		teleport.AddComponent<TeleportScript>().m_bothDirectionTeleport = both;
		Launch(p).Do("enter Ball IN");
		Assert.Equal(new Vector3(6, 0.5f, 2), Pos("Ball"));
		p.Do("wait 0.2", "enter Ball OUT");
		Assert.Equal(backX, Pos("Ball").x);
	}

	[Fact]
	public void TeleportBlocksMovesABlockAcrossOncePerThreeSeconds()
	{
		Play p = Level();
		GameObject portal = Make("BlockPortal", 0, 0.5f, 6);
		Box("PortalA", -8, 0.5f, 6, null, portal);
		Box("PortalB", 8, 0.5f, 6, null, portal);
		portal.AddComponent<TeleportBlocksScript>();
		Launch(p).Do("enter Ball PortalA", "enter Block1 PortalA");
		Assert.Equal(new Vector3(0, 0.5f, -7), Pos("Ball"));
		Assert.Equal(new Vector3(8, 0.5f, 6), Pos("Block1"));
		p.Do("wait 1", "enter Block1 PortalB");
		Assert.Equal(8, Pos("Block1").x);
		p.Do("wait 2.1", "enter Block1 PortalB");
		Assert.Equal(-8, Pos("Block1").x);
	}

	[Fact]
	public void SwitchFlashesColoursAndSqueezesWhenTheBallHitsIt()
	{
		Play p = Level();
		GameObject sw = Box("Switch", 8, 0.5f, 0, "switch");
		sw.AddComponent<SwitchScript>();
		Launch(p);
		Assert.NotEqual(Color.white, sw.GetComponent<Renderer>().material.color);
		p.Do("hit Ball Switch", "wait 0.2");
		Assert.Equal(0.9f, sw.transform.localScale.x, 3);
		p.Do("wait 0.9");
		Assert.Equal(1, sw.transform.localScale.x, 3);
	}

	// While it is switching (1.1 s) and after its default action is finished, a switch ignores the ball.
	[Fact]
	public void SwitchIgnoresTheBallWhileSwitchingAndWhenFinished()
	{
		Play p = Level();
		GameObject sw = Box("Switch", 8, 0.5f, 0, "switch");
		sw.AddComponent<SwitchScript>();
		Script(T.OnSwitchSwitched, 0, sw, Act(A.MoveObjectBy, Make("Crate", 0, 0.5f, 0), z: 1, once: false, time: 0.1f));
		string finish = OnEnter(A.FinishObjectsDefaultAction, sw);
		Launch(p).Do("hit Ball Switch", "wait 0.5", "hit Ball Switch", "wait 0.7", "hit Ball Switch", "wait 0.3");
		Assert.Equal(2, Pos("Crate").z, 3);
		p.Do(finish, "wait 1.2", "hit Ball Switch", "wait 0.3");
		Assert.Equal(2, Pos("Crate").z, 3);
	}

	// The piston crushes the blocks it falls on; landing on the floor throws the blocks up and, if reusable, it goes back up.
	[Fact]
	public void GiantPistonCrushesBlocksShakesTheLevelAndReturns()
	{
		Play p = Level();
		GameObject rig = Make("PistonRig", 0, 0, 0);
		GameObject piston = Box("Piston", 0, 8, 0, null, rig);
		Make("PistonSupport", 0, 10, 0, null, rig).SetActive(false);
		piston.AddComponent<GiantPistonScript>().m_reusable = true;
		p.Do("wait 0.1", "move Piston 0 1 0", "hit Piston Block1", "hit Piston Floor", "wait 0.1");
		Assert.True(Vel("Block2").y > 10);
		p.Do("wait 3");
		Assert.False(Shown(p, "Block1"));
		Assert.Equal(new Vector3(0, 8, 0), Pos("Piston"));
		Assert.True(Shown(p, "PistonSupport"));
	}

	[Fact]
	public void GiantPistonShakesOnlyOnceUntilItIsBack()
	{
		Play p = Level();
		GameObject rig = Make("PistonRig", 0, 0, 0);
		Box("Piston", 0, 1, 0, null, rig).AddComponent<GiantPistonScript>();
		Make("PistonSupport", 0, 10, 0, null, rig);
		p.Do("wait 0.1", "hit Piston Floor", "wait 0.05");
		float y = Vel("Block2").y;
		p.Do("wait 2.5", "hit Piston Floor", "wait 0.05");
		Assert.Equal(y, Vel("Block2").y);
		p.Do("wait 0.6", "hit Piston Floor", "wait 0.05");
		Assert.True(Vel("Block2").y > y);
	}

	[Theory]
	[InlineData(false, 8, 0)]
	[InlineData(true, 0, -19)]
	public void GravityChangerSetsTheGravityAndSwitchesItBack(bool onOff, float endX, float endY)
	{
		Play p = Level();
		GravityChangerScript changer = Make("GravityChanger", 0, 0, 30).AddComponent<GravityChangerScript>();
		changer.m_targetGravity = new Vector3(8, 0, 0);
		changer.m_switchOnOff = onOff;
		string enter = OnEnter(A.InitObjectsDefaultAction, changer.gameObject);
		Launch(p).Do(enter, "wait 0.1");
		Assert.Equal(new Vector3(8, 0, 0), Physics.gravity);
		p.Do(enter, "wait 0.1");
		Assert.Equal(new Vector3(endX, endY, 0), Physics.gravity);
	}

	// The belt lays segments along its length between its two ends and runs them along, each wrapping round at the far end.
	[Fact]
	public void ConveyorBeltLaysSegmentsAndRunsThem()
	{
		Play p = Level();
		GameObject belt = Make("Belt", 0, 0, 20);
		Box("Segment", 0, 0, 20, "conveyorBelt", belt).AddComponent<ConveyorBeliSegmentScript>().GetComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
		Make("BeltEnd1", 0, 0, 20, null, belt);
		Make("BeltEnd2", 0, 0, 20, null, belt);
		belt.AddComponent<ConveyorBeliScript>().m_length = 10;
		p.Do("wait 0.1");
		Transform[] segments = belt.GetComponentsInChildren<ConveyorBeliSegmentScript>().Select(s => s.transform).ToArray();
		Assert.Equal(6, segments.Length);
		Assert.False(Shown(p, "Segment"));
		Assert.Equal(-5, Pos("BeltEnd1").x);
		Assert.Equal(5, Pos("BeltEnd2").x);
		float x = segments[0].position.x;
		p.Do("wait 1");
		Assert.Equal(x + 1.25f, segments[0].position.x, 1);
		Assert.InRange(segments[5].position.x, -5, 0);
	}

	// The dropper holds its blocks hidden and frozen, carries them along as it moves, and drops one each spawning delay.
	[Fact]
	public void BlocksDropperDropsItsBlocksOneByOne()
	{
		Play p = Level();
		GameObject dropper = Make("Dropper", 0, 3, 20);
		GameObject held = Make("DropperBlocks", 0, 3, 20);
		for (int i = 1; i <= 2; i++)
		{
			GameObject block = Box("Dropped" + i, 0, 3, 20, "destroyableBlock", held);
			block.AddComponent<Rigidbody>().mass = 5;
			block.AddComponent<BlockControl>().m_blockEnergy = 1;
		}
		BlocksDropperScript script = dropper.AddComponent<BlocksDropperScript>();
		script.m_blocksAttachedParent = held;
		script.m_blockDropperExit = Make("DropperExit", 0, 2, 20, null, dropper);
		script.m_spawningDelay = 1;
		script.m_kickOutForce = 10;
		p.Do("wait 0.2");
		Assert.False(Shown(p, "Dropped1") || Shown(p, "Dropped2"));
		p.Do("wait 1");
		Assert.True(Shown(p, "Dropped1"));
		Assert.Equal(new Vector3(0, 2, 0), Vel("Dropped1"));
		Assert.False(Shown(p, "Dropped2"));
		p.Do("move Dropper 4 3 20", "wait 1");
		Assert.True(Shown(p, "Dropped2"));
		Assert.Equal(new Vector3(4, 3, 20), Pos("Dropped2"));
		Assert.Equal(new Vector3(0, 3, 20), Pos("Dropped1"));
	}

	// All the level's blocks, the blocks under a parent, or one block change to the target type, and back when finished.
	[Theory]
	[InlineData(true, null, true, true)]
	[InlineData(false, "Row1", true, false)]
	[InlineData(false, "Block3", false, false)]
	public void BlocksTypeChangerChangesBlocksAndBack(bool all, string target, bool row1Changes, bool row2Changes)
	{
		Play p = Level();
		BlocksTypeChanger changer = Make("TypeChanger", 0, 0, 30).AddComponent<BlocksTypeChanger>();
		changer.m_targetBlockType = BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE;
		changer.m_changeAllBlocks = all;
		changer.m_targetBlocksParent = target == "Row1" ? Host.FindAny(target) : null;
		changer.m_targetBlock = target == "Block3" ? Host.FindAny(target) : null;
		string init = OnEnter(A.InitObjectsDefaultAction, changer.gameObject), finish = OnEnter(A.FinishObjectsDefaultAction, changer.gameObject);
		Func<string, bool> concrete = n => p.Get<BlockControl>(n).GetBlockType() == BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE;
		Launch(p).Do(init, "wait 0.6");
		Assert.True(concrete("Block3"));
		Assert.Equal(row1Changes, concrete("Block1"));
		Assert.Equal(row2Changes, concrete("Block6"));
		p.Do(finish, "wait 0.6");
		Assert.False(concrete("Block3") || concrete("Block1") || concrete("Block6"));
	}

	[Fact]
	public void BouncyWallBoostsTheBallForAMomentAndBounces()
	{
		Play p = Level();
		GameObject wall = Box("BouncyWall", 10, 1, 0, "bouncyWall");
		wall.AddComponent<AudioSource>();
		wall.AddComponent<BouncyWallScript>();
		Launch(p).Do("wait 0.3");
		float speed = Vel("Ball").magnitude;
		p.Do("hit Ball BouncyWall", "wait 0.05");
		Assert.NotEqual(10, Pos("BouncyWall").x);
		p.Do("wait 0.05");
		Assert.True(Vel("Ball").magnitude > speed * 1.5f);
		p.Do("wait 0.6");
		Assert.InRange(Vel("Ball").magnitude, speed * 0.9f, speed * 1.1f);
		Assert.Equal(new Vector3(10, 1, 0), Pos("BouncyWall"));
	}

	// Emergency: the main light dims and the rotating beacons light up; when finished, back to normal and the beacons off.
	[Fact]
	public void EmergencyLightsDimTheLevelAndTurnTheBeacons()
	{
		Play p = Level();
		GameObject lights = Make("EmergencyLights", 0, 5, 0);
		GameObject beacon = Make("Beacon", 0, 5, 0, null, lights);
		beacon.AddComponent<Light>().intensity = 2;
		beacon.AddComponent<EmergencyLightScript>().m_rotationSpeed = 3;
		lights.AddComponent<EmergencyLightsScript>();
		string init = OnEnter(A.InitObjectsDefaultAction, lights), finish = OnEnter(A.FinishObjectsDefaultAction, lights);
		Light main = p.Get<Light>("Main Light");
		Launch(p);
		Assert.False(Shown(p, "Beacon"));
		p.Do(init, "wait 3");
		Assert.True(main.intensity < 0.1f);
		Assert.InRange(beacon.GetComponent<Light>().intensity, 1.5f, 2);
		Assert.NotEqual(Quaternion.identity, beacon.transform.rotation);
		p.Do(finish, "wait 3");
		Assert.True(main.intensity > 0.75f);
		Assert.False(Shown(p, "Beacon"));
	}

	// A fan pushes the blocks and, once launched, the ball away; a magnet pulls them in.
	[Theory]
	[InlineData(typeof(FanScript), 1)]
	[InlineData(typeof(MagnetScript), -1)]
	public void FanPushesAndMagnetPullsBlocksAndTheLaunchedBall(Type kind, int sign)
	{
		Play p = Level();
		GameObject device = Box("Device", -4, 0.5f, -1);
		device.AddComponent<Rigidbody>();
		kind.GetField("m_isEnabled").SetValue(device.AddComponent(kind), true);
		p.Do("wait 0.3");
		Assert.True(sign * Vel("Block1").x < 0 && sign * Vel("Block1").z > 0);
		Assert.Equal(Vector3.zero, Vel("Ball"));
		Launch(p).Do("wait 0.2");
		Assert.True(sign * Vel("Ball").x > 0);
	}

	[Theory]
	[InlineData(MovingObstacleScript.axiesEnum.X, MovingObstacleScript.dirEnum.forward)]
	[InlineData(MovingObstacleScript.axiesEnum.Z, MovingObstacleScript.dirEnum.reverse)]
	public void MovingObstacleRunsAlongItsAxisAndWrapsAround(MovingObstacleScript.axiesEnum axis, MovingObstacleScript.dirEnum dir)
	{
		Play p = Level();
		MovingObstacleScript obstacle = Box("Obstacle", 0, 0.5f, 0).AddComponent<MovingObstacleScript>();
		obstacle.m_axis = axis;
		obstacle.m_direction = dir;
		obstacle.m_lowBorder = -2;
		obstacle.m_highBorder = 2;
		Func<float> along = () => axis == MovingObstacleScript.axiesEnum.X ? Pos("Obstacle").x : -Pos("Obstacle").z;
		p.Do("wait 0.3");
		Assert.InRange(along(), 0.9f, 1.6f);
		p.Do("wait 0.5");
		Assert.InRange(along(), -2.5f, -0.5f);
	}

	[Fact]
	public void MoveFromToFromGoesThereAndBack()
	{
		Play p = Level();
		MoveFromToFrom pusher = Make("Pusher", 0, 0.5f, 20).AddComponent<MoveFromToFrom>();
		pusher.m_toTranslation = new Vector3(0, 0, -3);
		string enter = OnEnter(A.InitObjectsDefaultAction, pusher.gameObject);
		Launch(p).Do(enter, "wait 1.05", enter);
		Assert.Equal(17, Pos("Pusher").z, 1);
		p.Do("wait 1.1");
		Assert.Equal(20, Pos("Pusher").z, 1);
	}

	// The cloner puts a mirrored copy of the pad across the level that follows the real pad; finished, the copy goes.
	[Fact]
	public void PadClonerMirrorsThePadAndFollowsIt()
	{
		Play p = Level();
		GameObject cloner = Make("PadCloner", 0, 0, 30);
		cloner.AddComponent<PadClonerScript>();
		string finish = OnEnter(A.FinishObjectsDefaultAction, cloner);
		Launch(p);
		Assert.Equal(new Vector3(0, 0.5f, 12), Pos("Pad(Clone)"));
		Assert.Equal(180, Host.FindAny("Pad(Clone)").transform.eulerAngles.y, 1);
		p.Do("touch Began 640 360", "touch Moved 740 360", "touch Ended 740 360", "wait 0.1");
		Assert.NotEqual(0, Pos("Pad").x);
		Assert.Equal(Pos("Pad").x, Pos("Pad(Clone)").x, 3);
		p.Do(finish, "wait 0.1");
		Assert.Null(Host.FindAny("Pad(Clone)"));
	}

	[Fact]
	public void PadTranslationMovesThePadSealGapAndBottomBox()
	{
		Play p = Level();
		PadTranslationScript shift = Make("PadShift", 0, 0, 30).AddComponent<PadTranslationScript>();
		shift.m_translationVector = new Vector3(0, 0, -3);
		shift.m_sealGapObject = Host.FindAny("SealGap");
		shift.m_bottomBBObject = Host.FindAny("outsideOfGameplayAreaBoundingBox");
		string enter = OnEnter(A.InitObjectsDefaultAction, shift.gameObject);
		Launch(p).Do(enter, "wait 0.1");
		Assert.Equal(-11, Pos("Pad").z, 3);
		Assert.Equal(-13, Pos("SealGap").z, 3);
		Assert.Equal(-19, Pos("outsideOfGameplayAreaBoundingBox").z, 3);
		Assert.True(Shown(p, "SealGap"));
	}

	[Fact]
	public void SideWallExplodingElementBlowsUpAndGoes()
	{
		Play p = Level();
		GameObject element = Box("WallPiece", -12.5f, 1, 10, "border");
		GameObject fx = Make("WallPieceFX", -12.5f, 1, 10, null, element);
		fx.SetActive(false);
		element.AddComponent<SideWallExplodingElement>().m_explosionParticle = fx;
		string enter = OnEnter(A.InitObjectsDefaultAction, element);
		Launch(p).Do(enter, "wait 0.1");
		Assert.True(Shown(p, "WallPieceFX"));
		Assert.False(element.GetComponent<Renderer>().enabled || element.GetComponent<Collider>().enabled);
		p.Do("wait 2");
		Assert.False(Shown(p, "WallPiece"));
	}

	[Fact]
	public void TutorialStepActivatorShowsAndFinishesItsStep()
	{
		Play p = Level("m_levelToLoad=2");
		GameObject step = Make("TutorialTrigger", 0, 0, 30);
		step.AddComponent<TutorialStepActivatorScript>().m_tutorialStep = 1;
		string init = OnEnter(A.InitObjectsDefaultAction, step), finish = OnEnter(A.FinishObjectsDefaultAction, step);
		Launch(p);
		Assert.DoesNotContain("SLIDE YOUR FINGER", p.Look());
		p.Do(init, "wait 0.6");
		Assert.Contains("SLIDE YOUR FINGER", p.Look());
		p.Do(finish, "wait 0.6");
		Assert.DoesNotContain("SLIDE YOUR FINGER", p.Look());
	}

	// The floor block rises when the ball rolls over it and sinks back after its delay.
	[Fact]
	public void FloorBlockObstacleRisesUnderTheBallAndSinksBack()
	{
		Play p = Level();
		GameObject block = Box("FloorBlock", 0, 0, 20, "obstacle");
		block.AddComponent<Rigidbody>();
		FloorBlockObstacleScript script = block.AddComponent<FloorBlockObstacleScript>();
		script.m_moveHeight = 2;
		script.m_moveDuration = 0.5f;
		script.m_moveDelayBeforeMovingBack = 1;
		p.Do("wait 0.1", "enter Ball FloorBlock", "wait 0.6");
		Assert.Equal(2, Pos("FloorBlock").y, 3);
		p.Do("wait 1");
		Assert.Equal(0, Pos("FloorBlock").y, 3);
	}

	// A flash lights up when the ball (the top flash: the walls' igniter) passes, then fades out.
	[Theory]
	[InlineData(typeof(WallsFlashScript), "Ball", 70 / 255f, 0.2f)]
	[InlineData(typeof(FloorFlashScript), "Ball", 47.5f / 255f, 0.2f)]
	[InlineData(typeof(WallsTopFlashScript), "Igniter", 0.1f, 0.5f)]
	public void WallsAndFloorFlashLightUpAndFade(Type kind, string by, float peak, float rise)
	{
		Play p = Level("s_qualitySettings=4");
		GameObject flash = Box("Flash", -12, 1, 0);
		Renderer r = flash.GetComponent<Renderer>();
		r.material.color = new Color(1, 1, 1, 0);
		flash.AddComponent(kind);
		Box("Igniter", -12, 2, 0, "wallsTopFlashIgniter");
		p.Do("wait 0.1", "enter " + by + " Flash", "wait " + (rise + 0.03f));
		Assert.InRange(r.material.color.a, peak - 0.01f, peak);
		Assert.True(r.enabled);
		p.Do("wait 4.5");
		Assert.Equal(0, r.material.color.a);
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, -1)]
	public void RotateObjectSpinsAroundTheUpAxis(int direction, int sign)
	{
		Play p = Level();
		GameObject spinner = Make("Spinner", 0, 0.5f, 20);
		spinner.AddComponent<Rigidbody>();
		RotateObject rotate = spinner.AddComponent<RotateObject>();
		rotate.speed = 2;
		rotate.direction = direction;
		p.Do("wait 0.1");
		float y = spinner.transform.eulerAngles.y;
		p.Do("wait 0.5");
		Assert.InRange(sign * ((spinner.transform.eulerAngles.y - y + 540) % 360 - 180), 45, 55);
	}

	// A belt piece runs along the floor and turns down under it at either end.
	[Fact]
	public void MoveOnGamefloorBeltRunsAndTurnsUnderAtTheEnd()
	{
		Play p = Level();
		Make("BeltPiece", 0, 0.5f, 20).AddComponent<MoveOnGamefloorBelt>();
		p.Do("wait 0.1");
		float x = Pos("BeltPiece").x;
		p.Do("wait 0.5");
		Assert.InRange(Pos("BeltPiece").x - x, 2.6f, 2.9f);
		Assert.Equal(0.5f, Pos("BeltPiece").y, 3);
		p.Do("move BeltPiece 15 0.5 20", "wait 0.3");
		Assert.True(Pos("BeltPiece").y < 0);
	}

	[Fact]
	public void IgnoreWallCollisionLetsTheObjectPassTheWalls()
	{
		Play p = Level();
		GameObject crate = Box("Crate", 5, 0.5f, 10);
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<IgnoreWallCollisionScript>();
		Box("BeltFloor", 5, 0, 10, "conveyorBelt");
		p.Do("wait 0.1", "hit Crate wallLeft", "hit Crate Floor", "hit Crate BeltFloor");
		Assert.True(Physics.GetIgnoreCollision(crate.GetComponent<Collider>(), p.Get<Collider>("wallLeft")));
		Assert.False(Physics.GetIgnoreCollision(crate.GetComponent<Collider>(), p.Get<Collider>("Floor")));
		Assert.Equal(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation, crate.GetComponent<Rigidbody>().constraints);
	}

	[Fact]
	public void JointOnCollisionFixesTheObjectToTheFirstRotatingFloorItHits()
	{
		Play p = Level();
		GameObject crate = Box("Crate", 0, 0.5f, 20);
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<JointOnCollisionScript>();
		Rigidbody table = Box("TurnTable", 0, 0, 20, "rotatingFloor").AddComponent<Rigidbody>();
		p.Do("wait 0.1", "hit Crate Floor");
		Assert.DoesNotContain("FixedJoint", p.Look("Crate"));
		p.Do("hit Crate TurnTable", "hit Crate wallLeft");
		Assert.Single(crate.GetComponents<FixedJoint>());
		Assert.Same(table, crate.GetComponent<FixedJoint>().connectedBody);
	}
}
