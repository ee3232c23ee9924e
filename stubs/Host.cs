// Stand-in for the Unity engine's player loop, not the engine: the scene's objects, one frame step,
// a plain physics step with sphere contacts, and the scene reload (OnDestroy on the old scene's scripts).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        internal Vector3 acceleration;

        // A kinematic body ignores forces.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                acceleration += force;
            }
        }
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string activeScene, pendingScene;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Registers the scene's builder and builds it, as opening the scene would.
        public static void Load(string scene, Action build)
        {
            builders[scene] = build;
            Build(scene);
        }

        static void Build(string scene)
        {
            foreach (MonoBehaviour b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList())
            {
                Call(b, "OnDestroy");
            }
            objects.Clear();
            touching.Clear();
            activeScene = scene;
            pendingScene = null;
            builders[scene]();
        }

        // One frame with these keys gone down in it.
        public static void Step(params KeyCode[] keys)
        {
            Input.down = new HashSet<KeyCode>(keys);
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.awoken))
            {
                if (b.gameObject.activeSelf)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.awoken && !b.started))
            {
                if (b.enabled && b.gameObject.activeSelf)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started))
            {
                if (b.enabled && b.gameObject.activeSelf)
                {
                    Call(b, "Update");
                }
            }
            float dt = Time.deltaTime;
            foreach (Rigidbody rb in Active<Rigidbody>())
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += (gravity + rb.acceleration) * dt;
                    rb.transform.position += rb.velocity * dt;
                }
                rb.acceleration = new Vector3();
            }
            // Physics and contacts come after Update here, while Unity steps physics and sends
            // collision messages before Update.
            Contacts();
            Input.down.Clear();
            if (pendingScene != null)
            {
                Build(pendingScene);
            }
        }

        // Two spheres that start touching send OnCollisionEnter to both objects, each naming the other.
        static void Contacts()
        {
            List<SphereCollider> spheres = Active<SphereCollider>();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < spheres.Count; i++)
            {
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider a = spheres[i], b = spheres[j];
                    // Any two active spheres count here, even with no Rigidbody, while Unity sends
                    // OnCollisionEnter only when a non-kinematic Rigidbody takes part.
                    if (Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Send(a.gameObject, b.gameObject);
                            Send(b.gameObject, a.gameObject);
                        }
                    }
                }
            }
            touching = now;
        }

        static void Send(GameObject to, GameObject other)
        {
            foreach (MonoBehaviour b in to.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, "OnCollisionEnter", new Collision { gameObject = other });
            }
        }

        static List<T> Active<T>() where T : Component
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            // Matching on argument types skips an OnCollisionEnter declared with no parameter, a
            // form Unity still calls.
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                args.Select(a => a.GetType()).ToArray());
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
