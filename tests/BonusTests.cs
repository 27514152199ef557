using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Bonuses: pickups spawned from hit blocks, caught by the pad, and every bonus type's effect and end.
public class BonusTests
{
	// Campaign level n in play (level 3 on: no tutorial); the ball launched straight along z unless told otherwise.
	static Play Level(int level, bool launch = true)
	{
		Play p = new Play("m_levelToLoad=" + level).ToGameplay();
		// A tap count of 2 is the double tap that launches the ball; without it the ball stays
		// riding on the pad.
		return launch ? p.Do("touch Began 640 360 2", "wait 0.1") : p;
	}

	// The registered pickup prefab spawned at the pad as BonusControl spawns one (y 1.11, under the manager), entering the pad's trigger.
	static void Catch(Play p, string prefab, int type)
	{
		// The pickup is placed at the pad trigger's x and z, so the "enter" that follows matches
		// where it really is.
		Vector3 pad = Host.FindAny("pad_").transform.position;
		GameObject bonus = (GameObject)Object.Instantiate(Resources.Load("Bonuses/" + prefab, typeof(GameObject)), new Vector3(pad.x, 1.11f, pad.z), Quaternion.identity);
		bonus.GetComponent<BonusPickableControl>().SetBonusType(type);
		bonus.transform.parent = Host.FindAny("GameplayManager").transform;
		bonus.SetActive(true);
		// The trigger contact is delivered directly, so the catch does not depend on the pickup
		// drifting into the pad.
		p.Do("enter " + bonus.name + " pad_");
	}

	/// <summary>
	/// Only active pickups count; a caught or removed pickup is destroyed and drops out of this
	/// list.
	/// </summary>
	static List<GameObject> Pickups() { return Host.SceneObjects.Where(g => g.activeInHierarchy && g.GetComponent<BonusPickableControl>() != null).ToList(); }
	static int Type(GameObject pickup) { return pickup.GetComponent<BonusPickableControl>().GetBonusType(); }
	static GameObject[] Balls() { return Host.SceneObjects.Where(g => g.activeInHierarchy && g.GetComponent<BallControl>() != null).ToArray(); }
	static Vector3 Velocity(string name = "Ball") { return Host.FindAny(name).GetComponent<Rigidbody>().velocity; }
	/// <summary>
	/// An inactive object reads "name inactive", which does not start with "name active".
	/// </summary>
	static bool Shown(Play p, string name) { return p.Look(name).StartsWith(name + " active"); }
	static bool Active(Play p, int bonus) { return p.Get<BonusControl>("GameplayManager").GetBonusActive(bonus); }
	static int LifeDots(Play p) { return p.Look().Split('\n').Count(l => l.Contains("LifeDot")); }

	// A level designer's tough block that the ball hits again and again (each hit may spawn a pickup); the pickups seen, until stop says so.
	static List<GameObject> Hammer(Play p, string block, int hits, System.Func<GameObject, bool> stop)
	{
		// 1000 energy keeps the block standing through every hit here (at most 400).
		p.Get<BlockControl>(block).m_blockEnergy = 1000;
		List<GameObject> seen = new List<GameObject>();
		for (int i = 0; i < hits; i++)
		{
			p.Do("hit Ball " + block);
			foreach (GameObject go in Pickups().Where(g => !seen.Contains(g)).ToList())
			{
				seen.Add(go);
				// The list returned includes the pickup that satisfied stop, so callers take it
				// with Single or Last.
				if (stop(go))
					return seen;
			}
			p.Do("wait 0.05");
		}
		return seen;
	}

