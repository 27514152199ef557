// Stand-in for UnityEngine (headless): Resources (assets the host registered by path) and TextAsset.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public static class Resources {
	internal static Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

	static Object Load(string path) { return s_assets.TryGetValue(path, out Object o) && o ? o : null; }
	public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
	/// <summary>
	/// Frees nothing and returns a finished operation, unlike Unity, which unloads asynchronously.
	/// </summary>
	public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
}

public class TextAsset : Object {
	public TextAsset(string text) { this.text = text; }
	public string text { get; private set; }
	public override string ToString() { return text; }
}

}
