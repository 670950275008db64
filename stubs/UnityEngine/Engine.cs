// Stand-in for the Unity engine's player loop, with the hooks its host needs: the build list, the
// Resources prefabs, simulated frames of 1/60 s game time run as fast as the machine allows, taps,
// and a reset for tests. Per frame: posted SDK callbacks, Start, Update, coroutines, LateUpdate
// (the tweens), then Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        private static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Object> s_ToDestroy = new List<Object>();
        private static readonly ConcurrentQueue<Action> s_MainThread = new ConcurrentQueue<Action>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        private static int s_Building;
        private static bool s_Prefab;
        private static int s_PendingScene = -1;
        private static AsyncOperation s_PendingLoad;

        internal static double time { get; private set; }
        internal static int frameCount { get; private set; }
        public static string sceneName { get; private set; }
        public static IReadOnlyList<GameObject> sceneObjects => s_Objects;
        /// <summary>
        /// What the scripts threw; each was logged, and the frame went on, as in Unity.
        /// </summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>
        /// Destroys everything and starts over with no scenes, no resources and the data folder given.
        /// </summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                Kill(go);
            }
            s_Resources.Clear();
            s_Scenes.Clear();
            s_Coroutines.Clear();
            s_ToDestroy.Clear();
            s_MainThread.Clear();
            exceptions.Clear();
            s_PendingScene = -1;
            s_PendingLoad = null;
            time = 0;
            frameCount = 0;
            sceneName = null;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.s_Values = null;
            Screen.orientation = ScreenOrientation.Portrait;
            AudioListener.pause = false;
        }

        public static void AddScene(string name, Action build)
        {
            s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void AddResource(string path, Object prefab)
        {
            s_Resources[path] = prefab;
        }

        /// <summary>
        /// Objects made inside build are a prefab: outside any scene, with no lifecycle.
        /// </summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            s_Prefab = true;
            try
            {
                return build();
            }
            finally
            {
                s_Prefab = false;
            }
        }

        /// <summary>
        /// Runs the action on the main thread at the start of the next frame.
        /// </summary>
        internal static void Post(Action action)
        {
            s_MainThread.Enqueue(action);
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Round(seconds * 60));
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        private static void RunFrame()
        {
            frameCount++;
            time += Time.deltaTime;
            while (s_MainThread.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.m_Started && Live(behaviour))
                {
                    behaviour.m_Started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(behaviour, routine);
                    }
                }
            }
            CallAll("Update");
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (!coroutine.m_Done && coroutine.m_Frame < frameCount && coroutine.ready)
                {
                    Advance(coroutine);
                }
            }
            s_Coroutines.RemoveAll(coroutine => coroutine.m_Done);
            CallAll("LateUpdate");
            while (s_ToDestroy.Count > 0)
            {
                Object obj = s_ToDestroy[0];
                s_ToDestroy.RemoveAt(0);
                if (obj is GameObject go)
                {
                    go.transform.SetParent(null);
                    Kill(go);
                }
                else
                {
                    // A single destroyed component gets no OnDestroy call, though Unity gives it
                    // one.
                    obj.m_Destroyed = true;
                    ((Component)obj).gameObject.m_Components.Remove((Component)obj);
                }
            }
            if (s_PendingScene >= 0)
            {
                LoadScene();
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects)
            {
                foreach (Component component in go.m_Components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.m_Awoken)
                    {
                        list.Add(behaviour);
                    }
                }
            }
            return list;
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void CallAll(string name)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.m_Started && Live(behaviour))
                {
                    Call(behaviour, name);
                }
            }
        }

        private static object Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = Method(behaviour.GetType(), name, 0);
            return method != null ? Invoke(behaviour, method) : null;
        }

        /// <summary>
        /// A method of any access declared on the type or a base below MonoBehaviour, taking
        /// parameterCount arguments at most.
        /// </summary>
        internal static MethodInfo Method(Type type, string name, int parameterCount)
        {
            string key = type.FullName + "." + name + "/" + parameterCount;
            if (!s_Methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == name && method.GetParameters().Length <= parameterCount)
                        {
                            found = method;
                        }
                    }
                }
                s_Methods[key] = found;
            }
            return found;
        }

        internal static object Invoke(object target, MethodInfo method, object value = null)
        {
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            exceptions.Add(e);
            Console.WriteLine(e);
        }

        internal static void Register(GameObject go)
        {
            if (s_Prefab)
            {
                go.m_IsPrefab = true;
            }
            else
            {
                s_Objects.Add(go);
            }
        }

        /// <summary>
        /// Awake for the scripts of an active object and its children that have not had it yet;
        /// a scene being built waits until it is whole, and a prefab never has it.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            if (s_Building > 0 || go.m_IsPrefab || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.m_Awoken)
                {
                    behaviour.m_Awoken = true;
                    // Only Awake is called here; unlike Unity, no OnEnable follows it, and no
                    // OnEnable is ever called.
                    Call(behaviour, "Awake");
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Awaken(go.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Unlike Unity, no OnDestroy or OnDisable is called on the scripts; the object and its
        /// components are only marked, which makes them test false and equal to null.
        /// </summary>
        private static void Kill(GameObject go)
        {
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            foreach (Component component in go.m_Components)
            {
                component.m_Destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Kill(child.gameObject);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !(obj is Transform))
            {
                s_ToDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Copies the hierarchy with its components; references into it point at the copies.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component component)
                {
                    CopyFields(component, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            Awaken(copy);
            return map[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { m_ActiveSelf = source.m_ActiveSelf };
            go.transform.SetParent(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                map[source.m_Components[i]] = go.Attach((Component)Activator.CreateInstance(source.m_Components[i].GetType(), true));
            }
            foreach (Transform child in source.transform.m_Children)
            {
                Clone(child.gameObject, go.transform, map);
            }
            return go;
        }

        /// <summary>
        /// The engine's own fields all, a script's public ones, as Unity serializes them.
        /// </summary>
        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, a script's private fields marked [SerializeField] are not
                    // copied; only its public fields are.
                    if (!field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || engineType))
                    {
                        field.SetValue(copy, MapValue(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is Events.UnityEventBase unityEvent)
            {
                return unityEvent.Copy();
            }
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy[i] = (Object)MapValue(copy[i], map);
                }
                return copy;
            }
            // Lists and other serializable class instances come back as the same reference, so the
            // copy and the original share them, whereas Unity's Instantiate gives the copy its own
            // serialized data.
            return value;
        }

        internal static AsyncOperation QueueLoad(int index)
        {
            s_PendingScene = index;
            s_PendingLoad = new AsyncOperation();
            return s_PendingLoad;
        }

        internal static AsyncOperation QueueLoad(string name)
        {
            return QueueLoad(s_Scenes.FindIndex(scene => scene.Key == name));
        }

        /// <summary>
        /// Destroys all but DontDestroyOnLoad objects, builds the scene, then wakes it.
        /// </summary>
        private static void LoadScene()
        {
            KeyValuePair<string, Action> scene = s_Scenes[s_PendingScene];
            AsyncOperation load = s_PendingLoad;
            s_PendingScene = -1;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.transform.m_Parent == null && !go.m_DontDestroy)
                {
                    Kill(go);
                }
            }
            sceneName = scene.Key;
            int first = s_Objects.Count;
            s_Building++;
            try
            {
                scene.Value();
            }
            finally
            {
                s_Building--;
            }
            foreach (GameObject go in s_Objects.GetRange(first, s_Objects.Count - first))
            {
                Awaken(go);
            }
            load.isDone = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            s_Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in s_Coroutines)
            {
                if (ReferenceEquals(coroutine.m_Owner, owner))
                {
                    coroutine.m_Done = true;
                }
            }
        }

        /// <summary>
        /// Runs to the next yield; a yielded IEnumerator runs nested, and its end resumes the outer.
        /// </summary>
        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.m_Done)
            {
                IEnumerator top = coroutine.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    coroutine.m_Done = true;
                    return;
                }
                if (coroutine.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    coroutine.m_Stack.Pop();
                    coroutine.m_Done = coroutine.m_Stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    coroutine.m_Stack.Push(nested);
                    continue;
                }
                // Unlike Unity, a yielded Coroutine is not waited for: any value other than an
                // IEnumerator, a WaitForSeconds or an AsyncOperation resumes on the next frame.
                coroutine.m_Wait = top.Current;
                coroutine.m_Frame = frameCount;
                coroutine.m_Until = time + (top.Current is WaitForSeconds wait ? wait.m_Seconds : 0);
                return;
            }
        }

        /// <summary>
        /// The component of the last active object with that name or path, and an object's path.
        /// </summary>
        public static T FindActive<T>(string nameOrPath) where T : Component
        {
            T found = null;
            foreach (GameObject go in s_Objects)
            {
                if (go.activeInHierarchy && go.GetComponent<T>() && (go.name == nameOrPath || PathOf(go).EndsWith("/" + nameOrPath)))
                {
                    found = go.GetComponent<T>();
                }
            }
            return found;
        }

        public static string PathOf(GameObject go)
        {
            Transform parent = go.transform.m_Parent;
            return parent != null ? PathOf(parent.gameObject) + "/" + go.name : go.name;
        }

        /// <summary>
        /// A touch on the active Button or Toggle of that name: nothing happens unless it is
        /// enabled and interactable. False when there is no such control.
        /// </summary>
        public static bool Tap(string nameOrPath)
        {
            Selectable target = FindActive<Selectable>(nameOrPath);
            if (target == null)
            {
                return false;
            }
            try
            {
                if (target.enabled && target.interactable && target is Toggle toggle)
                {
                    toggle.isOn = !toggle.isOn;
                }
                else if (target.enabled && target.interactable)
                {
                    ((Button)target).onClick.Invoke();
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return true;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal double m_Until;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        /// <summary>
        /// Its owner is alive and what it waits for is over; a destroyed owner ends it.
        /// </summary>
        internal bool ready
        {
            get
            {
                // Only the owner's destruction ends it here; Unity also stops a script's
                // coroutines when its object is deactivated, and this does not.
                m_Done = !m_Owner;
                if (m_Wait is AsyncOperation load)
                {
                    return !m_Done && load.isDone;
                }
                return !m_Done && Engine.time + 1e-6 >= m_Until;
            }
        }
    }
}
