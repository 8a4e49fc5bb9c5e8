// Stand-in for the Unity engine: coroutine handles and yield instructions.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine; `yield return` of one waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitingFor;
        internal int waitFrame;
        internal float waitUntil;
        internal bool done;
    }

    /// <summary>Resumes once Time.time has advanced by the given seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Resumes at the end of the frame, after all coroutines of the frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
