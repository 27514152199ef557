using UnityEngine;
using SAC = ScriptedActionController;
using T = ScriptedActionController.Trigger.triggerEnum;
using A = ScriptedActionController.Action.actionEnum;
using Action = ScriptedActionController.Action;

// The level designer's part of the placeholder layouts: the level mechanisms and their scripted actions, a few per level
// (the table in the README), and an ID on every level object, as in the game's levels, since the scripted actions and the
// blocks dropper re-point their connected objects to the level's copies by it (walking the whole loaded level).
// Mechanisms lie in the level's environment; what points at blocks lies in the block layout, so that the copy points at
// the copied blocks. A trigger zone is a box the ball enters (`enter Ball Zone...`), wired to its scripted action.
public static class LevelMechanisms
{
	/// <summary>
	/// Set on every Add and used by the helpers below, so helpers only work on the level passed to
	/// the latest Add.
	/// </summary>
	static GameObject s_layout, s_env, s_scripts;

	public static void Add(GameObject level, int nr)
	{
		// The level must have at least three children in this order: block layout, environment,
		// scripted actions.
		s_layout = level.transform.GetChild(0).gameObject;
		s_env = level.transform.GetChild(1).gameObject;
		s_scripts = level.transform.GetChild(2).gameObject;
		// Level numbers not listed get no mechanisms, only the IDs below.
		switch (nr)
		{
		case 2: Tutorial(); break;
		case 13: Triggers(); break;
		case 14: Actions(); break;
		case 15: ActionRules(); break;
		case 17: Teleports(); break;
		case 18: PistonAndGravity(); break;
		case 19: BeltDropperAndTypeChangers(); break;
		case 20: BouncyWallAlarmAndPusher(); break;
		case 21: FanAndMagnet(); break;
		case 23: MovingObstacles(); break;
		case 24: PadCloner(); break;
		case 25: PadShiftAndSideBlast(); break;
		case 26: FloorPieces(); break;
		}
		// Runs after the mechanisms are made so they get IDs too. Inactive objects such as hidden
		// lamps are counted. Objects that already have an ID keep it. New IDs start at 1001
		// because of the pre-increment.
		int id = 1000;
		foreach (Transform t in level.GetComponentsInChildren<Transform>(true))
			if (t.GetComponent<ID>() == null)
				t.gameObject.AddComponent<ID>().m_ID = ++id;
	}

	// Level 2: a tutorial step shown while the ball is in the first zone, finished by the second.
	static void Tutorial()
	{
		GameObject step = Make("TutorialTrigger", null, 0, 0, 16);
		// The step object is made before the zones so both zones can point at it.
		step.AddComponent<TutorialStepActivatorScript>().m_tutorialStep = 1;
		Zone("ZoneTutorial", -6, Act(A.InitObjectsDefaultAction, step));
		Zone("ZoneTutorialEnd", 6, Act(A.FinishObjectsDefaultAction, step));
	}

	// Level 13: a hidden lamp for each kind of trigger, and a switch that also moves a crate each time until it is switched off.
	static void Triggers()
	{
		GameObject gate = Box("Gate", null, -10, 0.5f, 15);
		GameObject sw = Box("Switch", null, 10, 0.5f, 15, "switch");
		sw.AddComponent<SwitchScript>();
		Script("OnTwoBlocks", T.OnDestroyBlocks, 2, null, Act(A.EnableObject, Lamp("LampTwoBlocks", -8)));
		Script("OnBlock3", T.OnDestroyParticularBlock, 0, Find(s_layout, "Block3"), Act(A.EnableObject, Lamp("LampBlock3", -4)));
		Script("OnGate", T.OnBallEntersTriggerCollider, 0, gate, Act(A.EnableObject, Lamp("LampGate", 0)));
		// With once off, every switch moves the crate 1 along z in 0.1 s, in addition to lighting
		// the lamp.
		Script("OnSwitch", T.OnSwitchSwitched, 0, sw, Act(A.EnableObject, Lamp("LampSwitch", 4)), Act(A.MoveObjectBy, Make("SwitchCrate", null, 10, 0.5f, 0), z: 1, once: false, time: 0.1f));
		Script("OnThreeSeconds", T.OnTimePassed, 3, null, Act(A.EnableObject, Lamp("LampTimer", 8)));
		Zone("ZoneSwitchOff", 0, Act(A.FinishObjectsDefaultAction, sw, once: false));
	}

