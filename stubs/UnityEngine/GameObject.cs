// Stand-in for the engine, written for this project: not the real engine. GameObject, the
// component base classes and the transform hierarchy (plain stored values, no layout).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal int m_Layer;
        internal bool inScene;
        internal bool ddol;
        private readonly RectTransform m_Transform;

        public GameObject(string name)
        {
            this.name = name;
            Engine.RegisterObject(this);
            // Every new object gets a RectTransform in this stub, where Unity gives a plain
            // Transform unless a RectTransform is added.
            m_Transform = (RectTransform)Engine.AddComponentRaw(this, typeof(RectTransform));
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public int layer { get => m_Layer; set => m_Layer = value; }
        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.parentT)
                    if (!t.gameObject.m_Active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool before = activeInHierarchy;
            m_Active = value;
            Engine.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        /// <summary>Every component of type T on this object (used by the host).</summary>
        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>This object's components first, then those of active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in m_Transform.children)
            {
                if (!child.gameObject.m_Active) continue;
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>The first active scene object with that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awoken, enabledState, started, startQueued;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;

        internal override string GetName() => m_GameObject?.name;
        internal override void SetName(string value) { if ((object)m_GameObject != null) m_GameObject.name = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        /// <summary>Stops the routines of this behaviour that were started by that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in routines.ToArray())
                if (co.methodName == methodName) Engine.EndCoroutine(co);
        }

        public void StopAllCoroutines() => Engine.StopAll(this);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0f) { Debug.LogError("Invoke repeat rate has to be larger than 0"); return; }
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        /// <summary>No hierarchy math here: the position is the stored local position.</summary>
        public Vector3 position { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform parent) => Engine.Reparent(this, parent);
        /// <summary>
        /// The worldPositionStays flag is ignored and no values change when reparenting in this
        /// stub, while Unity with true (the default) rewrites the local position, rotation and
        /// scale to keep the world ones.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays) => Engine.Reparent(this, parent);

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>A child by name (or a path of names separated by '/'), active or not.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchoredPosition;
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_OffsetMin;

        /// <summary>
        /// The rect always starts at 0,0 and takes its size from sizeDelta alone, while Unity
        /// offsets it by the pivot (a 100-wide rect with pivot 0.5 starts at x = -50) and stretches
        /// it with the anchors.
        /// </summary>
        public Rect rect => new Rect(0f, 0f, m_SizeDelta.x, m_SizeDelta.y);
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        /// <summary>
        /// offsetMin is stored on its own in this stub, while in Unity it is computed from and
        /// writes back to anchoredPosition and sizeDelta.
        /// </summary>
        public Vector2 offsetMin { get => m_OffsetMin; set => m_OffsetMin = value; }
    }
}
