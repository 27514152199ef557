// Stand-in for 2D Toolkit (headless), written from this project's callers: components that hold their values.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
	public float ZoomFactor = 1f;
	public int nativeResolutionWidth = 1280, nativeResolutionHeight = 720;
}

public class tk2dCameraAnchor : MonoBehaviour {
	public Vector2 AnchorOffsetPixels;
}

public class tk2dTextMesh : MonoBehaviour {
	/// <summary>
	/// Setting this redraws nothing here, while in 2D Toolkit it also rebuilds the text mesh.
	/// </summary>
	public string text = "";
	public int maxChars = 16;
	public Color color = Color.white;
}

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
}

public class tk2dSprite : tk2dBaseSprite {}

public class tk2dClippedSprite : tk2dBaseSprite {
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dUIProgressBar : MonoBehaviour {
	public float Value;
}

public class tk2dUIScrollbar : MonoBehaviour {
	public float Value;
}
