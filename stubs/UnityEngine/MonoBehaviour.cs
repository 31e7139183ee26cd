// Stands in for Unity's MonoBehaviour, coroutines and yield instructions, invokes, StateMachineBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object waitingOn;
        internal int yieldFrame;
        internal double resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => StandIn.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = StandIn.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StandIn.StartCoroutine(this, (IEnumerator)m.Invoke(this, value == null ? new object[0] : new[] { value }), methodName);
        }

        /// <summary>Stops the coroutines of that name that were started by name.</summary>
        public void StopCoroutine(string methodName) => StandIn.StopCoroutines(this, c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => StandIn.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => StandIn.StopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => StandIn.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => StandIn.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => StandIn.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => StandIn.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => StandIn.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// Carries no data here, unlike Unity's, which reports the state's hash and time.
    /// </summary>
    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        /// <summary>
        /// Only OnStateExit exists here; Unity also offers OnStateEnter and OnStateUpdate.
        /// </summary>
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
