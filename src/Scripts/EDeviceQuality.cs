// Device quality levels on the 1-4 scale of ApplicationInitialSetup.s_qualitySettings.
public static class EDeviceQuality
{
	public const int QUALITY_LOW = 1;
	public const int QUALITY_MEDIUM = 2;
}
