// Stand-in for Unity's MonoBehaviour: a coroutine runs to its first yield at once.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }
}
