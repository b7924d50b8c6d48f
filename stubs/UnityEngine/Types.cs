// Stand-in for the Unity engine (a host program, not rebuilt here): values, time, input, saved
// preferences, 2D physics bodies, the animator, audio, UI and scenes, with only the members that
// the game's scripts and its start call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2 (float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3 (Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2 (Vector3 v) {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3 (float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion {
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;

        public static float Atan2 (float y, float x) {
            return (float)Math.Atan2(y, x);
        }

        public static float Sqrt (float f) {
            return (float)Math.Sqrt(f);
        }
    }

    public static class Time {
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }
    }

    // The start sets the finger; GetMouseButtonDown and GetMouseButtonUp hold for one frame.
    public static class Input {
        public static Vector3 mousePosition;
        private static bool isHeld, isDown, isUp;

        public static void Touch (Vector3 position) {
            mousePosition = position;
            isDown = !isHeld;
            isHeld = true;
        }

        public static void Lift () {
            isUp = isHeld;
            isHeld = false;
        }

        public static bool GetMouseButtonDown (int button) {
            return isDown;
        }

        public static bool GetMouseButtonUp (int button) {
            return isUp;
        }

        internal static void EndFrame () {
            isDown = isUp = false;
        }
    }

    // Kept in memory, and in the file that the start names so that progress lasts between runs.
    public static class PlayerPrefs {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        private static string file;

        public static void Open (string path) {
            file = path;
            values.Clear();
            if (file != null && File.Exists(file)) {
                foreach (string[] pair in File.ReadAllLines(file).Select(line => line.Split('='))) {
                    values[pair[0]] = int.Parse(pair[1]);
                }
            }
        }

        public static int GetInt (string key, int defaultValue = 0) {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt (string key, int value) {
            values[key] = value;
            Save();
        }

        public static void DeleteKey (string key) {
            values.Remove(key);
            Save();
        }

        private static void Save () {
            if (file != null) {
                File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
            }
        }
    }

    public static class Debug {
        public static void Log (object message) {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform {
        OSXPlayer,
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application {
        public static int targetFrameRate;

        public static RuntimePlatform platform {
            get { return RuntimePlatform.LinuxPlayer; }
        }
    }

    public class Camera : Behaviour {
        public static Camera main {
            get {
                GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }
    }

    // Velocity moves the body every fixed step; a force is applied at the next one (mass 1).
    // No gravity and no collision solving: contacts are the start's.
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public bool isKinematic;
        private Vector2 force;

        public void AddForce (Vector2 force) {
            this.force = new Vector2(this.force.x + force.x, this.force.y + force.y);
        }

        internal void Step (float step) {
            if (!isKinematic) {
                velocity = new Vector2(velocity.x + force.x * step, velocity.y + force.y * step);
            }
            force = new Vector2(0, 0);
            transform.position = new Vector3(transform.position.x + velocity.x * step, transform.position.y + velocity.y * step, transform.position.z);
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size;
    }

    public class Collision2D {
        public GameObject gameObject;
    }

    public struct AnimatorStateInfo {
        private readonly string name;

        internal AnimatorStateInfo (string name) {
            this.name = name;
        }

        public bool IsName (string name) {
            return this.name == name;
        }
    }

    // Keeps its parameters, and a current state for each layer, which Play sets.
    public class Animator : Behaviour {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        private Dictionary<int, string> states = new Dictionary<int, string>();

        public void SetFloat (string name, float value) {
            parameters[name] = value;
        }

        public void SetBool (string name, bool value) {
            parameters[name] = value;
        }

        public bool GetBool (string name) {
            return parameters.ContainsKey(name) && parameters[name].Equals(true);
        }

        public void SetTrigger (string name) {
            parameters[name] = true;
        }

        public void Play (string stateName, int layer) {
            states[layer] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
            string name;
            states.TryGetValue(layerIndex, out name);
            return new AnimatorStateInfo(name);
        }
    }

    public class SpriteRenderer : Behaviour {
    }

    public class AudioClip : Object {
    }

    // No sound device here: it plays nothing.
    public class AudioSource : Behaviour {
        public void PlayOneShot (AudioClip clip) {
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
    }

    // onClick stands for the inspector's wiring of the button to its handler.
    public class Button : Behaviour {
        public bool interactable = true;
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex;
    }

    // A load takes effect at the end of the frame: the start's builder makes the scene again.
    public static class SceneManager {
        public static void LoadScene (int sceneBuildIndex) {
            Engine.nextScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene () {
            return new Scene { buildIndex = Engine.sceneIndex };
        }
    }
}
