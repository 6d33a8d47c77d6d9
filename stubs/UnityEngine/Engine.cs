// Stand-in for the Unity engine's player loop (not the real engine): the host-driven frame loop, lifecycle messages, coroutine scheduler, Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Component> components = new List<Component>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
    const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static bool inCoroutinePhase;

    /// <summary>
    /// Each frame runs only Start, Update, coroutines and LateUpdate; this stub has no FixedUpdate
    /// or physics step, which Unity runs within its frame.
    /// </summary>
    public static void Step(float deltaTime)
    {
        Time.Advance(deltaTime);
        Input.BeginFrame();
        foreach (Component c in components.ToArray())
        {
            if (c is MonoBehaviour mb && !mb.started && mb.awoken && Live(mb))
            {
                mb.started = true;
                // A Start that returns IEnumerator is invoked and its result dropped, so its body
                // never runs here, whereas Unity runs such a Start as a coroutine.
                Call(mb, "Start");
            }
        }
        RunPhase("Update");
        inCoroutinePhase = true;
        foreach (Coroutine c in coroutines.ToArray())
            if (Ready(c))
                Advance(c);
        inCoroutinePhase = false;
        RunPhase("LateUpdate");
        Input.EndFrame();
    }

    public static void Reset()
    {
        foreach (GameObject go in objects)
            MarkDestroyed(go);
        foreach (Coroutine c in coroutines)
            c.stopped = true;
        objects.Clear();
        components.Clear();
        coroutines.Clear();
        inCoroutinePhase = false;
        Time.Reset();
        Input.Reset();
        Random.seed = 0;
        Screen.SetResolution(1280, 720, false);
        Application.Reset();
    }

    static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.go.activeInHierarchy;

    static void RunPhase(string message)
    {
        foreach (Component c in components.ToArray())
            if (c is MonoBehaviour mb && mb.started && Live(mb))
                Call(mb, message);
    }

    static void Call(MonoBehaviour mb, string message)
    {
        Type type = mb.GetType();
        if (!messages.TryGetValue((type, message), out MethodInfo m))
        {
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(message, Declared, null, Type.EmptyTypes, null);
            messages[(type, message)] = m;
        }
        if (m != null)
            Invoke(m, mb, null);
    }

    static void Invoke(MethodInfo m, object target, object[] args)
    {
        try
        {
            m.Invoke(target, args);
        }
        catch (Exception e)
        {
            Debug.LogException(Unwrap(e));
        }
    }

    static Exception Unwrap(Exception e) => e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;

    internal static void SendMessage(GameObject go, string methodName, bool hasValue, object value)
    {
        if (go.destroyed || !go.activeInHierarchy)
            return;
        bool received = false;
        foreach (Component c in go.components.ToArray())
        {
            if (c.destroyed || !(c is MonoBehaviour))
                continue;
            MethodInfo m = null;
            if (hasValue)
                m = FindReceiver(c.GetType(), methodName, p => p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)));
            m ??= FindReceiver(c.GetType(), methodName, p => p.Length == 0);
            if (m == null)
                continue;
            received = true;
            Invoke(m, c, m.GetParameters().Length == 0 ? null : new object[] { value });
        }
        if (!received)
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    static MethodInfo FindReceiver(Type type, string name, Func<ParameterInfo[], bool> accepts)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(Declared))
                if (m.Name == name && !m.ContainsGenericParameters && accepts(m.GetParameters()))
                    return m;
        return null;
    }

    internal static Component AddComponent(GameObject go, Type type)
    {
        if (go.destroyed || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
        {
            Debug.LogError("AddComponent: cannot add '" + type + "' to '" + go.name + "'");
            return null;
        }
        foreach (RequireComponentAttribute r in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
            if (r.requiredType != null && go.GetComponent(r.requiredType) == null)
                AddComponent(go, r.requiredType);
        Component comp;
        try
        {
            comp = (Component)Activator.CreateInstance(type, true);
        }
        catch (Exception e)
        {
            Debug.LogException(Unwrap(e));
            return null;
        }
        comp.go = go;
        go.components.Add(comp);
        components.Add(comp);
        if (comp is MonoBehaviour mb && go.activeInHierarchy)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            RefreshEnabled(mb);
        }
        return comp;
    }

    internal static void RefreshEnabled(MonoBehaviour mb)
    {
        if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy)
            SetOnEnable(mb, mb.enabled);
    }

    static void SetOnEnable(MonoBehaviour mb, bool on)
    {
        if (mb.onEnableCalled == on)
            return;
        mb.onEnableCalled = on;
        Call(mb, on ? "OnEnable" : "OnDisable");
    }

    static void Shutdown(MonoBehaviour mb)
    {
        SetOnEnable(mb, false);
        StopCoroutines(mb);
    }

    internal static void HierarchyChanged(GameObject go, bool wasActive)
    {
        bool now = go.activeInHierarchy;
        if (now && !wasActive)
            Activate(go);
        else if (!now && wasActive)
            Deactivate(go);
    }

    static void Activate(GameObject go)
    {
        foreach (Component c in go.components.ToArray())
        {
            if (!go.activeInHierarchy)
                return;
            if (c.destroyed || !(c is MonoBehaviour mb))
                continue;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            RefreshEnabled(mb);
        }
        foreach (Transform child in go.transform.children.ToArray())
            if (child.go.activeInHierarchy)
                Activate(child.go);
    }

    static void Deactivate(GameObject go)
    {
        foreach (Component c in go.components.ToArray())
            if (c is MonoBehaviour mb)
                Shutdown(mb);
        foreach (Transform child in go.transform.children.ToArray())
            if (!child.go.activeInHierarchy)
                Deactivate(child.go);
    }

    /// <summary>
    /// No OnDestroy is sent to the removed behaviours, unlike Unity, which calls it on each
    /// destroyed behaviour.
    /// </summary>
    internal static void DestroyGameObject(GameObject go)
    {
        bool was = go.activeInHierarchy;
        go.dying = true;
        if (was)
            Deactivate(go);
        List<GameObject> tree = new List<GameObject>();
        Collect(go, tree);
        go.transform.parentT?.children.Remove(go.transform);
        foreach (GameObject g in tree)
        {
            MarkDestroyed(g);
            foreach (Component c in g.components)
            {
                if (c is MonoBehaviour mb)
                    StopCoroutines(mb);
                components.Remove(c);
            }
            objects.Remove(g);
        }
    }

    static void MarkDestroyed(GameObject go)
    {
        go.destroyed = true;
        go.activeSelf = false;
        foreach (Component c in go.components)
            c.destroyed = true;
    }

    static void Collect(GameObject go, List<GameObject> tree)
    {
        tree.Add(go);
        foreach (Transform child in go.transform.children)
            Collect(child.go, tree);
    }

    /// <summary>
    /// No OnDestroy is sent here either, unlike Unity.
    /// </summary>
    internal static void DestroyComponent(Component c)
    {
        if (c is Transform)
        {
            Debug.LogError("Can't destroy the Transform of '" + c.name + "'; destroy the game object instead");
            return;
        }
        if (c is MonoBehaviour mb)
            Shutdown(mb);
        c.destroyed = true;
        c.go.components.Remove(c);
        components.Remove(c);
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null || owner.destroyed || !owner.go.activeInHierarchy)
        {
            Debug.LogError(routine == null ? "StartCoroutine: routine is null" : "Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        Coroutine c = new Coroutine(owner, routine);
        coroutines.Add(c);
        Advance(c);
        return c;
    }

    internal static void StopCoroutine(Coroutine c)
    {
        c.stopped = true;
        coroutines.Remove(c);
    }

    internal static void StopCoroutines(MonoBehaviour owner)
    {
        foreach (Coroutine c in coroutines)
            if (ReferenceEquals(c.owner, owner))
                c.stopped = true;
        coroutines.RemoveAll(c => c.stopped);
    }

    static bool Ready(Coroutine c)
    {
        if (c.stopped || c.finished || c.lastFrame == Time.frameCount)
            return false;
        if (c.waitFor != null)
            return c.waitFor.finished;
        return Time.frameCount > c.waitFrame && Time.time >= c.resumeAt - 1e-5f * Math.Max(1f, Math.Abs(c.resumeAt));
    }

    static void Advance(Coroutine c)
    {
        c.lastFrame = Time.frameCount;
        c.waitFor = null;
        bool more;
        try
        {
            more = c.routine.MoveNext();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            more = false;
        }
        if (c.stopped)
            return;
        if (!more)
        {
            c.finished = true;
            coroutines.Remove(c);
            if (inCoroutinePhase)
                foreach (Coroutine waiter in coroutines.ToArray())
                    if (ReferenceEquals(waiter.waitFor, c) && Ready(waiter))
                        Advance(waiter);
            return;
        }
        object y = c.routine.Current;
        c.waitFrame = Time.frameCount;
        c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
        if (y is Coroutine nested)
            c.waitFor = nested;
        else if (y is IEnumerator e)
            c.waitFor = StartCoroutine(c.owner, e);
    }
}