	// Level 14: each kind of action on its own object, behind its own zone.
	static void Actions()
	{
		Zone("ZoneLampOn", -10, Act(A.EnableObject, Lamp("LampOn", -8), once: false));
		Zone("ZoneLampOff", -7, Act(A.DisableObject, Make("LampOff", null, -4, 3, 17), once: false));
		Action move = Act(A.MoveObjectBy, Make("Crate", null, 0, 0.5f, 16), z: -4, time: 1);
		// The crate waits 0.5 s after the zone fires, then moves 4 back over 1 s.
		move.m_actionInitializationDelay = 0.5f;
		Zone("ZoneCrate", -4, move);
		Zone("ZoneWheel", -1, Act(A.RotateObjectBy, Make("Wheel", null, 4, 0.5f, 16), y: 90, time: 0.5f));
		// Two sliders that may go 2 further once: one inside world bounds, one inside bounds around its rail.
		Zone("ZoneSliderWorld", 2, Slide(Make("SliderWorld", null, 10.5f, 0.5f, 14), Space.World, new Vector3(9, 0, 13), new Vector3(12, 1, 17)));
		// Relative to the rail the slider starts at (0, 0.5, 0). It can go to local z 2 within
		// -1..3, but not to 4.
		Zone("ZoneSliderSelf", 5, Slide(Make("SliderSelf", Make("Rail", null, -10.5f, 0, 14), -10.5f, 0.5f, 14), Space.Self, new Vector3(-1, 0, -1), new Vector3(1, 1, 3)));
		Action drift = Slide(Make("Drifter", null, 8, 0.5f, 16), Space.World, new Vector3(-10, 0.5f, 14), new Vector3(10, 0.5f, 17));
		// The min and max y are both 0.5, so a random target keeps the drifter at its height.
		drift.m_moveToRandomPosition = true;
		Zone("ZoneDrift", 8, drift);
	}

	// Level 15: a trigger with a delay before it fires again, a slow move, three timers (one firing at once, one with a delay of 2 s
	// before it fires again), an obstacle started and stopped.
	static void ActionRules()
	{
		// The zone's trigger cannot fire again for 2 s, however often the ball re-enters.
		Zone("ZoneStep", -10, Act(A.MoveObjectBy, Make("Stepper", null, -8, 0.5f, 15), z: 1, once: false, time: 0.1f)).trigger.m_delayBeforeNextTriggerPossible = 2;
		Zone("ZoneSlowCrate", -6, Act(A.MoveObjectBy, Make("SlowCrate", null, -4, 0.5f, 15), z: 2, once: false, time: 1));
		Script("EverySecond", T.OnTimePassed, 1, null, Act(A.MoveObjectBy, Make("TimerCrate", null, 0, 0.5f, 15), z: 1, once: false, time: 0.1f));
		// Same timer as EverySecond, but it also fires at the start instead of first waiting 1 s.
		Script("EverySecondAtOnce", T.OnTimePassed, 1, null, Act(A.MoveObjectBy, Make("TimerCrateNow", null, 4, 0.5f, 15), z: 1, once: false, time: 0.1f)).trigger.m_startImmediate = true;
		Script("EverySecondAtMostEveryTwo", T.OnTimePassed, 1, null, Act(A.MoveObjectBy, Make("TimerCrateDelayed", null, 2, 0.5f, 15), z: 1, once: false, time: 0.1f)).trigger.m_delayBeforeNextTriggerPossible = 2;
		GameObject obstacle = Box("Obstacle", null, 8, 0.5f, 16);
		// Off until ZoneObstacleGo starts it.
		obstacle.AddComponent<MovingObstacleScript>().m_enabled = false;
		Zone("ZoneObstacleGo", 6, Act(A.InitObjectsDefaultAction, obstacle, once: false));
		Zone("ZoneObstacleStop", 10, Act(A.FinishObjectsDefaultAction, obstacle, once: false));
	}