	[Fact]
	public void HitBlockSpawnsAPickupThatDriftsToThePadAndIsCaught()
	{
		Play p = Level(5);
		// Stopping at the first pickup leaves exactly one in the list; Single throws only if 200
		// hits drop none.
		GameObject pickup = Hammer(p, "Block7", 200, g => true).Single();
		int type = Type(pickup);
		Vector3 at = pickup.transform.position, blockAt = Host.FindAny("Block7").transform.position;
		Assert.Equal(blockAt.x, at.x, 0.001);
		// Pickups always spawn at height 1.11, whatever the block's height.
		Assert.Equal(1.11, at.y, 0.001);
		Assert.Equal(blockAt.z, at.z, 0.001);
		p.Do("wait 0.5");
		// 25 steps of 0.13 each move it 3.25 toward the pad in 0.5 s.
		Assert.Equal(at.z - 25 * 0.13, pickup.transform.position.z, 0.01);
		p.Do("enter " + pickup.name + " pad_");
		Assert.True(Shown(p, "BonusCatchedFX"));
		p.Do("wait 0.05");
		// Unity's == reports a destroyed object as null, so this checks that the caught pickup is
		// gone.
		Assert.True(pickup == null);
		Assert.True(Active(p, type));
	}

	// Level 5 offers wide pad 20, small pad 15, multi-ball 3 15, sticky pad 15, exploding ball 15, seal gap 15 per mille a hit.
	[Fact]
	public void LevelXmlDecidesWhichPickupsFallAndHowOften()
	{
		Play p = Level(5);
		List<GameObject> seen = Hammer(p, "Block8", 150, g => false);
		// Same order as the comment above: wide pad 6, small pad 7, multi-ball 3 1, sticky pad 15,
		// exploding ball 9, seal gap 4.
		int[] offered = { 6, 7, 1, 15, 9, 4 };
		Dictionary<string, int> prefabType = new Dictionary<string, int> { { "bigPad", 6 }, { "smallPad", 7 }, { "multi3", 1 }, { "stickyPad", 15 }, { "explodingBall", 9 }, { "sealGap", 4 } };
		// The range is wide because drops are random at these per-mille rates.
		Assert.InRange(seen.Count, 4, 25);
		Assert.All(seen, g => Assert.Contains(Type(g), offered));
		// "Bonus_" is 6 characters and "(Clone)" is 7, so "Bonus_bigPad(Clone)" yields "bigPad";
		// the unknown pickup is skipped because its name maps to no single type.
		Assert.All(seen.Where(g => g.name != "Bonus_unknown(Clone)"), g => Assert.Equal(prefabType[g.name.Substring(6, g.name.Length - 13)], Type(g)));
		Assert.True(seen.Select(Type).Distinct().Count() >= 3);
	}

	// Level 7 pulls its pickups toward the pad; every pickup is dropped once it passes z -10.
	[Fact]
	public void PickupIsPulledTowardThePadAndRemovedOutOfRange()
	{
		Play p = Level(7);
		GameObject pickup = Hammer(p, "Block8", 200, g => true).Single();
		int type = Type(pickup);
		// Moving it to x -6 puts it off the pad's line, so the pull must give it a positive x
		// velocity.
		p.Do("move " + pickup.name + " -6 1.11 0", "wait 0.1");
		Assert.True(Velocity(pickup.name).x > 0);
		p.Do("wait 1.3");
		// About 1.4 s after the move it is still in range.
		Assert.True(pickup != null && pickup.transform.position.z > -10);
		p.Do("wait 0.3");
		// By about 1.7 s it has passed z -10 and is removed; the bonus was never caught, so it is
		// not active.
		Assert.True(pickup == null);
		Assert.False(Active(p, type));
	}

