// Stand-in for the Unity engine (Unity can't be had here): the player loop, scenes, time and application.
// Player is what play/ drives in the Unity player's place: it registers scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        private class Invocation
        {
            public MonoBehaviour Behaviour;
            public string MethodName;
            public double Due;
            public double Rate;
        }

        public const float FrameTime = 0.02f;

        private static readonly List<Transform> roots = new List<Transform>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly HashSet<Transform> keptRoots = new HashSet<Transform>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static string pendingScene;

        public static string ActiveScene { get; private set; } = string.Empty;

        public static int FrameCount { get; private set; }

        public static double Time
        {
            get { return FrameCount * (double)FrameTime; }
        }

        /// <summary>
        /// The collider the renderer sees under the pointer; Physics.Raycast hits it.
        /// </summary>
        public static Collider ColliderUnderPointer { get; set; }

        public static bool Quitted { get; internal set; }

        public static IReadOnlyList<Transform> Roots
        {
            get { return roots; }
        }

        public static void RegisterScene(string name, Action builder)
        {
            sceneBuilders[name] = builder;
        }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>
        /// One frame: a pending scene load, Start, Update, due invokes, deferred destroys, one-frame input cleared.
        /// </summary>
        public static void Frame()
        {
            if (pendingScene != null)
            {
                foreach (Transform root in roots.ToArray())
                {
                    if (!keptRoots.Contains(root))
                    {
                        DestroyNow(root.gameObject);
                    }
                }
                ActiveScene = pendingScene;
                pendingScene = null;
                sceneBuilders[ActiveScene]();
            }
            FrameCount++;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && IsAlive(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && IsAlive(behaviour))
                {
                    behaviour.Call("Update");
                }
            }
            RunInvocations();
            foreach (Object destroyed in pendingDestroys.ToArray())
            {
                DestroyNow(destroyed);
            }
            pendingDestroys.Clear();
            Input.EndFrame();
        }

        private static bool IsAlive(Behaviour behaviour)
        {
            return behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void RunInvocations()
        {
            while (true)
            {
                Invocation next = null;
                foreach (Invocation invocation in invocations)
                {
                    if (invocation.Due <= Time + 1e-6 && (next == null || invocation.Due < next.Due))
                    {
                        next = invocation;
                    }
                }
                if (next == null)
                {
                    return;
                }
                if (next.Rate > 0)
                {
                    next.Due += next.Rate;
                }
                else
                {
                    invocations.Remove(next);
                }
                if (IsAlive(next.Behaviour))
                {
                    next.Behaviour.Call(next.MethodName);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour behaviour, string methodName, float time, float repeatRate)
        {
            invocations.Add(new Invocation { Behaviour = behaviour, MethodName = methodName, Due = Time + time, Rate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour behaviour, string methodName)
        {
            invocations.RemoveAll(invocation => ReferenceEquals(invocation.Behaviour, behaviour) && invocation.MethodName == methodName);
        }

        internal static bool IsInvoking(MonoBehaviour behaviour, string methodName)
        {
            return invocations.Exists(invocation => ReferenceEquals(invocation.Behaviour, behaviour) && invocation.MethodName == methodName);
        }

        internal static void AddRoot(Transform root)
        {
            roots.Add(root);
        }

        internal static void RemoveRoot(Transform root)
        {
            roots.Remove(root);
        }

        internal static void AddBehaviour(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
        }

        /// <summary>
        /// Takes an object out of the scene to serve as a prefab: its scripts don't run and no scene load destroys it.
        /// </summary>
        public static GameObject MakePrefab(GameObject prefab)
        {
            roots.Remove(prefab.transform);
            foreach (MonoBehaviour behaviour in prefab.GetComponents<MonoBehaviour>())
            {
                behaviours.Remove(behaviour);
            }
            return prefab;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null)
            {
                pendingDestroys.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                Forget(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            gameObject.transform.SetParent(null, false);
            roots.Remove(gameObject.transform);
            keptRoots.Remove(gameObject.transform);
            foreach (Component part in gameObject.components)
            {
                Forget(part);
            }
            gameObject.destroyed = true;
        }

        /// <summary>
        /// A destroyed component: equal to null, its script and its invokes no longer run.
        /// </summary>
        private static void Forget(Component component)
        {
            component.destroyed = true;
            behaviours.Remove(component as MonoBehaviour);
            invocations.RemoveAll(invocation => ReferenceEquals(invocation.Behaviour, component));
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            Transform transform = target is GameObject gameObject ? gameObject.transform : ((Component)target).transform;
            while (transform.parent != null)
            {
                transform = transform.parent;
            }
            // The child's whole root is kept. Unity accepts only root objects, or components on
            // them, for DontDestroyOnLoad.
            keptRoots.Add(transform);
        }

        /// <summary>
        /// Copies the object, its children and its components with their field values; references inside the copy point into the copy.
        /// </summary>
        internal static T Instantiate<T>(T original) where T : Object
        {
            // Unlike Unity, which copies only serialized fields, this stub copies every instance
            // field, private ones included.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            Clone(source, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    for (Type type = pair.Key.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
                    {
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object value = field.GetValue(pair.Key);
                            field.SetValue(pair.Value, value is Object reference && copies.ContainsKey(reference) ? copies[reference] : value);
                        }
                    }
                    if (pair.Key is Behaviour behaviour)
                    {
                        ((Behaviour)pair.Value).enabled = behaviour.enabled;
                    }
                }
            }
            return (T)copies[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the source's name, where Unity appends "(Clone)".
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                copies[source.components[i]] = copy.AddComponent(source.components[i].GetType());
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.SetActive(source.activeSelf);
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // A fixed 0.02 s in this stub, where Unity gives the measured duration of the last
            // frame.
            get { return Player.FrameTime; }
        }

        public static float realtimeSinceStartup
        {
            // Frames run times 0.02 here, not real elapsed time as in Unity, so it advances only
            // when Player.Frame runs.
            get { return (float)Player.Time; }
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer,
        Android,
        LinuxPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always LinuxPlayer in this stub, where Unity reports the platform actually running.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// Saves the prefs, as Unity does on quit, and ends the run.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            // Only a flag is set here; the run ends where Program's loop checks Quitted, whereas
            // Unity closes the player.
            Player.Quitted = true;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at 1920 by 1080 whatever the display is.
        /// </summary>
        public static Resolution currentResolution { get; private set; } = new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored and nothing is resized; only the size is
            // recorded.
            currentResolution = new Resolution { width = width, height = height };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public bool isLoaded
        {
            // True only for the active scene here; Unity counts any loaded scene, including
            // additively loaded ones.
            get { return name == Player.ActiveScene; }
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Loads at the next frame: every root not kept is destroyed and the scene's builder runs.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Player.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Player.ActiveScene };
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { name = name };
        }
    }
}
