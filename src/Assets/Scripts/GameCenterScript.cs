/*
 * Declares no members, so this component adds no behaviour to its object.
 */
using UnityEngine;

public class GameCenterScript : MonoBehaviour {
}
