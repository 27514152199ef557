// Device quality levels on the 1-4 scale of ApplicationInitialSetup.s_qualitySettings.
public static class EDeviceQuality
{
	public const int QUALITY_LOW = ApplicationInitialSetup.qualitySettingsEnum.QUALITY_FASTEST;
	public const int QUALITY_MEDIUM = ApplicationInitialSetup.qualitySettingsEnum.QUALITY_FINE;
}
