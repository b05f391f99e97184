/// <summary>
/// Static holder for the build-mode flag and the CSV text Host.Start reads from --build.
/// </summary>
public static class BuildManager
{
    public static bool isBuildModeActive;
    public static string csvText;
}
