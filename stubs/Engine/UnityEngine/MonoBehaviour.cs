// Stands in for UnityEngine.MonoBehaviour: a scripted component; its magic methods are found by name (see Lifecycle) and it runs coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Frame.StartCoroutine(this, routine);
        }
    }
}