	// Level 17: a one-way teleport for the ball (IN to OUT) that a zone switches off, a two-way one, and a portal pair that carries blocks across.
	static void Teleports()
	{
		GameObject teleport = Make("Teleport", null, 0, 0.5f, 0);
		Box("TeleportIN", teleport, -10, 0.5f, -2);
		Box("TeleportOUT", teleport, 10, 0.5f, 2);
		// Added after TeleportIN and TeleportOUT exist, because Awake and OnEnable run inside
		// AddComponent on an active object.
		teleport.AddComponent<TeleportScript>();
		Zone("ZoneTeleportOff", 0, Act(A.FinishObjectsDefaultAction, teleport));
		GameObject warp = Make("Warp", null, 0, 0.5f, 15);
		Box("WarpA", warp, -10, 0.5f, 15);
		Box("WarpB", warp, 10, 0.5f, 15);
		// Same shape as the one-way teleport, so only this flag makes it two-way.
		warp.AddComponent<TeleportScript>().m_bothDirectionTeleport = true;
		GameObject portal = Make("BlockPortal", null, 0, 0.5f, 9);
		Box("PortalA", portal, -11, 0.5f, 9);
		Box("PortalB", portal, 11, 0.5f, 9);
		portal.AddComponent<TeleportBlocksScript>();
	}

	// Level 18: a reusable piston held by its support (the zone takes the support away), and two gravity changers.
	static void PistonAndGravity()
	{
		GameObject rig = Make("PistonRig", null, 0, 0, 14);
		Box("Piston", rig, 0, 8, 14).AddComponent<GiantPistonScript>().m_reusable = true;
		// The support sits at y 10, above the piston at 8. The zone disables it.
		GameObject support = Make("PistonSupport", rig, 0, 10, 14);
		Zone("ZonePistonDrop", -8, Act(A.DisableObject, support));
		GravityChangerScript left = Make("GravityLeft", null, -10, 0, 16).AddComponent<GravityChangerScript>();
		left.m_targetGravity = new Vector3(-8, 0, 0);
		left.m_playLeftSound = true;
		GravityChangerScript toggle = Make("GravityToggle", null, 10, 0, 16).AddComponent<GravityChangerScript>();
		toggle.m_targetGravity = new Vector3(8, 0, 0);
		// The chained assignment sets both flags to true.
		toggle.m_switchOnOff = toggle.m_playRightSound = true;
		Zone("ZoneGravityLeft", 0, Act(A.InitObjectsDefaultAction, left.gameObject, once: false));
		Zone("ZoneGravityToggle", 8, Act(A.InitObjectsDefaultAction, toggle.gameObject, once: false));
	}

