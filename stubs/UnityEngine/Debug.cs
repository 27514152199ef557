// Stand-in for UnityEngine (headless): Debug, one line per message on Host.Log.
namespace UnityEngine {

public static class Debug {
	public static void Log(object message) { Host.Log.WriteLine(message); }
}

}
