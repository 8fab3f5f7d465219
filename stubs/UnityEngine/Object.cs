// Stand-in for Unity's Object: a destroyed object compares equal to null. Prefabs are template
// GameObjects kept inactive, so they take no part in the scene (in Unity they lie outside it);
// Instantiate returns an active copy of one, with copies of its components, and wakes it.
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            return (a is null || b is null) ? IsGone(a) && IsGone(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        static bool IsGone(Object o)
        {
            return o is null || o.destroyed;
        }

        public static Object Instantiate(Object original)
        {
            Transform transform = ((GameObject)original).transform;
            return Instantiate(original, transform.position, transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in source.components)
                copy.Attach(component.Copy());
            copy.SetActive(true);
            return copy;
        }

        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is GameObject gameObject)
            {
                Engine.objects.Remove(gameObject);
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                    Engine.components.Remove(component);
                }
                foreach (Transform child in gameObject.transform.children.ToList())
                    Destroy(child.gameObject);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.components.Where(c => c.gameObject.activeSelf).OfType<T>().ToArray();
        }
    }
}
