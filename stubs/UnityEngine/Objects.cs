// Stand-in for Unity's API (UnityEngine), written for this project from the game's call sites.
// It is not Unity: a small scene of GameObjects and components kept in memory, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Base of every scene object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        // Objects waiting for a delayed Destroy, with the game time at which they go.
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNullOrDestroyed(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNullOrDestroyed(a);
            bool bNull = IsNullOrDestroyed(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys the object once t seconds of game time have passed (at a frame end).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNullOrDestroyed(obj))
                return;
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>There is one scene that is never unloaded here, so every object already survives.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>The first live object of the type on an active GameObject, or null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            if (type == null)
                return null;
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (GameObject go in GameObject.liveGameObjects)
                {
                    if (!go.destroyed && go.activeInHierarchy)
                        return go;
                }
                return null;
            }
            foreach (Component c in Component.liveComponents)
            {
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Copies a GameObject with its components and children (fields copied one by one); a
        /// component is copied with its whole GameObject and the copy's matching component returned.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (IsNullOrDestroyed(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            if (go != null)
                return go.CloneTree(null);
            Component comp = original as Component;
            if (comp != null)
            {
                int index = comp.gameObject.components.IndexOf(comp);
                GameObject copy = comp.gameObject.CloneTree(null);
                return copy.components[index];
            }
            Object plain = (Object)original.MemberwiseClone();
            plain.destroyed = false;
            plain.name = original.name + "(Clone)";
            return plain;
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Stand-in hook (not Unity API): the host calls this at the end of every frame to destroy
        /// the objects whose Destroy delay has passed.
        /// </summary>
        public static void ProcessPendingDestroys()
        {
            if (pendingDestroys.Count == 0)
                return;
            float now = Time.time;
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            for (int i = pendingDestroys.Count - 1; i >= 0; i--)
            {
                if (pendingDestroys[i].Value <= now + 1e-6f)
                {
                    due.Insert(0, pendingDestroys[i]);
                    pendingDestroys.RemoveAt(i);
                }
            }
            foreach (KeyValuePair<Object, float> entry in due)
            {
                entry.Key.DestroyNow();
            }
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    /// <summary>A scene node: a name, an active flag, a Transform and a list of components.</summary>
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> liveGameObjects = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        private bool activeSelfFlag = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            liveGameObjects.Add(this);
            AddComponent(typeof(Transform));
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>Whether this object and all its parents are active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfFlag)
                    return false;
                Transform p = components.Count > 0 ? transform.parent : null;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Reads as active-in-hierarchy; writing switches this object on or off.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set
            {
                bool before = activeInHierarchy;
                activeSelfFlag = value;
                bool after = activeInHierarchy;
                if (before != after)
                    ActiveChanged(after);
            }
        }

        /// <summary>Sends Awake/OnEnable or OnDisable through this subtree after a change of activity.</summary>
        internal void ActiveChanged(bool nowActive)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                if (nowActive)
                {
                    if (!mb.awakeCalled)
                    {
                        if (!MonoBehaviour.HostDefersAwake)
                            mb.RunAwake();
                    }
                    else if (mb.enabled)
                    {
                        mb.SendMessageToSelf("OnEnable");
                    }
                }
                else
                {
                    mb.coroutines.Clear();
                    if (mb.awakeCalled && mb.enabled)
                        mb.SendMessageToSelf("OnDisable");
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelfFlag)
                    child.gameObject.ActiveChanged(nowActive);
            }
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type");
                return null;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            Component.liveComponents.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !MonoBehaviour.HostDefersAwake && activeInHierarchy)
                mb.RunAwake();
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component named by its class name, looked up in the loaded assemblies.</summary>
        public Component AddComponent(string className)
        {
            Type t = FindComponentType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: no component class named " + className);
                return null;
            }
            return AddComponent(t);
        }

        private static Type FindComponentType(string className)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == className || t.FullName == className) && typeof(Component).IsAssignableFrom(t))
                        return t;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        /// <summary>Components of type T on this object and its active children, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
                CollectInChildren(found);
            return found.ToArray();
        }

        internal void CollectInChildren<T>(List<T> found)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                    found.Add((T)(object)c);
            }
            foreach (Transform child in transform.children)
            {
                if (!child.destroyed && child.gameObject.activeSelfFlag)
                    child.gameObject.CollectInChildren(found);
            }
        }

        /// <summary>The AudioSource of this object (one is added if it has none).</summary>
        public AudioSource audio
        {
            get
            {
                AudioSource source = GetComponent<AudioSource>();
                if (source == null)
                    source = AddComponent<AudioSource>();
                return source;
            }
        }

        internal GameObject CloneTree(Transform newParent)
        {
            GameObject copy = new GameObject(name + (newParent == null ? "(Clone)" : ""));
            copy.activeSelfFlag = activeSelfFlag;
            Transform t = copy.transform;
            t.localPosition = transform.localPosition;
            t.localRotation = transform.localRotation;
            if (newParent != null)
                t.AttachTo(newParent);
            List<MonoBehaviour> toWake = new List<MonoBehaviour>();
            for (int i = 1; i < components.Count; i++)
            {
                Component c = (Component)components[i].ShallowCopy();
                c.owner = copy;
                c.destroyed = false;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    mb.ResetStandInState();
                copy.components.Add(c);
                Component.liveComponents.Add(c);
                if (mb != null)
                    toWake.Add(mb);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (!child.destroyed)
                    child.gameObject.CloneTree(t);
            }
            if (!MonoBehaviour.HostDefersAwake && copy.activeInHierarchy)
            {
                foreach (MonoBehaviour mb in toWake)
                    mb.RunAwake();
            }
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            bool wasActive = activeInHierarchy;
            for (int i = components.Count - 1; i >= 0; i--)
            {
                components[i].DestroyComponent(wasActive);
            }
            Transform parent = transform.parent;
            if (parent != null)
                parent.children.Remove(transform);
            liveGameObjects.Remove(this);
            destroyed = true;
        }

        /// <summary>Stand-in hook (not Unity API): the live GameObjects, in creation order.</summary>
        public static List<GameObject> LiveGameObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in liveGameObjects)
            {
                if (!go.destroyed)
                    list.Add(go);
            }
            return list;
        }
    }

    /// <summary>A part attached to a GameObject.</summary>
    public class Component : Object
    {
        internal static readonly List<Component> liveComponents = new List<Component>();

        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        /// <summary>The name of the GameObject this component is on.</summary>
        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set
            {
                if (owner != null)
                    owner.name = value;
                else
                    base.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            if (this is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            DestroyComponent(owner.activeInHierarchy);
            owner.components.Remove(this);
        }

        internal void DestroyComponent(bool wasActive)
        {
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null && mb.awakeCalled)
            {
                if (wasActive && mb.enabled)
                    mb.SendMessageToSelf("OnDisable");
                mb.coroutines.Clear();
                mb.SendMessageToSelf("OnDestroy");
            }
            liveComponents.Remove(this);
            destroyed = true;
        }
    }

    /// <summary>Position, rotation and place in the hierarchy of a GameObject.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos;
        private Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
        }

        /// <summary>World position: the parent's position plus the local offset turned by the parent's rotation.</summary>
        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                    return localPos;
                return parentTransform.position + parentTransform.rotation * localPos;
            }
            set
            {
                if (parentTransform == null)
                    localPos = value;
                else
                    localPos = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
            }
        }

        /// <summary>Re-parents this transform, keeping its world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                Quaternion worldRot = rotation;
                bool wasActive = gameObject.activeInHierarchy;
                AttachTo(value);
                if (parentTransform == null)
                {
                    localPos = world;
                    localRot = worldRot;
                }
                else
                {
                    localPos = Quaternion.Inverse(parentTransform.rotation) * (world - parentTransform.position);
                    localRot = Quaternion.Inverse(parentTransform.rotation) * worldRot;
                }
                bool isActive = gameObject.activeInHierarchy;
                if (wasActive != isActive)
                    gameObject.ActiveChanged(isActive);
            }
        }

        internal void AttachTo(Transform newParent)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
        }

        /// <summary>Enumerates the children (a copy of the list, so destroying them while iterating is safe).</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        private bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awakeCalled && owner != null && owner.activeInHierarchy)
                    mb.SendMessageToSelf(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && !destroyed && owner != null && owner.activeInHierarchy; }
        }
    }

    /// <summary>Base of the game's scripts. Unity-style messages (Awake, Start, Update...) are found by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Stand-in hook (not Unity API): while true, AddComponent does not send Awake/OnEnable, so the
        /// host can build its scene, fill the public fields, then call RunAwake in its own order.
        /// </summary>
        public static bool HostDefersAwake;

        internal bool awakeCalled;
        internal bool startCalled;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        private static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal void ResetStandInState()
        {
            awakeCalled = false;
            startCalled = false;
            coroutines = new List<Coroutine>();
        }

        /// <summary>Stand-in hook (not Unity API): whether Awake has been sent.</summary>
        public bool AwakeDone
        {
            get { return awakeCalled; }
        }

        /// <summary>Stand-in hook (not Unity API): whether Start has been sent.</summary>
        public bool StartDone
        {
            get { return startCalled; }
        }

        /// <summary>Stand-in hook (not Unity API): sends Awake, then OnEnable when enabled, once.</summary>
        public void RunAwake()
        {
            if (awakeCalled || destroyed)
                return;
            awakeCalled = true;
            SendMessageToSelf("Awake");
            if (enabled && !destroyed && owner.activeInHierarchy)
                SendMessageToSelf("OnEnable");
        }

        /// <summary>Stand-in hook (not Unity API): sends Start once.</summary>
        public void RunStart()
        {
            if (startCalled || destroyed)
                return;
            startCalled = true;
            SendMessageToSelf("Start");
        }

        /// <summary>
        /// Stand-in hook (not Unity API): calls the method of this name (public or private, on this
        /// class or a base class) whose parameter count matches args. Returns false when there is none.
        /// An exception thrown inside the method is rethrown as it was.
        /// </summary>
        public bool SendMessageToSelf(string methodName, params object[] args)
        {
            if (args == null)
                args = new object[0];
            MethodInfo m = FindMessage(GetType(), methodName, args.Length);
            if (m == null)
                return false;
            try
            {
                m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
            return true;
        }

        private static MethodInfo FindMessage(Type type, string methodName, int argCount)
        {
            (Type, string, int) key = (type, methodName, argCount);
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found))
                return found;
            found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            messageCache[key] = found;
            return found;
        }

        /// <summary>
        /// Starts a coroutine: it runs at once up to its first yield, then the host steps it every
        /// frame. Yielding null waits one frame, WaitForSeconds waits game time, and a Coroutine or
        /// IEnumerator waits until that one finishes.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine, this);
            coroutines.Add(c);
            c.Advance(0f, true);
            return c;
        }

        /// <summary>Stand-in hook (not Unity API): the live MonoBehaviours, in creation order.</summary>
        public static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in Component.liveComponents)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                    list.Add(mb);
            }
            return list;
        }

        /// <summary>
        /// Stand-in hook (not Unity API): advances the coroutines of every live, active and enabled
        /// behaviour by deltaTime seconds of game time.
        /// </summary>
        public static void StepCoroutines(float deltaTime)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.coroutines.Count == 0 || !mb.isActiveAndEnabled)
                    continue;
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (!c.done && !mb.destroyed)
                        c.Advance(deltaTime, false);
                }
                mb.coroutines.RemoveAll(x => x.done);
            }
        }
    }

    /// <summary>Base of the values a coroutine can yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Yielded by a coroutine to wait this many seconds of game time.</summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine (see MonoBehaviour.StartCoroutine).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly IEnumerator routine;
        private readonly MonoBehaviour owner;
        private float waitLeft;
        private Coroutine waitingOn;
        internal bool done;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.routine = routine;
            this.owner = owner;
        }

        internal void Advance(float deltaTime, bool first)
        {
            if (done)
                return;
            if (!first)
            {
                if (waitLeft > 0f)
                {
                    waitLeft -= deltaTime;
                    if (waitLeft > 0f)
                        return;
                }
                if (waitingOn != null && !waitingOn.done)
                    return;
            }
            waitingOn = null;
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            object yielded = routine.Current;
            WaitForSeconds wait = yielded as WaitForSeconds;
            if (wait != null)
            {
                waitLeft = wait.seconds;
                return;
            }
            Coroutine other = yielded as Coroutine;
            if (other != null)
            {
                waitingOn = other;
                return;
            }
            IEnumerator nested = yielded as IEnumerator;
            if (nested != null)
                waitingOn = owner.StartCoroutine(nested);
        }
    }

    /// <summary>Marks a public field as hidden in Unity's inspector; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>A camera: holds its viewport rect and orthographic size; the host sends it OnPostRender.</summary>
    public class Camera : Behaviour
    {
        private Rect viewport = new Rect(0f, 0f, 1f, 1f);

        public Rect rect
        {
            get { return viewport; }
            set { viewport = value; }
        }

        public float orthographicSize { get; set; } = 5f;

        public float depth { get; set; }
    }
}
