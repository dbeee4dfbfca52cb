// Stand-in for the game engine's API (UnityEngine.SceneManagement): scene loading by name, and AsyncOperation.
namespace UnityEngine
{
    /// <summary>Progress of an operation that completes in a later frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads the scenes that the host registered with EngineLoop.RegisterScene.</summary>
    public static class SceneManager
    {
        /// <summary>The scene is replaced during the next frame; the operation is then done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EngineLoop.s_PendingLoads.Add((sceneName, op));
            return op;
        }
    }
}
