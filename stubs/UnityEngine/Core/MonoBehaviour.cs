// Stand-in for the Unity engine's MonoBehaviour: the base of game scripts, with coroutines and Invoke.
using System;
using System.Collections;
using EngineStub;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_startCalled;

        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.Invoke(this, methodName, value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }

        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }

        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeRoutine(methodName, time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(InvokeRoutine(methodName, time, repeatRate));
        }

        public void CancelInvoke() { Coroutines.Stop(this, "Invoke:"); }

        public void CancelInvoke(string methodName) { Coroutines.Stop(this, "Invoke:" + methodName); }

        public bool IsInvoking(string methodName) { return Coroutines.IsRunning(this, "Invoke:" + methodName); }

        IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
        {
            Coroutines.Current.m_methodName = "Invoke:" + methodName;
            if (time > 0f)
                yield return new WaitForSeconds(time);
            do
            {
                Messages.Invoke(this, methodName, null);
                if (repeatRate >= 0f)
                    yield return new WaitForSeconds(repeatRate);
            }
            while (repeatRate >= 0f);
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
