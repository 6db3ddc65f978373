/// <summary> What was built, as the build stamps it. </summary>
public static class VersionInfo
{
	public const string ProductName = "Game";
	public const string TargetName = "Android";
	public const string Revision = "1";
}