	[Theory]
	[InlineData("bigPad", 6, "PadWide", " active", 15)]
	[InlineData("smallPad", 7, "PadSmall", " active", 15)]
	[InlineData("bigBall", 2, "Ball", "scale (1.5, 1.5, 1.5)", 15)]
	[InlineData("smallBall", 3, "Ball", "scale (0.5, 0.5, 0.5)", 15)]
	[InlineData("sealGap", 4, "SealGap", " active", 20)]
	public void TimedBonusShowsItsEffectAndIconUntilItsTimeRunsOut(string prefab, int type, string target, string effect, int seconds)
	{
		Play p = Level(5);
		string icon = "BonusIcon_" + prefab;
		// The first line of Look is the target's own line; child lines follow and are ignored.
		Assert.DoesNotContain(effect, p.Look(target).Split('\n')[0]);
		Catch(p, prefab, type);
		// Halfway through the bonus, e.g. 7.5 s for a 15 s bonus.
		p.Do("wait " + seconds / 2f);
		Assert.Contains(effect, p.Look(target).Split('\n')[0]);
		Assert.True(Shown(p, icon));
		// The icon's clip height drains with the time left, so halfway leaves 0.5.
		Assert.Equal(0.5, p.Get<tk2dClippedSprite>(icon).ClipRect.height, 0.02);
		// 0.2 s past the end, so the effect has surely stopped.
		p.Do("wait " + (seconds / 2f + 0.2f));
		Assert.DoesNotContain(effect, p.Look(target).Split('\n')[0]);
		Assert.False(Shown(p, icon));
	}

	[Theory]
	[InlineData("multi2", 0, 2)]
	[InlineData("multi3", 1, 3)]
	[InlineData("multi5", 13, 5)]
	public void MultiBallSplitsTheBallAndEndsWhenOneBallIsLeft(string prefab, int type, int balls)
	{
		Play p = Level(5);
		Catch(p, prefab, type);
		p.Do("wait 0.2");
		GameObject[] inPlay = Balls();
		Assert.Equal(balls, inPlay.Length);
		// Multi-ball 5 (type 13) splits into half-scale balls; the other multi-balls keep full
		// scale.
		Assert.All(inPlay, b => Assert.Equal(type == 13 ? 0.5f : 1f, b.transform.localScale.x));
		// The force added to each clone acts in the physics step after its Start, so the clones move off at the first ball's speed.
		Assert.All(inPlay, b => Assert.Equal(Velocity().magnitude, b.GetComponent<Rigidbody>().velocity.magnitude, 0.5));
		// Losing all balls but two leaves more than one in play, so the bonus must stay active.
		foreach (GameObject ball in inPlay.Skip(2))
			ball.transform.position = new Vector3(0, 0.5f, -16);
		p.Do("wait 0.2");
		Assert.True(Active(p, type));
		// Losing one of the last two leaves a single ball, which ends the bonus.
		inPlay[1].transform.position = new Vector3(0, 0.5f, -16);
		p.Do("wait 0.2");
		Assert.Single(Balls());
		Assert.False(Active(p, type));
		Assert.Equal(1f, inPlay[0].transform.localScale.x);
		// Lost extra balls cost no life: the four dots remain.
		Assert.Equal(4, LifeDots(p));
	}

	[Fact]
	public void SmallBallIsRefusedWhileTheBallRidesOnThePad()
	{
		Play p = Level(5, false);
		// Caught while the ball rides on the pad, the small ball is refused outright: no effect
		// and no icon.
		Catch(p, "smallBall", 3);
		p.Do("wait 0.3");
		Assert.Contains("scale (1.0, 1.0, 1.0)", p.Look("Ball"));
		Assert.False(Shown(p, "BonusIcon_smallBall"));
		p.Do("touch Began 640 360 2", "wait 0.1");
		Catch(p, "smallBall", 3);
		p.Do("wait 0.3");
		Assert.Contains("scale (0.5, 0.5, 0.5)", p.Look("Ball"));
	}

	[Fact]
	public void FastBallRunsThirtyPercentFasterForFifteenSeconds()
	{
		Play p = Level(5);
		float speed = Velocity().magnitude;
		// Type 11 comes in the small ball pickup yet gives the fast ball: speed changes, scale
		// does not.
		Catch(p, "smallBall", 11);
		p.Do("wait 0.2");
		Assert.Equal(1.3, Velocity().magnitude / speed, 0.01);
		Assert.True(Shown(p, "BonusIcon_smallBall"));
		Assert.Contains("scale (1.0, 1.0, 1.0)", p.Look("Ball"));
		p.Do("wait 15");
		// The tolerance allows for the force the ball gains each physics step.
		Assert.Equal(1, Velocity().magnitude / speed, 0.05);
		Assert.False(Shown(p, "BonusIcon_smallBall"));
	}

