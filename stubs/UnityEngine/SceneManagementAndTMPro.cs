// Stand-in for Unity's scene manager (a load waits for the host) and TextMesh Pro text.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string pendingScene;

        public static void LoadScene(string sceneName) => pendingScene = sceneName;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
