// Stand-in for Unity's UnityEngine (engine host): MonoBehaviour with coroutines, Coroutine and the yield instructions.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool started;

        // Runs to the first yield at once; refused (logged, null) while the object is inactive, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.startCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) => EngineLoop.startCoroutine(this, EngineLoop.send(this, methodName) as IEnumerator);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal bool endOfFrame;
        internal int frame;
        internal double due;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