	// Level 19: a conveyor belt, a dropper that drops its two blocks once started (they flash while they fly), and three block type changers.
	static void BeltDropperAndTypeChangers()
	{
		GameObject belt = Make("Belt", null, 0, 0, 16);
		GameObject segment = Box("Segment", belt, 0, 0, 16, "conveyorBelt");
		segment.GetComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
		segment.AddComponent<ConveyorBeliSegmentScript>();
		Make("BeltEnd1", belt, 0, 0, 16);
		Make("BeltEnd2", belt, 0, 0, 16);
		// Added last, after the segment and both ends exist under the belt.
		belt.AddComponent<ConveyorBeliScript>().m_length = 10;

		GameObject dropper = Make("Dropper", null, 0, 3, 14);
		// Placed under the block layout so the copied dropper points at the copied blocks.
		GameObject held = Make("DropperBlocks", s_layout, 0, 3, 14);
		for (int i = 1; i <= 2; i++)
		{
			GameObject block = Box("Dropped" + i, held, 0, 3, 14, "destroyableBlock");
			block.AddComponent<Rigidbody>().mass = 5;
			block.AddComponent<BlockControl>().m_blockEnergy = 1;
			GameObject flash = Make("DroppedFlash" + i, block, 0, 3, 14);
			// The flash starts fully transparent.
			flash.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
			flash.AddComponent<MovableObjectFlashScript>();
		}
		BlocksDropperScript drops = dropper.AddComponent<BlocksDropperScript>();
		drops.m_blocksAttachedParent = held;
		drops.m_blockDropperExit = Make("DropperExit", dropper, 0, 2, 14);
		drops.m_spawningDelay = 1;
		drops.m_kickOutForce = 10;
		// The dropper waits for ZoneDropper.
		drops.m_enabled = false;
		Zone("ZoneDropper", 8, Act(A.InitObjectsDefaultAction, dropper));

		TypeChanger("All", -10, null, null);
		TypeChanger("Row1", -4, Find(s_layout, "Row1"), null);
		TypeChanger("Block3", 2, null, Find(s_layout, "Block3"));
	}

	// Turns the blocks concrete (all, a row or one block) in its zone, and back in its end zone.
	static void TypeChanger(string what, float x, GameObject parent, GameObject block)
	{
		// Placed under the block layout because it points at blocks.
		BlocksTypeChanger changer = Make("TypeChanger" + what, s_layout, x, 0, 17).AddComponent<BlocksTypeChanger>();
		changer.m_targetBlockType = BlockControl.blockTypesEnum.BLOCK_TYPE_CONCRETE;
		// All blocks change only when neither a parent nor a block is given.
		changer.m_changeAllBlocks = parent == null && block == null;
		changer.m_targetBlocksParent = parent;
		changer.m_targetBlock = block;
		Zone("ZoneConcrete" + what, x, Act(A.InitObjectsDefaultAction, changer.gameObject, once: false));
		// The end zone lies 3 to the right of the start zone.
		Zone("ZoneConcrete" + what + "End", x + 3, Act(A.FinishObjectsDefaultAction, changer.gameObject, once: false));
	}

	// Level 20: a bouncy side piece, emergency lights with two beacons, and a pusher that goes out and back.
	static void BouncyWallAlarmAndPusher()
	{
		GameObject bouncy = Box("BouncyWall", null, 11, 1, 0, "bouncyWall");
		global::Build.Sound(bouncy, "bouncyWallSfx");
		bouncy.AddComponent<BouncyWallScript>();
		GameObject lights = Make("EmergencyLights", null, 0, 5, 8);
		for (int i = 1; i <= 2; i++)
		{
			// i * 8 - 12 puts the beacons at x -4 and 4.
			GameObject beacon = Make("Beacon" + i, lights, i * 8 - 12, 5, 8);
			beacon.AddComponent<Light>().intensity = 2;
			beacon.AddComponent<EmergencyLightScript>().m_rotationSpeed = 3;
		}
		lights.AddComponent<EmergencyLightsScript>();
		Zone("ZoneAlarm", -8, Act(A.InitObjectsDefaultAction, lights));
		Zone("ZoneAlarmOff", -4, Act(A.FinishObjectsDefaultAction, lights));
		MoveFromToFrom pusher = Make("Pusher", null, -8, 0.5f, 16).AddComponent<MoveFromToFrom>();
		pusher.m_toTranslation = new Vector3(0, 0, -3);
		Zone("ZonePusher", 4, Act(A.InitObjectsDefaultAction, pusher.gameObject, once: false));
	}

	// Level 21: a fan on the left that blows blocks and the launched ball away, a magnet on the right that pulls them in.
	static void FanAndMagnet()
	{
		Box("Fan", null, -6, 0.5f, 0).AddComponent<FanScript>().m_isEnabled = true;
		GameObject magnet = Box("Magnet", null, 6, 0.5f, 0);
		// Gravity is off so the magnet does not fall.
		magnet.AddComponent<Rigidbody>().useGravity = false;
		magnet.AddComponent<MagnetScript>().m_isEnabled = true;
	}

