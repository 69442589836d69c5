// Stand-in for the Unity engine: what a coroutine can wait for (a frame, seconds of scaled time, another
// coroutine, an asynchronous operation).
namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>
    /// A load that takes a few frames: progress rises by 0.3 a frame to 0.9, then the scene (if any)
    /// becomes active at the end of the next frame and the operation is done.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        float loaded;

        public bool isDone { get; private set; }

        public float progress
        {
            get { return isDone ? 1f : loaded; }
        }

        internal void Tick()
        {
            if (loaded < 0.9f)
            {
                loaded = Mathf.Min(0.9f, loaded + 0.3f);
                return;
            }
            isDone = true;
            if (sceneName != null)
            {
                Engine.SceneReady(sceneName);
            }
        }
    }
}
