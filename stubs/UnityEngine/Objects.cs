// Stands in for Unity's engine: game objects, components, coroutines and physics bodies.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class GameObject {
        // Every object of the loaded scene, in the order the host made them.
        public static List<GameObject> scene = new List<GameObject>();

        public string name;
        public string tag = "Untagged";
        public List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity's SetActive also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            if (component is Transform t) {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(o => o.tag == tag);
    }

    public class Component {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Adds only the parent's position; Unity's world position also applies the parent's
        /// rotation and scale.
        /// </summary>
        public Vector3 position {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public Transform Find(string name) => GameObject.scene.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;
    }

    public class RectTransform : Transform {
        public Rect rect;
    }

    public struct Rect {
        public float height;
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        // Waiting coroutines, each with the level time at which it resumes; the host runs them.
        public static List<(IEnumerator routine, float wake)> coroutines = new List<(IEnumerator, float)>();

        public void StartCoroutine(IEnumerator routine) => Resume(routine);

        static void Resume(IEnumerator routine) {
            if (routine.MoveNext()) {
                // Any yield other than WaitForSeconds, null included, waits zero seconds, so
                // RunCoroutines resumes it in the same frame; after yield null, Unity resumes on
                // the next frame instead.
                float wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
                coroutines.Add((routine, Time.timeSinceLevelLoad + wait));
            }
        }

        // Called by the host at the end of each frame.
        public static void RunCoroutines() {
            foreach (var c in coroutines.ToList()) {
                if (Time.timeSinceLevelLoad >= c.wake) {
                    coroutines.Remove(c);
                    Resume(c.routine);
                }
            }
        }
    }

    public class WaitForSeconds {
        public float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Light : Behaviour {
        public Color color;
    }

    public class Animator : Behaviour {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component {
        public Vector3 velocity;

        public void MovePosition(Vector3 position) => transform.position = position;

        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;

        // An impulse on a body of mass 1: away from the centre lowered by upwardsModifier, fading
        // with the distance from the centre to nothing at explosionRadius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float fade = 1 - (transform.position - explosionPosition).magnitude / explosionRadius;
            if (fade > 0) {
                velocity = velocity + away.normalized * (explosionForce * fade);
            }
        }
    }

    public class Collider : Component {
        public bool isTrigger;
    }

    public class BoxCollider : Collider {
        public Vector3 size = new Vector3(1, 1, 1);
    }
}
