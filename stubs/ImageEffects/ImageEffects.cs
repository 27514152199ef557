// Stand-in for the Unity image effects (headless), written from this project's callers: components the game switches on and off.
using UnityEngine;

public class ScreenOverlay : MonoBehaviour {}
public class FastBloom : MonoBehaviour {}
public class Vignetting : MonoBehaviour {}
public class Blur : MonoBehaviour {}