	// Level 23: two obstacles running round (along x, and backwards along z, slower), each sounding its movement; zones stop and start both.
	static void MovingObstacles()
	{
		MovingObstacleScript alongX = Box("ObstacleX", null, 0, 0.5f, 16).AddComponent<MovingObstacleScript>();
		MovingObstacleScript alongZ = Box("ObstacleZ", null, -10, 0.5f, 0).AddComponent<MovingObstacleScript>();
		alongZ.m_axis = MovingObstacleScript.axiesEnum.Z;
		alongZ.m_direction = MovingObstacleScript.dirEnum.reverse;
		alongZ.m_moveSpeed = 0.06f;
		// Both obstacles share the borders -2..2.
		foreach (MovingObstacleScript obstacle in new[] { alongX, alongZ })
		{
			obstacle.m_lowBorder = -2;
			obstacle.m_highBorder = 2;
			obstacle.gameObject.AddComponent<MovableObjectSoundUpdater>();
		}
		Zone("ZoneObstaclesStop", 0, Act(A.FinishObjectsDefaultAction, alongX.gameObject, once: false), Act(A.FinishObjectsDefaultAction, alongZ.gameObject, once: false));
		Zone("ZoneObstaclesGo", 4, Act(A.InitObjectsDefaultAction, alongX.gameObject, once: false), Act(A.InitObjectsDefaultAction, alongZ.gameObject, once: false));
	}

	// Level 24: a mirrored copy of the pad across the level, made again by one zone (the cloner started) and removed in another.
	static void PadCloner()
	{
		GameObject cloner = Make("PadCloner", null, 0, 0, 17);
		cloner.AddComponent<PadClonerScript>();
		Zone("ZoneClonerOn", 4, Act(A.InitObjectsDefaultAction, cloner, once: false));
		// With once left on, the cloner is finished only the first time.
		Zone("ZoneClonerOff", 0, Act(A.FinishObjectsDefaultAction, cloner));
	}

	// Level 25: the zone moves the pad, the seal gap and the bottom box 3 back; another blows up a piece of the left side.
	static void PadShiftAndSideBlast()
	{
		PadTranslationScript shift = Make("PadShift", null, 0, 0, 17).AddComponent<PadTranslationScript>();
		shift.m_translationVector = new Vector3(0, 0, -3);
		// Both Finds return null if the environment has no object by that name.
		shift.m_sealGapObject = Find(s_env, "SealGap");
		shift.m_bottomBBObject = Find(s_env, "outsideOfGameplayAreaBoundingBox");
		Zone("ZonePadShift", -6, Act(A.InitObjectsDefaultAction, shift.gameObject));
		GameObject piece = Box("SidePiece", null, -11.5f, 1, 10, "border");
		GameObject fx = Make("SidePieceFX", piece, -11.5f, 1, 10);
		// Inactive until the piece explodes.
		fx.SetActive(false);
		piece.AddComponent<SideWallExplodingElement>().m_explosionParticle = fx;
		Zone("ZoneSideBlast", 6, Act(A.InitObjectsDefaultAction, piece));
	}

