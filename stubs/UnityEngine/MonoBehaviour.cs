// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not available outside Unity).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator p_routine) => Host.StartCoroutine(this, p_routine);

        public void StopAllCoroutines() => Host.StopCoroutines(this);
    }
}
