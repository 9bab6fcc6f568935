// Stand-in for Unity's engine: the player loop and the scene, driven by the host program (example/,
// tests/) a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int hold;
        internal static bool inFrame;

        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static double clock, fixedClock;

        /// <summary>
        /// Starts the engine afresh: every object gone, the clock, input and scene back at the
        /// start, and PlayerPrefs read again from persistentDataPath.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                Object.Destroy(go);
            }
            routines.Clear();
            hold = 0;
            frame = 0;
            clock = fixedClock = 0;
            Time.deltaTime = Time.fixedDeltaTime = .02f;
            Input.EndFrame();
            Input.mousePosition = Vector3.zero;
            Input.SetMouseButton(false);
            PlayerPrefs.Unload();
            SceneManager.active = 0;
            SceneManager.pending = null;
            inFrame = false;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            RenderTexture.active = null;
            UnityPurchasing.storePays = false;
        }

        /// <summary>
        /// Builds a scene as Unity loads one: every object with its fields set first, then Awake and
        /// OnEnable on the active ones.
        /// </summary>
        public static void Load(Action build)
        {
            hold++;
            try
            {
                build();
            }
            finally
            {
                hold--;
            }
            foreach (var go in objects.Where(g => g.transform.parent == null).ToArray())
            {
                Sync(go);
            }
        }

        /// <summary>
        /// Steps the player loop: Start, FixedUpdate, Update, coroutines, LateUpdate, rendering
        /// into target textures, the coroutines waiting for the frame's end, then a scene load.
        /// </summary>
        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                inFrame = true;
                frame++;
                // The clock moves on by Time.deltaTime as set, not by measured time as in Unity,
                // so every frame is equally long.
                clock += Time.deltaTime;
                foreach (var c in AllComponents())
                {
                    if (!c.started && c.live)
                    {
                        c.started = true;
                        Send(c, "Start");
                    }
                }
                while (fixedClock + Time.fixedDeltaTime <= clock + 1e-6)
                {
                    fixedClock += Time.fixedDeltaTime;
                    Each("FixedUpdate");
                }
                Each("Update");
                Resume(false);
                Each("LateUpdate");
                // Only cameras with a target texture render here, while Unity also renders cameras
                // that draw to the screen.
                foreach (var camera in AllComponents().OfType<Camera>().Where(c => c.live && c.targetTexture != null))
                {
                    camera.Render();
                }
                Resume(true);
                Input.EndFrame();
                inFrame = false;
                if (SceneManager.pending is int scene)
                {
                    SceneManager.pending = null;
                    SceneManager.LoadScene(scene);
                }
            }
        }

        /// <summary>
        /// Takes an object out of the scene: a prefab asset, which Instantiate copies into it.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            go.transform.children.ForEach(child => Prefab(child.gameObject));
            return go;
        }

        /// <summary>
        /// Sets a field as the scene or a prefab holds it, private [SerializeField] ones included.
        /// </summary>
        public static void Set(object target, string field, object value) => Field(target.GetType(), field).SetValue(target, value);

        internal static FieldInfo Field(Type type, string name) =>
            type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, name);

        static Component[] AllComponents() => objects.SelectMany(g => g.components).ToArray();

        static void Each(string message)
        {
            foreach (var c in AllComponents())
            {
                if (c.live && c.started)
                {
                    Send(c, message);
                }
            }
        }

        internal static void Sync(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                c.Sync();
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void Send(Component target, string message)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                methods[(type, message)] = method;
            }
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a script leaves Frame and skips the rest of the loop,
                // unlike Unity, which logs it and carries on with the other scripts.
                ExceptionDispatchInfo.Throw(e.InnerException);
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield; WaitForEndOfFrame resumes at this frame's end,
        /// anything else at the next frame.
        /// </summary>
        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // A yielded IEnumerator or wait instruction is not waited on, unlike Unity; the
                // coroutine simply resumes next frame.
                routines.Add((owner, routine, routine.Current is WaitForEndOfFrame ? -1 : frame));
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.Where(r => endOfFrame ? r.frame == -1 : r.frame >= 0 && r.frame < frame).ToArray())
            {
                routines.Remove(r);
                if (r.owner && r.owner.gameObject.activeInHierarchy)
                {
                    Run(r.owner, r.routine);
                }
            }
        }

        internal static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            for (var t = source.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        f.SetValue(copy, Clone(f.GetValue(source), map));
                    }
                }
            }
        }

        static object Clone(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case Array array:
                    var items = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        items.SetValue(Clone(array.GetValue(i), map), i);
                    }
                    return items;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(Clone(item, map));
                    }
                    return newList;
                case object other when other.GetType().IsClass && !(other is string) && other.GetType().IsDefined(typeof(SerializableAttribute), false):
                    var newObject = Activator.CreateInstance(other.GetType(), true);
                    CopyFields(other, newObject, map);
                    return newObject;
                // Fields of any other type, such as a Dictionary that Unity does not serialize,
                // are shared with the original here, whereas Unity leaves the copy with its own
                // initial value.
                default:
                    return value;
            }
        }
    }
}
