// Stand-in for the Unity engine's Camera, Ray and Plane (not the real engine): pinhole and orthographic projection between world and screen pixels.
using System;

namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView { get; set; } = 60f;
    public bool orthographic { get; set; }
    public float orthographicSize { get; set; } = 5f;
    public float nearClipPlane { get; set; } = 0.3f;
    public float farClipPlane { get; set; } = 1000f;
    /// <summary>
    /// Aspect is read-only and always the screen's in this stub, unlike Unity, where it can be set.
    /// </summary>
    public float aspect => (float)Screen.width / Screen.height;
    /// <summary>
    /// Pixel size is always the whole screen here, unlike Unity, which uses the camera's viewport
    /// rect.
    /// </summary>
    public int pixelWidth => Screen.width;
    public int pixelHeight => Screen.height;

    public static Camera main
    {
        get
        {
            foreach (Component c in Engine.components)
                if (c is Camera cam && !cam.destroyed && cam.enabled && cam.go.activeInHierarchy && cam.go.tag == "MainCamera")
                    return cam;
            return null;
        }
    }

    float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        float halfH = HalfHeight(p.z), halfW = halfH * aspect;
        return new Vector3((p.x / halfW + 1f) * 0.5f * pixelWidth, (p.y / halfH + 1f) * 0.5f * pixelHeight, p.z);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float halfH = HalfHeight(position.z), halfW = halfH * aspect;
        Vector3 p = new Vector3((position.x / pixelWidth * 2f - 1f) * halfW, (position.y / pixelHeight * 2f - 1f) * halfH, position.z);
        return transform.position + transform.rotation * p;
    }

    public Vector3 WorldToViewportPoint(Vector3 position)
    {
        Vector3 s = WorldToScreenPoint(position);
        return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
    }

    public Ray ScreenPointToRay(Vector3 position)
    {
        if (orthographic)
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        Vector3 origin = transform.position;
        // The perspective ray starts at the camera's position here, not on the near clip plane as
        // in Unity.
        return new Ray(origin, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - origin);
    }
}

public struct Ray
{
    public Vector3 origin;
    public Vector3 direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction.normalized;
    }

    public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public struct Plane
{
    public Vector3 normal;
    public float distance;

    public Plane(Vector3 inNormal, Vector3 inPoint)
    {
        normal = inNormal.normalized;
        distance = -Vector3.Dot(normal, inPoint);
    }

    public Plane(Vector3 inNormal, float d)
    {
        normal = inNormal.normalized;
        distance = d;
    }

    public bool Raycast(Ray ray, out float enter)
    {
        float vdot = Vector3.Dot(ray.direction, normal);
        float ndot = -Vector3.Dot(ray.origin, normal) - distance;
        if (Mathf.Approximately(vdot, 0f))
        {
            enter = 0f;
            return false;
        }
        enter = ndot / vdot;
        return enter > 0f;
    }

    public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal, point) + distance;
    public Vector3 ClosestPointOnPlane(Vector3 point) => point - normal * GetDistanceToPoint(point);
}
