// The quality levels of ApplicationInitialSetup.s_qualitySettings (1-4, as QualityLevel1Selected..QualityLevel4Selected write them).
public partial class ApplicationInitialSetup
{
	/// <summary>
	/// No constant is defined for level 3 of the 1-4 range.
	/// </summary>
	public static class qualitySettingsEnum
	{
		public const int QUALITY_FASTEST = 1;
		public const int QUALITY_FINE = 2;
		public const int QUALITY_BEAUTIFUL = 4;
	}
}
