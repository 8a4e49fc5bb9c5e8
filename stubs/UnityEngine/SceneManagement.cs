// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are loaded through Engine).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Same as Application.LoadLevel: loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
    }
}
