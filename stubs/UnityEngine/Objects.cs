// Stand-in for the Unity engine: scene objects, their hierarchy and the scripts' base class.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Takes effect at the end of the frame, with the object's children.
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed here, and anything else fails the cast. Unity's
            // Destroy also accepts components and assets.
            Engine.doomed.Add((GameObject)obj);
        }

        // The copy is in the scene and starts the next frame.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only GameObjects can be copied here, while Unity's Instantiate also takes a
            // component or an asset.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            return copy;
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        // The transform is always the first.
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // A Transform (a RectTransform) takes the place of the one the object has.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform && components.Count > 0)
                components[0] = component;
            else
                components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Unlike Unity, each call prints a line and no OnEnable or OnDisable is sent.
            Engine.Log(name + (value ? " shown" : " hidden"));
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components = components.Select(c => c.Copy(copy)).ToList();
            copy.transform.SetParent(parent);
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// Components of inactive objects are included here, whereas Unity's
        /// GetComponentsInChildren with no argument leaves them out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        internal virtual Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }

        public override string ToString() => GetType().Name;
    }

    // A position is the parent's position plus the local one: parents neither rotate nor scale here.
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// This adds to the local position whatever the rotation, while Unity's Translate moves
        /// along the object's own axes by default.
        /// </summary>
        public void Translate(Vector3 translation) => localPosition += translation;
        public Transform GetChild(int index) => children[index];

        // A path of child names, such as "LeftArm/LeftHand"; null when one is missing.
        public Transform FindChild(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
                found = found?.children.FirstOrDefault(c => c.name == part);
            return found;
        }

        // Keeps the local position.
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position instead.
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> Tree() => children.SelectMany(c => c.Tree()).Prepend(this);

        internal override Component Copy(GameObject owner)
        {
            Transform copy = (Transform)base.Copy(owner);
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }

        public override string ToString() => $"position {position} rotation {localRotation} scale {localScale}";
    }

    public class RectTransform : Transform { }

    // The engine calls Start, Update and OnTriggerEnter2D by name, private as they are.
    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.time + time });
        }

        public void StartCoroutine(string methodName)
        {
            Engine.Step(new Engine.Timer { owner = this, steps = (IEnumerator)Engine.Call(this, methodName) });
        }
    }
}
