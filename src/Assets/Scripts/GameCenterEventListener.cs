/*
 * An empty MonoBehaviour with no members; attaching it does nothing.
 */
using UnityEngine;

public class GameCenterEventListener : MonoBehaviour 
{	
}
