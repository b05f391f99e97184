// Stand-in for Unity's SceneManager: a scene loads at the end of the frame, from the builder that
// the host registered for its index.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
    }
}