public static class Time
{
    public static float deltaTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static float timeScale { get; set; } = 1f;
    public static float time { get; private set; }
    public static int frameCount { get; private set; }

    internal static void Advance(float dt)
    {
        // deltaTime is not capped in this stub, unlike Unity, which limits it to
        // Time.maximumDeltaTime.
        unscaledDeltaTime = dt;
        deltaTime = dt * timeScale;
        time += deltaTime;
        frameCount++;
    }

    internal static void Reset()
    {
        deltaTime = unscaledDeltaTime = time = 0f;
        timeScale = 1f;
        frameCount = 0;
    }
}

public enum KeyCode
{
    None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
}

public static class Input
{
    const int Buttons = 7;
    static Vector3 pendingMouse;
    static readonly bool[] pendingHeld = new bool[Buttons], held = new bool[Buttons], down = new bool[Buttons], up = new bool[Buttons];
    static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; private set; }

    public static bool GetMouseButtonDown(int button) => Valid(button) && down[button];
    public static bool GetMouseButton(int button) => Valid(button) && held[button];
    public static bool GetMouseButtonUp(int button) => Valid(button) && up[button];
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    /// <summary>
    /// GetKey is true only on the frame a key is pressed, the same as GetKeyDown here, unlike
    /// Unity, where it stays true while the key is held.
    /// </summary>
    public static bool GetKey(KeyCode key) => keysDown.Contains(key);

    public static void SetMousePosition(Vector3 position) { pendingMouse = new Vector3(position.x, position.y, 0f); }
    public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

    public static void SetMouseButton(int button, bool held)
    {
        if (Valid(button))
            pendingHeld[button] = held;
    }

    static bool Valid(int button) => button >= 0 && button < Buttons;

    internal static void BeginFrame()
    {
        mousePosition = pendingMouse;
        for (int i = 0; i < Buttons; i++)
        {
            down[i] = pendingHeld[i] && !held[i];
            up[i] = !pendingHeld[i] && held[i];
            held[i] = pendingHeld[i];
        }
        keysDown.UnionWith(pendingKeys);
        pendingKeys.Clear();
    }

    internal static void EndFrame()
    {
        Array.Clear(down);
        Array.Clear(up);
        keysDown.Clear();
    }

    internal static void Reset()
    {
        EndFrame();
        Array.Clear(pendingHeld);
        Array.Clear(held);
        pendingKeys.Clear();
        pendingMouse = mousePosition = Vector3.zero;
    }
}
