// Stand-in for Unity's static services: Time (a fixed step set by the host), Debug (the console),
// Application, SystemInfo, QualitySettings, LayerMask, Screen (1080 x 1920) and Input (the host's
// finger).
namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime = 1 / 60f, unscaledDeltaTime = 1 / 60f, timeScale = 1;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
        public static void LogError(object message) => Engine.Log("Error: " + message);
    }

    public enum SystemLanguage { English }

    public static class Application
    {
        /// <summary>Project settings, set by the host.</summary>
        public static string version = "", identifier = "";
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static void OpenURL(string url) => Debug.Log("open " + url);
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Play host";
        public static string operatingSystem => System.Environment.OSVersion.ToString();
    }

    public static class QualitySettings
    {
        static int level = 1;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Obstacle", "Outsiders" };
        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        /// <summary>Set by the host's touch command.</summary>
        public static bool touching;
        public static Vector3 mousePosition;
        public static bool GetMouseButton(int button) => button == 0 && touching;
    }
}
