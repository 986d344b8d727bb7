// A plain stand-in for the Unity engine, written for these scripts: the frame loop, box triggers, time, keys and the log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject> ();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject> ();
        private static readonly HashSet<(GameObject, GameObject)> overlapping = new HashSet<(GameObject, GameObject)> ();
        private const float TOLERANCE = 1e-4f;

        // The live objects, in creation order.
        public static IReadOnlyList<GameObject> scene { get { return objects; } }

        // Empties the scene, as a fresh start of the game would.
        public static void Clear () {
            objects.Clear ();
            behaviours.Clear ();
            destroyed.Clear ();
            overlapping.Clear ();
            Input.Hold (new KeyCode[0]);
            Input.Hold (new KeyCode[0]);
        }

        // One frame of Time.deltaTime seconds with these keys held, in Unity's order.
        public static void Frame (params KeyCode[] held) {
            Input.Hold (held);
            foreach (MonoBehaviour behaviour in behaviours.ToArray ()) {
                if (behaviour.enabled && !behaviour.started) {
                    behaviour.started = true;
                    Send (behaviour, "Start");
                }
            }
            Triggers ();
            foreach (string message in new[] { "Update", "LateUpdate" }) {
                foreach (MonoBehaviour behaviour in behaviours.ToArray ()) {
                    if (behaviour.enabled && behaviour.started) {
                        Send (behaviour, message);
                    }
                }
            }
            foreach (GameObject gameObject in destroyed) {
                objects.Remove (gameObject);
                behaviours.RemoveAll (behaviour => behaviour.gameObject == gameObject);
            }
            destroyed.Clear ();
        }

        // Each object with a Collider is a box at its world position, its world scale the size.
        private static void Triggers () {
            List<GameObject> boxes = objects.Where (o => o.GetComponent<Collider> () != null).ToList ();
            overlapping.RemoveWhere (pair => !boxes.Contains (pair.Item1) || !boxes.Contains (pair.Item2));
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    (GameObject, GameObject) pair = (boxes[i], boxes[j]);
                    // In this stub any two overlapping objects with colliders get trigger
                    // messages, with no Rigidbody or isTrigger needed, unlike Unity.
                    bool now = Overlap (boxes[i].transform, boxes[j].transform);
                    if (now && overlapping.Add (pair)) {
                        Tell (pair, "OnTriggerEnter");
                    } else if (!now && overlapping.Remove (pair)) {
                        Tell (pair, "OnTriggerExit");
                    }
                }
            }
        }

        private static bool Overlap (Transform a, Transform b) {
            Vector3 gap = a.position - b.position, size = (a.lossyScale + b.lossyScale) * 0.5f;
            return Math.Abs (gap.x) < Math.Abs (size.x) - TOLERANCE
                && Math.Abs (gap.y) < Math.Abs (size.y) - TOLERANCE
                && Math.Abs (gap.z) < Math.Abs (size.z) - TOLERANCE;
        }

        // Goes to every MonoBehaviour on each of the two objects, enabled or not.
        private static void Tell ((GameObject, GameObject) pair, string message) {
            foreach (MonoBehaviour behaviour in pair.Item1.components.OfType<MonoBehaviour> ()) {
                Send (behaviour, message, pair.Item2.GetComponent<Collider> ());
            }
            foreach (MonoBehaviour behaviour in pair.Item2.components.OfType<MonoBehaviour> ()) {
                Send (behaviour, message, pair.Item1.GetComponent<Collider> ());
            }
        }

        private static void Send (MonoBehaviour behaviour, string message, params object[] args) {
            MethodInfo method = behaviour.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) {
                method.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public static class Time {
        /// <summary>
        /// A fixed 0.1 seconds per frame in this stub, unlike Unity, where it is the measured time
        /// of the last frame.
        /// </summary>
        public static float deltaTime = 0.1f;
    }

    public enum KeyCode {
        N, P, R, Escape, LeftShift, RightShift, UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input {
        private static HashSet<KeyCode> now = new HashSet<KeyCode> ();
        private static HashSet<KeyCode> before = new HashSet<KeyCode> ();

        internal static void Hold (KeyCode[] keys) {
            before = now;
            now = new HashSet<KeyCode> (keys);
        }

        public static bool GetKey (KeyCode key) {
            return now.Contains (key);
        }

        public static bool GetKeyDown (KeyCode key) {
            return now.Contains (key) && !before.Contains (key);
        }

        // +1 for the right (up) arrow, -1 for the left (down) arrow, 0 for none or both.
        public static float GetAxis (string axisName) {
            if (axisName == "Horizontal") {
                return Axis (KeyCode.RightArrow, KeyCode.LeftArrow);
            }
            return Axis (KeyCode.UpArrow, KeyCode.DownArrow);
        }

        private static float Axis (KeyCode plus, KeyCode minus) {
            return (GetKey (plus) ? 1f : 0f) - (GetKey (minus) ? 1f : 0f);
        }
    }

    public static class Debug {
        public static void Log (object message) {
            Console.WriteLine (message);
        }

        public static void LogWarning (object message) {
            Console.WriteLine (message);
        }
    }
}
