using UnityEngine;

// A level object's identifier, the same in the level prefab and in its copy in the scene.
public class ID : MonoBehaviour
{
	/// <summary>
	/// Compared as a plain integer; nothing here keeps values unique.
	/// </summary>
	public int m_ID;
}
