// Stand-in for the Unity engine: objects, components, transforms and the scene they make.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject original is handled here, so any other Object gives a null reference,
        /// and the copy leaves out every MonoBehaviour; Unity clones a component's whole object and
        /// every script on it.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject g = original as GameObject;
            GameObject copy = g.Copy(g.name + "(Clone)");
            copy.transform.parent = parent;
            return copy as T;
        }

        /// <summary>
        /// Only a GameObject is destroyed here, unparented and flagged at once; Unity also destroys
        /// components and waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.parent = null;
                g.MarkDestroyed();
            }
        }

        /// <summary>
        /// Empty in this stub; in Unity the object survives the next scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject g)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            return c;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects outside a canvas.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (inScene)
            {
                Engine.Roots.Add(this);
            }
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>())
                {
                    m.Wake();
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        private Component Add(System.Type type)
        {
            Component c = (Component)System.Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m && activeInHierarchy)
            {
                m.Wake();
            }
            return c;
        }

        // An engine component is added where the object has none, as the scene would have held it.
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            bool engineComponent = typeof(T).Assembly == typeof(GameObject).Assembly && !typeof(MonoBehaviour).IsAssignableFrom(typeof(T));
            return engineComponent ? (T)(object)Add(typeof(T)) : default(T);
        }

        public List<T> GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c);

        public List<T> GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    list.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return list;
        }

        internal GameObject Copy(string copyName)
        {
            GameObject g = new GameObject(copyName, false) { activeSelf = activeSelf };
            foreach (Component c in components)
            {
                if (!(c is Transform) && !(c is MonoBehaviour))
                {
                    g.components.Add(c.CopyTo(g));
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(child.gameObject.name).transform.parent = g.transform;
            }
            return g;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                else
                {
                    Engine.Roots.Remove(gameObject);
                }
                _parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        // Scenes and prefabs are not written: a part that does not exist yet is made blank.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.Find(c => c.gameObject.name == part);
                if (next == null)
                {
                    next = new GameObject(part, false).transform;
                    next.parent = t;
                }
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Rect rect;
    }

    public struct Rect
    {
        public float height;
    }
}
