// Stand-in for the Unity engine: objects, components, transforms and the copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static Object Instantiate(Object original)
        {
            GameObject go = (GameObject)original;
            var map = new Dictionary<object, object>();
            GameObject copy = go.Copy(null, map);
            // References inside the copy point into the copy.
            foreach (object o in map.Values)
            {
                if (!(o is Component c)) continue;
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
                    }
                }
            }
            PlayerLoop.Awake(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            PlayerLoop.destroy.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public int layer;
        internal bool active = true;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = PlayerLoop.FindMethod(c.GetType(), methodName);
                if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { layer = layer, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.parent = parent;
            foreach (Component c in components)
            {
                if (c == transform) continue;
                Component cc = c.Clone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform) child.gameObject.Copy(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;
        internal List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (_parent != null) _parent.children.Add(this);
            }
        }

        // Parents translate and scale their children; rotation is not modelled.
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parent == null) return localPosition;
                Vector3 s = parent.lossyScale;
                return parent.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
            }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 s = parent.lossyScale;
                Vector3 d = value - parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Transform Find(string n)
        {
            foreach (Transform child in children)
            {
                if (child.gameObject.name == n) return child;
            }
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class PropertyAttribute : Attribute
    {
    }
}
