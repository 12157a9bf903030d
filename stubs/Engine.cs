// Stand-in for the Unity engine's player loop: the scene's objects, the frame, coroutines,
// delayed destroys and a small 2D physics (gravity and trigger overlaps). The player and the
// tests drive it; src/ never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        // The scenes that SceneManager.LoadScene can load, each built in code by the player.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<GameObject, float> Doomed = new Dictionary<GameObject, float>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
            public int next;
        }

        // Replaces every object of the scene with those of the named scene.
        public static void Load(string name)
        {
            foreach (var o in Objects)
            {
                o.destroyed = true;
            }
            Objects.Clear();
            Doomed.Clear();
            routines.Clear();
            touching.Clear();
            Scenes[name]();
        }

        // One frame of the given length, scaled by Time.timeScale.
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            if (Time.deltaTime > 0)
            {
                foreach (var b in Live<MonoBehaviour>())
                {
                    Call(b, "FixedUpdate");
                }
                Physics();
            }
            foreach (var b in Live<MonoBehaviour>())
            {
                Call(b, "Update");
            }
            foreach (var r in routines.ToList())
            {
                if (r.owner.gameObject.destroyed)
                {
                    routines.Remove(r);
                }
                else if (frame >= r.next && Time.time >= r.due)
                {
                    Step(r);
                }
            }
            foreach (var o in Doomed.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
            {
                Remove(o);
            }
            Input.Next();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        // Runs a coroutine to its next yield: WaitForSeconds counts scaled time, anything else
        // waits one frame.
        static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            var wait = r.body.Current as WaitForSeconds;
            r.due = Time.time + (wait?.seconds ?? 0);
            r.next = wait == null ? frame + 1 : frame;
        }

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            Objects.Remove(o);
            Doomed.Remove(o);
            foreach (var child in Objects.Where(c => c.transform.parent == o.transform).ToList())
            {
                Remove(child);
            }
        }

        // The components of type T on the scene's active objects.
        static List<T> Live<T>() => Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        // Start, Update, FixedUpdate and OnTriggerEnter2D may be private, so they are found by name.
        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            if (b.enabled)
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
            }
        }

        // Bodies that are not kinematic fall; colliders that start to overlap, one of them with a
        // body, call OnTriggerEnter2D on both sides.
        static void Physics()
        {
            foreach (var body in Live<Rigidbody2D>().Where(b => !b.isKinematic))
            {
                body.fallSpeed += 9.81f * Time.deltaTime;
                body.transform.Translate(Vector3.down * (body.fallSpeed * Time.deltaTime));
            }
            var colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 p = a.transform.position, q = b.transform.position;
                    if ((a.gameObject.GetComponent<Rigidbody2D>() != null || b.gameObject.GetComponent<Rigidbody2D>() != null) &&
                        Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Trigger(a, b);
                            Trigger(b, a);
                        }
                    }
                }
            }
            touching = now;
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, "OnTriggerEnter2D", other);
            }
        }
    }
}
