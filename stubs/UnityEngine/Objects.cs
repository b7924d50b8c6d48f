// Stand-in for the Unity engine (a host program, not rebuilt here): game objects, components and
// the frame loop, with only the members that the game's scripts and its start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        // Copies the prefab's whole hierarchy; references into it point at the copies, others are kept.
        public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(copies, null);
            foreach (var pair in copies) {
                if (pair.Key is Component && !(pair.Key is Transform)) {
                    // Every instance field, private ones included, is copied here. Unity's
                    // Instantiate carries over serialized fields only, so private unserialized
                    // state would start at its default there.
                    Engine.CopyFields(pair.Key, pair.Value, copies);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeSelf) {
                Engine.Wake(copy);
            }
            return copy;
        }

        public static T[] FindObjectsOfType<T> () where T : Object {
            return Engine.Components<T>().ToArray();
        }

        /// <summary>
        /// Unity's Destroy accepts any Object, such as a component, defers removal to the end of
        /// the frame and calls OnDestroy. This stub casts to GameObject and drops it from the scene
        /// at once, with no OnDestroy.
        /// </summary>
        public static void Destroy (Object obj) {
            ((GameObject)obj).transform.parent = null;
            Engine.roots.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject (string name) {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public GameObject gameObject {
            get { return this; }
        }

        public bool activeSelf {
            get { return active; }
        }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find (string name) {
            return Engine.Active(Engine.roots).FirstOrDefault(go => ("/" + go.Path()).EndsWith("/" + name));
        }

        public static GameObject FindGameObjectWithTag (string tag) {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        /// <summary>
        /// A tag not defined in the project gives an empty array here, and so null from
        /// FindGameObjectWithTag, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag (string tag) {
            return Engine.Active(Engine.roots).Where(go => go.tag == tag).ToArray();
        }

        public T GetComponent<T> () {
            return components.OfType<T>().FirstOrDefault();
        }

        // A Transform added here (a RectTransform) takes the place of the plain one.
        public T AddComponent<T> () where T : Component, new() {
            T component = new T { gameObject = this };
            if (component is Transform) {
                components.Remove(transform);
                transform = component as Transform;
            }
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive (bool value) {
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy) {
                Engine.Wake(this);
            }
        }

        /// <summary>
        /// Here only methods whose parameter count equals the argument count are called, and a
        /// message nobody handles passes silently. Unity's SendMessage takes one optional value and
        /// also calls a parameterless receiver when a value is given. By default it logs an error
        /// when there is no receiver.
        /// </summary>
        public void SendMessage (string methodName, params object[] args) {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
                Engine.Send(behaviour, methodName, args);
            }
        }

        internal string Path () {
            return transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;
        }

        internal GameObject Copy (Dictionary<Object, Object> copies, Transform parent) {
            var copy = new GameObject(name) { tag = tag, active = active };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => c != transform)) {
                var copied = (Component)Activator.CreateInstance(component.GetType());
                copied.gameObject = copy;
                copy.components.Add(copied);
                copies[component] = copied;
            }
            for (int i = 0; i < transform.childCount; i++) {
                transform.GetChild(i).gameObject.Copy(copies, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        internal bool awoken;
        internal bool started;

        public Transform transform {
            get { return gameObject.transform; }
        }

        public T GetComponent<T> () {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain field here: changing it calls neither OnEnable nor OnDisable, which Unity calls
        /// when enabled changes on an active object.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine {
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds (float seconds) {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour {
        public void Invoke (string methodName, float time) {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, time = time });
        }

        public Coroutine StartCoroutine (IEnumerator routine) {
            Engine.Resume(this, routine);
            return new Coroutine();
        }

        public static void print (object message) {
            Console.WriteLine(message);
        }
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        // A child's position is its parent's position plus localPosition scaled by the parent's localScale.
        public Vector3 position {
            get {
                if (parent == null) {
                    return localPosition;
                }
                // Rotation plays no part here, unlike Unity, where the parent's rotation also
                // turns the child's offset.
                Vector3 origin = parent.position, scale = parent.localScale;
                return new Vector3(origin.x + localPosition.x * scale.x, origin.y + localPosition.y * scale.y, origin.z + localPosition.z * scale.z);
            }
            set {
                if (parent == null) {
                    localPosition = value;
                    return;
                }
                Vector3 origin = parent.position, scale = parent.localScale;
                localPosition = new Vector3((value.x - origin.x) / scale.x, (value.y - origin.y) / scale.y, (value.z - origin.z) / scale.z);
            }
        }

        public Transform parent {
            get { return parentTransform; }
            // Reparenting keeps localPosition here, so the world position moves with the new
            // parent; Unity's parent setter keeps the world position and adjusts localPosition.
            set {
                if (parentTransform != null) {
                    parentTransform.children.Remove(this);
                } else {
                    Engine.roots.Remove(gameObject);
                }
                parentTransform = value;
                if (value != null) {
                    value.children.Add(this);
                } else {
                    Engine.roots.Add(gameObject);
                }
            }
        }

        public int childCount {
            get { return children.Count; }
        }

        public Transform GetChild (int index) {
            return children[index];
        }

        /// <summary>
        /// Only direct children are matched, by exact name; Unity's FindChild also accepts a
        /// slash-separated path to a deeper descendant.
        /// </summary>
        public Transform FindChild (string name) {
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    // The host's side: the start builds scenes through sceneBuilder and runs frames.
    public static class Engine {
        internal class Timer {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float time;
        }

        public static Action<int> sceneBuilder;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static int sceneIndex;
        internal static int nextScene = -1;

        // A prefab is kept out of the scene: Find does not see it and it gets no calls.
        public static GameObject Prefab (GameObject gameObject) {
            roots.Remove(gameObject);
            return gameObject;
        }

        public static void LoadScene (int buildIndex) {
            roots.Clear();
            timers.Clear();
            sceneIndex = buildIndex;
            sceneBuilder(buildIndex);
            foreach (GameObject root in roots.ToList()) {
                Wake(root);
            }
            RunStarts();
        }

        public static void Frame (float seconds) {
            Time.deltaTime = seconds * Time.timeScale;
            RunStarts();
            Call("FixedUpdate");
            foreach (Rigidbody2D body in Components<Rigidbody2D>()) {
                body.Step(Time.deltaTime);
            }
            Call("Update");
            foreach (Timer timer in timers.ToList()) {
                timer.time -= Time.deltaTime;
                if (timer.time <= 0) {
                    timers.Remove(timer);
                    if (!timer.owner.gameObject.activeInHierarchy) {
                        continue;
                    }
                    if (timer.routine == null) {
                        Send(timer.owner, timer.method);
                    } else {
                        Resume(timer.owner, timer.routine);
                    }
                }
            }
            Input.EndFrame();
            if (nextScene >= 0) {
                int buildIndex = nextScene;
                nextScene = -1;
                LoadScene(buildIndex);
            }
        }

        internal static List<GameObject> Active (IEnumerable<GameObject> gameObjects) {
            var active = new List<GameObject>();
            foreach (GameObject go in gameObjects.Where(go => go.activeSelf)) {
                active.Add(go);
                active.AddRange(Active(Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject)));
            }
            return active;
        }

        internal static List<T> Components<T> () {
            return Active(roots).SelectMany(go => go.components.OfType<T>()).ToList();
        }

        // Awake the first time an object is active, then OnEnable, component by component.
        internal static void Wake (GameObject gameObject) {
            foreach (GameObject go in Active(new[] { gameObject })) {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList()) {
                    if (!go.activeInHierarchy) {
                        break;
                    }
                    if (!behaviour.awoken) {
                        behaviour.awoken = true;
                        Send(behaviour, "Awake");
                    }
                    if (behaviour.enabled) {
                        Send(behaviour, "OnEnable");
                    }
                }
            }
        }

        private static void RunStarts () {
            List<MonoBehaviour> waiting;
            while ((waiting = Components<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList()).Count > 0) {
                foreach (MonoBehaviour behaviour in waiting.Where(b => b.gameObject.activeInHierarchy)) {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        private static void Call (string message) {
            foreach (MonoBehaviour behaviour in Components<MonoBehaviour>()) {
                if (behaviour.enabled && behaviour.started && behaviour.gameObject.activeInHierarchy) {
                    Send(behaviour, message);
                }
            }
        }

        internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
            try {
                if (routine.MoveNext()) {
                    var wait = routine.Current as WaitForSeconds;
                    timers.Add(new Timer { owner = owner, routine = routine, time = wait == null ? 0 : wait.seconds });
                }
            } catch (Exception e) {
                Log(e);
            }
        }

        // Calls a script's message; an exception in it is written out and the frame goes on.
        internal static void Send (object target, string method, params object[] args) {
            MethodInfo found = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            try {
                if (found != null) {
                    found.Invoke(target, args);
                }
            } catch (TargetInvocationException e) {
                Log(e.InnerException);
            }
        }

        private static void Log (Exception e) {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }

        // Lists and dictionaries are copied with their component, as Unity's serializer does.
        internal static void CopyFields (Object from, Object to, Dictionary<Object, Object> copies) {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType) {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object value = field.GetValue(from);
                    Object copy;
                    if (value is Object && copies.TryGetValue((Object)value, out copy)) {
                        value = copy;
                    } else if (value is ICollection && value.GetType().IsGenericType) {
                        value = Activator.CreateInstance(value.GetType(), value);
                    }
                    field.SetValue(to, value);
                }
            }
        }
    }
}