	[Fact]
	public void DrunkBallSwervesUntilItEnds()
	{
		Play p = Level(5);
		Catch(p, "drunkBall", 12);
		p.Do("wait 0.5");
		Vector3 swerved = Velocity();
		Assert.NotEqual(0f, swerved.x);
		p.Do("wait 0.1");
		// The direction keeps changing, not just a single turn.
		Assert.NotEqual(swerved.normalized, Velocity().normalized);
		Assert.True(Shown(p, "BonusIcon_drunkBall"));
		// 15.1 s after the catch the bonus has ended.
		p.Do("wait 14.5");
		Assert.False(Shown(p, "BonusIcon_drunkBall"));
		Vector3 straight = Velocity().normalized;
		p.Do("wait 0.5");
		Assert.True(Vector3.Angle(straight, Velocity()) < 0.1f);
	}

	// Level 5: Block7 in row 2 takes two ordinary hits; Block13 is an exploding block, and Block12 beside it is made one as a designer would.
	[Fact]
	public void ExplodingBallBreaksABlockAtOnceAndSetsOffExplodingBlocks()
	{
		Play p = Level(5);
		// Made exploding here so that the chain from Block13 can be seen to reach it.
		p.Get<BlockControl>("Block12").SetBlockType(BlockControl.blockTypesEnum.BLOCK_TYPE_DESTROYABLE_EXPLODING);
		Catch(p, "explodingBall", 9);
		Assert.True(Shown(p, "BonusIcon_explodingBall"));
		// One exploding-ball hit destroys two-hit Block7; Block13 goes off and takes Block12 with
		// it, while Block14 stays.
		p.Do("hit Ball Block7", "hit Ball Block13", "wait 3");
		Assert.False(Shown(p, "Block7"));
		Assert.False(Shown(p, "Block13"));
		Assert.False(Shown(p, "Block12"));
		Assert.True(Shown(p, "Block14"));
		// 8.1 s after the catch the bonus has run out.
		p.Do("wait 5.1");
		Assert.False(Shown(p, "BonusIcon_explodingBall"));
		p.Do("hit Ball Block9", "wait 2.5");
		// Without the bonus, one hit leaves Block9 standing.
		Assert.True(Shown(p, "Block9"));
	}

	// Level 5: Block3 lies 2 in front of z 4, Block13 8 behind it.
	[Fact]
	public void ElectricBallDamagesBlocksAroundItWithoutTouching()
	{
		Play p = Level(5);
		Catch(p, "electricBall", 17);
		// At z 4 the ball is 2 from Block3 and 8 from Block13, so only Block3 is in reach.
		p.Do("move Ball 0 0.5 4", "wait 0.1");
		Assert.True(Shown(p, "ElectricBallLine"));
		Assert.True(Shown(p, "BonusIcon_electricBall"));
		p.Do("wait 2.2");
		Assert.False(Shown(p, "Block3"));
		Assert.True(Shown(p, "Block13"));
		// 15.3 s after the catch the bonus has ended.
		p.Do("wait 13");
		Assert.False(Shown(p, "BonusIcon_electricBall"));
		// At z 10 the ball is 2 from Block13, yet after the bonus nothing is damaged and no line
		// is drawn.
		p.Do("move Ball 0 0.5 10", "wait 2.2");
		Assert.True(Shown(p, "Block13"));
		Assert.False(Shown(p, "ElectricBallLine"));
	}

