// A plain stand-in for the Unity engine, written for these scripts: the scene's objects and components.
// No drawing: a Renderer only keeps its enabled flag and colour; a sound prints its clip's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name;

        public override string ToString () {
            return name;
        }

        // A new live GameObject with the original's transform values and a member-wise copy of each component.
        public static Object Instantiate (Object original) {
            // Copies only the object's own components, not its children, and gives the copy no
            // parent, unlike Unity, which clones the whole hierarchy.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject (source.name);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components) {
                if (!(component is Transform)) {
                    copy.Add ((Component)component.MemberwiseClone ());
                }
            }
            return copy;
        }

        // The object leaves the scene at the end of the frame.
        public static void Destroy (Object obj) {
            // A component passed here is ignored in this stub, unlike Unity, which removes that
            // component from its object.
            if (obj is GameObject gameObject) {
                Engine.destroyed.Add (gameObject);
            }
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component> ();

        public Transform transform { get; private set; }

        public GameObject (string name) {
            this.name = name;
            Engine.objects.Add (this);
            transform = AddComponent<Transform> ();
        }

        public T AddComponent<T> () where T : Component, new() {
            return (T)Add (new T ());
        }

        internal Component Add (Component component) {
            component.gameObject = this;
            component.name = name;
            components.Add (component);
            if (component is MonoBehaviour behaviour) {
                behaviour.started = false;
                Engine.behaviours.Add (behaviour);
            }
            return component;
        }

        public T GetComponent<T> () where T : Component {
            return components.OfType<T> ().FirstOrDefault ();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return GetComponent<Renderer> (); } }
        public AudioSource audio { get { return GetComponent<AudioSource> (); } }

        public T GetComponent<T> () where T : Component {
            return gameObject.GetComponent<T> ();
        }

        public T GetComponentInChildren<T> () where T : Component {
            return GetComponentsInChildren<T> ().FirstOrDefault ();
        }

        // The object itself first, then its children, depth first.
        public T[] GetComponentsInChildren<T> () where T : Component {
            List<T> found = new List<T> (gameObject.components.OfType<T> ());
            foreach (Transform child in transform.children) {
                found.AddRange (child.GetComponentsInChildren<T> ());
            }
            return found.ToArray ();
        }
    }

    // No rotation: a parent's world position and scale place and size its children.
    public class Transform : Component {
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = new Vector3 (1, 1, 1);
        internal readonly List<Transform> children = new List<Transform> ();
        private Transform parentTransform;

        // Keeps the local values: the child is placed within its new parent.
        public Transform parent {
            get { return parentTransform; }
            // Unlike Unity, where setting parent keeps the world position and changes the local
            // values.
            set {
                if (parentTransform != null) {
                    parentTransform.children.Remove (this);
                }
                parentTransform = value;
                if (value != null) {
                    value.children.Add (this);
                }
            }
        }

        internal Vector3 lossyScale {
            get { return parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale); }
        }

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale (parent.lossyScale, localPosition); }
            set {
                if (parent == null) {
                    localPosition = value;
                } else {
                    Vector3 offset = value - parent.position, size = parent.lossyScale;
                    localPosition = new Vector3 (offset.x / size.x, offset.y / size.y, offset.z / size.z);
                }
            }
        }

        public void Translate (Vector3 translation) {
            position = position + translation;
        }

        public void Translate (float x, float y, float z) {
            Translate (new Vector3 (x, y, z));
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public static void print (object message) {
            Debug.Log (message);
        }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5f;
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material = new Material ();
    }

    public class Material {
        public Color color = new Color (1, 1, 1, 1);
    }

    public struct Color {
        public float r, g, b, a;

        public Color (float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    // A box trigger: the object's world position and scale.
    public class Collider : Component {
    }

    public class AudioClip : Object {
    }

    // The speaker's stand-in: a sound prints its clip's name on a line.
    public class AudioSource : Behaviour {
        public void PlayOneShot (AudioClip clip) {
            Console.WriteLine ("sound: " + clip.name);
        }

        public void PlayOneShot (AudioClip clip, float volumeScale) {
            // The volume scale is ignored in this stub, unlike Unity, which scales the clip's
            // volume by it.
            PlayOneShot (clip);
        }
    }
}
