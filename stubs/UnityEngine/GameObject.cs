// Stand-in for Unity's GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>
        /// Starts null here, where Unity's default tag is "Untagged".
        /// </summary>
        public string tag;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;
        public bool activeSelf { get { return active; } }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>Public List fields start empty, as Unity's serializer leaves them.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            foreach (var field in typeof(T).GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                field.SetValue(component, Activator.CreateInstance(field.FieldType));
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            if (active && !Engine.loading)
                component.Wake();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            active = value;
            if (active && !Engine.loading)
                foreach (Component component in components.ToList())
                    component.Wake();
        }

        /// <summary>
        /// Any string works as a tag here, unlike Unity, which throws for a tag not defined in the
        /// tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.active && o.tag == tag).ToArray();
        }
    }
}
