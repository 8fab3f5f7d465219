// Stand-in for Unity's Component; Awake, Start and FixedUpdate are called by name, as Unity does.
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        internal bool awoken, started;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Wake()
        {
            if (awoken)
                return;
            awoken = true;
            Call("Awake");
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        /// <summary>
        /// MemberwiseClone leaves the copy sharing list and other reference fields with the
        /// original, unlike Unity's Instantiate, which gives a clone its own copies of serialized
        /// lists.
        /// </summary>
        internal Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }
}