	// The 3 s seal gap has no pickup of its own: it falls as the unknown pickup (or a level's pad translation sets it).
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SealGap3sClosesAfterThreeSecondsOrWhenTheBallHitsIt(bool hit)
	{
		Play p = Level(5);
		// Type 5 rides in the unknown pickup.
		Catch(p, "unknown", 5);
		p.Do("wait 0.1");
		Assert.True(Shown(p, "SealGap"));
		Assert.True(Shown(p, "BonusIcon_sealGap"));
		// A hit shuts the gap at once; otherwise it is still open at 2.6 s and shut by 3.1 s.
		p.Do(hit ? "hit Ball SealGap" : "wait 2.5", "wait 0.1");
		Assert.Equal(!hit, Shown(p, "SealGap"));
		p.Do("wait 0.5");
		Assert.False(Shown(p, "SealGap"));
		Assert.False(Shown(p, "BonusIcon_sealGap"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void StickyPadHoldsTheBallUntilATapOrItsEnd(bool tap)
	{
		Play p = Level(5);
		Catch(p, "stickyPad", 15);
		// The ball caught by a sticky pad stops dead.
		p.Do("enter Ball pad_", "wait 0.1");
		Assert.Equal(Vector3.zero, Velocity());
		float ballX = Host.FindAny("Ball").transform.position.x, padX = Host.FindAny("Pad").transform.position.x;
		p.Do("touch Began 640 360", "touch Moved 740 360", "touch Ended 740 360", "wait 0.1");
		Assert.NotEqual(padX, Host.FindAny("Pad").transform.position.x);
		// While held, the ball moves with the pad by exactly the pad's shift.
		Assert.Equal(Host.FindAny("Pad").transform.position.x - padX, Host.FindAny("Ball").transform.position.x - ballX, 0.001);
		Assert.Equal(Vector3.zero, Velocity());
		// A tap releases the ball and keeps the bonus; otherwise the bonus's end releases it and
		// takes the icon away.
		p.Do(tap ? "touch Began 740 360 2" : "wait 30", "wait 0.1");
		Assert.True(Velocity().z > 10);
		Assert.Equal(tap, Shown(p, "BonusIcon_stickyPad"));
	}

	[Fact]
	public void InstantChargeIsUsedUpOnTheNextPadHit()
	{
		Play p = Level(5);
		float speed = Velocity().magnitude;
		Catch(p, "charge", 16);
		Assert.True(Shown(p, "PadChargedFX"));
		Assert.True(Shown(p, "BonusIcon_charge"));
		p.Do("wait 1", "enter Ball pad_", "wait 0.1");
		Assert.False(Shown(p, "PadChargedFX"));
		Assert.False(Shown(p, "BonusIcon_charge"));
		// The charged hit sends the ball off at more than 1.8 times its launch speed.
		Assert.True(Velocity().magnitude > 1.8f * speed);
		p.Do("wait 2", "enter Ball pad_", "wait 0.1");
		// The next pad hit is ordinary again.
		Assert.Equal(1, Velocity().magnitude / speed, 0.05);
	}

	// Thunder strike has no pickup of its own: it falls as the unknown pickup. Seven strikes land on the floor or blocks around the ball.
	[Fact]
	public void ThunderStrikeStrikesSevenTimesAroundTheBall()
	{
		Play p = Level(5);
		float energy = Host.SceneObjects.Select(g => g.GetComponent<BlockControl>()).Where(b => b != null).Sum(b => b.m_blockEnergy);
		Catch(p, "unknown", 18);
		HashSet<GameObject> strikes = new HashSet<GameObject>();
		// 120 waits of 0.03 s watch 3.6 s; the set counts each strike once over the frames it
		// lives.
		for (int frame = 0; frame < 120; frame++)
		{
			p.Do("wait 0.03");
			strikes.UnionWith(Host.SceneObjects.Where(g => g.name == "ThunderStrike(Clone)"));
		}
		Assert.Equal(7, strikes.Count);
		Assert.All(strikes, s => Assert.True(Mathf.Abs(s.transform.position.x) <= 12 && s.transform.position.z >= -12 && s.transform.position.z <= 18 && s.transform.position.y == 0.5f));
		// Every strike is gone by the end of the watch.
		Assert.All(strikes, s => Assert.True(s == null));
		Assert.True(Host.SceneObjects.Select(g => g.GetComponent<BlockControl>()).Where(b => b != null).Sum(b => b.m_blockEnergy) < energy);
		// Once its strikes are done, thunder strike is no longer active.
		Assert.False(Active(p, 18));
	}

	// Frog view has no pickup of its own: it falls as the unknown pickup. The frog camera keeps its own tilt (8) over level resets.
	[Fact]
	public void FrogViewSwitchesToTheFrogCameraUntilALifeIsLost()
	{
		Play p = Level(5);
		// Before the catch the frog camera holds its tilt of 8.
		Assert.Equal(8, Host.FindAny("FrogCamera").transform.localRotation.eulerAngles.x, 0.1);
		Catch(p, "unknown", 8);
		Assert.True(Shown(p, "FrogCamera"));
		Assert.False(Shown(p, "MainCamera"));
		// On the catch it starts at a tilt of 40 and settles back to 8 within 1.2 s.
		Assert.Equal(40, Host.FindAny("FrogCamera").transform.localRotation.eulerAngles.x, 0.1);
		p.Do("wait 1.2");
		Assert.Equal(8, Host.FindAny("FrogCamera").transform.localRotation.eulerAngles.x, 0.1);
		// Losing the ball ends frog view and costs a life, from 4 dots to 3.
		p.Do("move Ball 0 0.5 -16", "wait 0.2");
		Assert.True(Shown(p, "MainCamera"));
		Assert.False(Shown(p, "FrogCamera"));
		Assert.Equal(3, LifeDots(p));
	}

	// Five lives show as four dots (the ball in play is the fifth).
	[Fact]
	public void ExtraLifeAddsALifeUpToTheInitialLives()
	{
		Play p = Level(5);
		// A life is lost first so the extra life has room to add one.
		p.Do("move Ball 0 0.5 -16", "wait 0.2");
		Assert.Equal(3, LifeDots(p));
		Catch(p, "extraLive", 19);
		Assert.Equal(4, LifeDots(p));
		Catch(p, "extraLive", 19);
		// A second extra life is capped at the initial lives.
		Assert.Equal(4, LifeDots(p));
	}

	// Level 12 offers frog view and thunder strike, which have no pickup prefab of their own: drawn, they fall as the unknown pickup.
	[Fact]
	public void BonusWithoutItsOwnPickupFallsAsTheUnknownPickup()
	{
		Play p = Level(12);
		// If 400 hits never draw type 8 or 18, Last returns another pickup and the next assert
		// fails.
		GameObject drawn = Hammer(p, "Block8", 400, g => Type(g) == 8 || Type(g) == 18).Last();
		int type = Type(drawn);
		Assert.Contains(type, new[] { 8, 18 });
		Assert.Equal("Bonus_unknown(Clone)", drawn.name);
		Host.Enter(drawn, Host.FindAny("pad_"));
		p.Do("wait 0.1");
		Assert.True(Active(p, type));
		// Only frog view (8) switches to the frog camera.
		Assert.Equal(type == 8, Shown(p, "FrogCamera"));
	}

	// 40 s without a block hit boosts the helpful pickups (x1.003 a physics step) for the next hit: level 12's multi-ball 2 drops.
	[Fact]
	public void LonelyBlocksBoostMakesTheNextHitDropAHelpfulPickup()
	{
		Play p = Level(12).Do("wait 40", "hit Ball Block8");
		Assert.Equal(0, Type(Pickups().Single()));
	}

	// The wide pad's own width (6) sets the bounce angle: a ball 2.9 right of its centre leaves at 58 degrees, not 87.
	[Fact]
	public void WidePadBouncesTheBallByItsOwnWidth()
	{
		Play p = Level(5);
		Catch(p, "bigPad", 6);
		p.Do("move Ball 2.9 0.5 -7", "enter Ball pad_");
		Assert.Equal(58, Vector3.Angle(Vector3.forward, Velocity()), 1);
	}
}
