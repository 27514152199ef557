using UnityEngine;

// The level designer's part of the placeholder layouts: every level object carries its own ID, as in the game's levels,
// since the scripted actions and the blocks dropper re-point their connected objects to the level's copies by it
// (walking the whole loaded level). The mechanisms themselves are built into a level by the tests (tests/MechanismTests.cs).
public static class LevelMechanisms
{
	public static void Add(GameObject level)
	{
		int id = 1000;
		foreach (Transform t in level.GetComponentsInChildren<Transform>(true))
			if (t.GetComponent<ID>() == null)
				t.gameObject.AddComponent<ID>().m_ID = ++id;
	}
}
