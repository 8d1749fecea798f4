// A stand-in for the Unity engine, not the engine: the host's side of it. It builds the scenes that
// the host registers, copies prefabs, and runs the frame loop the way the engine runs the game's
// scripts: Awake, Start, FixedUpdate, Update, LateUpdate, coroutines, then deferred Destroy and
// scene loads. It also keeps what the host sets (Input.Held) and reads back (Sounds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroying = new HashSet<GameObject>();
        internal static string sceneToLoad;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Routine> routines = new List<Routine>();

        /// <summary>
        /// The names of the clips played with AudioSource.PlayClipAtPoint, for the host to print.
        /// </summary>
        public static readonly List<string> Sounds = new List<string>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float since;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Destroys the scene's objects, all but those given to DontDestroyOnLoad, then builds the
        /// named scene and wakes its scripts.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList())
            {
                Remove(gameObject);
            }
            scenes[name]();
            AwakeNew();
        }

        /// <summary>
        /// Marks an object of the scene as a prefab: it stays out of the frame loop, and only its
        /// copies run.
        /// </summary>
        public static T Prefab<T>(T component) where T : Component
        {
            component.gameObject.prefab = true;
            return component;
        }

        /// <summary>
        /// Sets a field from a scene's data, a [SerializeField] private one too.
        /// </summary>
        public static T Set<T>(this T target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Members);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// The components of type T on the objects in the scene, active or not; prefabs left out.
        /// </summary>
        public static IEnumerable<T> All<T>()
        {
            return objects.Where(o => !Root(o).prefab).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        /// <summary>
        /// Starts afresh, with no objects, coroutines, held controls or sounds.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            destroying.Clear();
            routines.Clear();
            Sounds.Clear();
            Input.Held.Clear();
            sceneToLoad = null;
        }

        public static void Frame()
        {
            foreach (string phase in new[] { "FixedUpdate", "Update", "LateUpdate" })
            {
                IEnumerable<MonoBehaviour> scripts = All<MonoBehaviour>();
                foreach (MonoBehaviour script in scripts.Where(s => !s.started))
                {
                    if (Runs(script))
                    {
                        script.started = true;
                        Call(script, "Start");
                    }
                }
                foreach (MonoBehaviour script in scripts)
                {
                    if (Runs(script) && script.started)
                    {
                        Call(script, phase);
                    }
                }
                if (phase == "Update")
                {
                    Resume(false);
                }
            }
            Resume(true);
            Time.time += Time.deltaTime;
            foreach (GameObject gameObject in destroying.ToList())
            {
                Remove(gameObject);
            }
            destroying.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        /// <summary>
        /// Copies an object with its children and components; references inside the copy point at
        /// the copied parts, and those outside it stay.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(Members))
                    {
                        field.SetValue(component, Map(field.GetValue(component), map));
                    }
                }
            }
            AwakeNew();
            return copy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.parent = parent;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.ShallowCopy();
                if (clone is MonoBehaviour script)
                {
                    script.awake = false;
                    script.started = false;
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object original && map.TryGetValue(original, out Object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                Array copies = (Array)array.Clone();
                for (int i = 0; i < copies.Length; i++)
                {
                    copies.SetValue(Map(copies.GetValue(i), map), i);
                }
                return copies;
            }
            return value;
        }

        private static void AwakeNew()
        {
            foreach (MonoBehaviour script in All<MonoBehaviour>().Where(s => !s.awake))
            {
                script.awake = true;
                Call(script, "Awake");
            }
        }

        private static bool Runs(MonoBehaviour script)
        {
            return script.awake && script.enabled && !script.gameObject.destroyed && script.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Finds the message by name, a private one or one of a base class too, as the engine does.
        /// </summary>
        private static void Call(MonoBehaviour script, string message)
        {
            for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, Members, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        /// <summary>
        /// Resumes the coroutines that wait for the end of the frame, or those that wait for a
        /// frame or for their seconds to pass.
        /// </summary>
        private static void Resume(bool endOfFrame)
        {
            foreach (Routine routine in routines.ToList())
            {
                object wait = routine.body.Current;
                bool ready = endOfFrame
                    ? wait is WaitForEndOfFrame
                    : !(wait is WaitForEndOfFrame) && (!(wait is WaitForSeconds seconds) || Time.time - routine.since >= seconds.seconds);
                if (ready)
                {
                    routines.Remove(routine);
                    Step(routine);
                }
            }
        }

        private static void Step(Routine routine)
        {
            if (!routine.owner.gameObject.destroyed && routine.body.MoveNext())
            {
                routine.since = Time.time;
                routines.Add(routine);
            }
        }

        private static void Remove(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            gameObject.destroyed = true;
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
            routines.RemoveAll(r => r.owner.gameObject == gameObject);
        }

        private static GameObject Root(GameObject gameObject)
        {
            Transform parent = gameObject.transform.parent;
            return parent == null ? gameObject : Root(parent.gameObject);
        }
    }
}