	// Level 26: a floor block that rises under the ball, two turntables, a belt piece running along the floor,
	// a crate that passes the walls and rides a belt floor, and a crate that fixes itself to the first turntable it hits.
	static void FloorPieces()
	{
		GameObject floorBlock = Box("FloorBlock", null, 6, 0, 0, "obstacle");
		floorBlock.AddComponent<Rigidbody>().useGravity = false;
		FloorBlockObstacleScript rise = floorBlock.AddComponent<FloorBlockObstacleScript>();
		rise.m_moveHeight = 2;
		rise.m_moveDuration = 0.5f;
		rise.m_moveDelayBeforeMovingBack = 1;
		for (int direction = 0; direction < 2; direction++)
		{
			// x is -6 for direction 0 and 6 for direction 1.
			GameObject table = Box(direction == 0 ? "TurnTable" : "TurnTableBack", null, direction * 12 - 6, 0, 16, "rotatingFloor");
			table.AddComponent<Rigidbody>().useGravity = false;
			RotateObject rotate = table.AddComponent<RotateObject>();
			rotate.speed = 2;
			rotate.direction = direction;
		}
		Make("BeltPiece", null, 0, 0.5f, -3).AddComponent<MoveOnGamefloorBelt>();
		GameObject crate = Box("Crate", null, 5, 0.5f, 10);
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<IgnoreWallCollisionScript>();
		Box("BeltFloor", null, 5, 0, 10, "conveyorBelt");
		GameObject jointCrate = Box("JointCrate", null, -6, 0.5f, 16);
		jointCrate.AddComponent<Rigidbody>();
		jointCrate.AddComponent<JointOnCollisionScript>();
	}

	/// <summary>
	/// Returns the first match in hierarchy order, inactive objects included, or null if there is
	/// none.
	/// </summary>
	static GameObject Find(GameObject root, string name)
	{
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			if (t.name == name)
				return t.gameObject;
		return null;
	}

	// A level object with placeholder art at a world position, under the environment (or parent).
	static GameObject Make(string name, GameObject parent, float x, float y, float z, string tag = null)
	{
		// Without a parent, the object goes under the environment.
		GameObject go = global::Build.Obj(name, parent ?? s_env, tag);
		go.transform.position = new Vector3(x, y, z);
		global::Build.Art(go);
		return go;
	}

	static GameObject Box(string name, GameObject parent, float x, float y, float z, string tag = null)
	{
		GameObject go = Make(name, parent, x, y, z, tag);
		go.AddComponent<BoxCollider>();
		return go;
	}

	static GameObject Lamp(string name, float x)
	{
		GameObject go = Make(name, null, x, 3, 17);
		// Starts inactive so that an EnableObject action shows it.
		go.SetActive(false);
		return go;
	}

	static SAC Script(string name, T kind, float value, GameObject connected, params Action[] actions)
	{
		SAC sac = global::Build.Obj(name, s_scripts).AddComponent<SAC>();
		// value is a count for OnDestroyBlocks and seconds for OnTimePassed. The shown calls pass
		// 0 for the other kinds.
		sac.trigger = new SAC.Trigger { m_trigger = kind, m_intValue = value, m_connectedGameObject = connected };
		sac.actions = actions;
		return sac;
	}

	// A trigger box in front of the blocks; each time the ball enters it, its actions run.
	static SAC Zone(string name, float x, params Action[] actions)
	{
		// The script is named "On" plus the zone name. Zone boxes sit at y 0.5, z -3.
		return Script("On" + name, T.OnBallEntersTriggerCollider, 0, Box(name, null, x, 0.5f, -3), actions);
	}

	static Action Act(A kind, GameObject target, float x = 0, float y = 0, float z = 0, bool once = true, float time = 0.2f)
	{
		// Defaults: the action runs once, takes 0.2 s, and uses world space.
		return new Action { m_action = kind, m_connectedGameObject = target, m_moveRotatateVector3 = new Vector3(x, y, z), m_shouldBeExecutedOnce = once, m_moveRotateDuration = time, m_moveRotateSpace = Space.World };
	}

	// A move by 2 along z that runs only while it ends inside the bounds, read in the given space.
	static Action Slide(GameObject target, Space space, Vector3 min, Vector3 max)
	{
		Action move = Act(A.MoveObjectBy, target, z: 2, once: false, time: 0.1f);
		move.m_moveRotateSpace = space;
		move.m_conditionalMovement = true;
		move.m_positionConditionMinVector3 = min;
		move.m_positionConditionMaxVector3 = max;
		return move;
	}
}
