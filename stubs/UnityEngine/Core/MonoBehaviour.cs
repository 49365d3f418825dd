// Stand-in for Unity's MonoBehaviour: script components with coroutines and delayed calls; messages are found by reflection.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + m_GameObject.m_Name + "' is inactive!");
                return null;
            }
            return Scheduler.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Scheduler.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvoke(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
