// Stand-in for the Unity engine's object model (not the real engine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour and coroutine handles.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    static int nextId;
    readonly int instanceId = ++nextId;
    internal string objectName = "";
    internal bool destroyed;

    public string name
    {
        get { return this is Component c && c.go is not null ? c.go.objectName : objectName; }
        set
        {
            if (this is Component c && c.go is not null)
                c.go.objectName = value;
            else
                objectName = value;
        }
    }

    public int GetInstanceID() => instanceId;

    public static void Destroy(Object obj)
    {
        if (obj is null || obj.destroyed)
            return;
        if (obj is GameObject go)
            Engine.DestroyGameObject(go);
        else if (obj is Component c)
            Engine.DestroyComponent(c);
        else
            obj.destroyed = true;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        foreach (Component c in Engine.components)
            if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy)
                return t;
        foreach (GameObject go in Engine.objects)
            if (go is T t && go.activeInHierarchy)
                return t;
        return null;
    }

    static bool IsNull(Object o) => o is null || o.destroyed;

    public static bool operator ==(Object a, Object b)
    {
        bool an = IsNull(a), bn = IsNull(b);
        if (an || bn)
            return an && bn;
        return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);

    public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
    public override int GetHashCode() => instanceId;
    public override string ToString() => name + " (" + GetType().FullName + ")";
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool dying;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform();
        transform.go = this;
        components.Add(transform);
        Engine.objects.Add(this);
        Engine.components.Add(transform);
    }

    public Transform transform { get; }
    /// <summary>
    /// Any string is accepted as a tag here, while Unity throws for a tag that is not defined in
    /// the project's tag list.
    /// </summary>
    public string tag { get; set; } = "Untagged";
    public bool activeSelf { get; internal set; } = true;

    public bool activeInHierarchy
    {
        get
        {
            if (destroyed || dying || !activeSelf)
                return false;
            Transform p = transform.parentT;
            return p is null || p.go.activeInHierarchy;
        }
    }

    public void SetActive(bool value)
    {
        if (destroyed || activeSelf == value)
            return;
        bool was = activeInHierarchy;
        activeSelf = value;
        Engine.HierarchyChanged(this, was);
    }

    public T GetComponent<T>()
    {
        foreach (Component c in components)
            if (!c.destroyed && c is T t)
                return t;
        return default(T);
    }

    public Component GetComponent(Type type)
    {
        foreach (Component c in components)
            if (!c.destroyed && type.IsInstanceOfType(c))
                return c;
        return null;
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        if (includeInactive || activeInHierarchy)
        {
            T t = GetComponent<T>();
            if (t != null)
                return t;
        }
        foreach (Transform child in transform.children)
        {
            T t = child.go.GetComponentInChildren<T>(includeInactive);
            if (t != null)
                return t;
        }
        return default(T);
    }

    public T[] GetComponents<T>()
    {
        List<T> list = new List<T>();
        foreach (Component c in components)
            if (!c.destroyed && c is T t)
                list.Add(t);
        return list.ToArray();
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

    public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, false, null);
    public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, true, value);
}

public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public string tag { get => go.tag; set => go.tag = value; }

    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public void SendMessage(string methodName) => go.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
}

public class Transform : Component
{
    internal Transform parentT;
    internal readonly List<Transform> children = new List<Transform>();

    internal Transform() { }

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    public Transform parent
    {
        get => parentT;
        set => SetParent(value, true);
    }

    public void SetParent(Transform newParent, bool worldPositionStays = true)
    {
        if (newParent == null)
            newParent = null;
        for (Transform t = newParent; t is not null; t = t.parentT)
        {
            if (ReferenceEquals(t, this))
            {
                Debug.LogError("SetParent: cannot parent '" + name + "' under itself or a child");
                return;
            }
        }
        if (ReferenceEquals(newParent, parentT))
            return;
        bool was = go.activeInHierarchy;
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        parentT?.children.Remove(this);
        parentT = newParent;
        newParent?.children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            Vector3 ps = newParent is null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
        Engine.HierarchyChanged(go, was);
    }

    static float Div(float a, float b) => b == 0f ? 0f : a / b;

    public Vector3 position
    {
        get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
        set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parentT is null ? localRotation : parentT.rotation * localRotation;
        set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }

    public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

    public Vector3 eulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public Vector3 localEulerAngles
    {
        get => localRotation.eulerAngles;
        set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public Vector3 forward
    {
        get => rotation * Vector3.forward;
        set => rotation = Quaternion.LookRotation(value);
    }

    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;

    public Vector3 TransformPoint(Vector3 point)
    {
        Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, point);
        return parentT is null ? v : parentT.TransformPoint(v);
    }

    public Vector3 InverseTransformPoint(Vector3 point)
    {
        Vector3 v = parentT is null ? point : parentT.InverseTransformPoint(point);
        v = Quaternion.Inverse(localRotation) * (v - localPosition);
        Vector3 s = localScale;
        return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
    }

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    /// <summary>
    /// Only direct children are checked, by exact name. Unity's Transform.Find also takes a
    /// slash-separated path such as "a/b" and descends through it, but here such a path matches
    /// nothing unless a child has that literal name.
    /// </summary>
    public Transform Find(string name)
    {
        foreach (Transform child in children)
            if (child.name == name)
                return child;
        return null;
    }

    public void LookAt(Vector3 worldPosition)
    {
        Vector3 dir = worldPosition - position;
        if (dir.sqrMagnitude > 1e-12f)
            rotation = Quaternion.LookRotation(dir);
    }
}

public class Behaviour : Component
{
    bool enabledValue = true;

    public bool enabled
    {
        get => enabledValue;
        set
        {
            if (enabledValue == value)
                return;
            enabledValue = value;
            if (this is MonoBehaviour mb)
                Engine.RefreshEnabled(mb);
        }
    }

    public bool isActiveAndEnabled => enabledValue && !destroyed && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started, onEnableCalled;

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

    public void StopCoroutine(Coroutine routine)
    {
        if (routine is not null && ReferenceEquals(routine.owner, this))
            Engine.StopCoroutine(routine);
    }

    public void StopAllCoroutines() => Engine.StopCoroutines(this);

    public static void print(object message) => Debug.Log(message);
}

public class YieldInstruction
{
}

public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour owner;
    internal readonly IEnumerator routine;
    internal bool finished, stopped;
    internal int waitFrame, lastFrame;
    internal float resumeAt;
    internal Coroutine waitFor;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        this.owner = owner;
        this.routine = routine;
    }
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponentAttribute : Attribute
{
    public readonly Type requiredType;

    public RequireComponentAttribute(Type requiredComponent) { requiredType = requiredComponent; }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute
{
}
