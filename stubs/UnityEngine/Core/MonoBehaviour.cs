// Stands in for UnityEngine.MonoBehaviour: coroutines and Invoke timers.
using System.Collections;

namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
        internal bool m_Awoken;
        internal bool m_EnableSent;
        internal bool m_Started;
        internal int m_Order;

        public Coroutine StartCoroutine(IEnumerator routine) {
            return CoroutineRunner.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value) {
            IEnumerator routine = EngineHost.CallForEnumerator(this, methodName, value);
            if (routine == null) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return CoroutineRunner.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) { CoroutineRunner.Stop(this, routine); }
        public void StopAllCoroutines() { CoroutineRunner.StopAll(this); }

        public void Invoke(string methodName, float time) { InvokeTimers.Add(this, methodName, time); }
        public void CancelInvoke(string methodName) { InvokeTimers.Cancel(this, methodName); }
    }
}
