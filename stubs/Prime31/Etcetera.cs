// Stand-in for Prime31 Etcetera (Android), written from this project's callers: the alert is recorded and answered by the host.
using System;

namespace Prime31 {
public static class EtceteraAndroid {
	// Read by the host: the open alert, OpenAlertTitle null when none.
	public static string OpenAlertTitle, OpenAlertMessage, OpenAlertPositiveButton, OpenAlertNegativeButton;
	static EtceteraAndroid() { UnityEngine.Host.OnReset += Close; }
	internal static void Close() { OpenAlertTitle = OpenAlertMessage = OpenAlertPositiveButton = OpenAlertNegativeButton = null; }

	public static void showAlert(string title, string message, string positiveButton, string negativeButton) {
		OpenAlertTitle = title;
		OpenAlertMessage = message;
		OpenAlertPositiveButton = positiveButton;
		OpenAlertNegativeButton = negativeButton;
	}
}

public static class EtceteraAndroidManager {
	public static event Action<string> alertButtonClickedEvent;
	static EtceteraAndroidManager() { UnityEngine.Host.OnReset += () => alertButtonClickedEvent = null; }

	// Host: presses a button of the open alert (closes it, then raises the event); false when no alert is open.
	public static bool AnswerAlert(string button) {
		if (EtceteraAndroid.OpenAlertTitle == null) return false;
		EtceteraAndroid.Close();
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
		return true;
	}
}
}
