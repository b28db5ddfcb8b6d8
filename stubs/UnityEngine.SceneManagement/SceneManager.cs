/* Stands in for Unity's SceneManager: a load happens at the end of the current frame (every
   root object not kept by DontDestroyOnLoad is destroyed, then the host builds the named scene).
   LoadSceneAsync has nothing to wait for here: its progress is already 0.9, and the scene loads
   at the end of the frame in which allowSceneActivation is true. */
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.pendingScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation(sceneName);
            PlayerLoop.pendingLoads.Add(op);
            return op;
        }
    }
}
