// A plain stand-in for the Unity engine: Unity's vector math, left-handed, +y up, +z forward.
using System;
using System.Globalization;

namespace UnityEngine;

/// <summary>
/// No == is defined here; Unity's compares within a small tolerance.
/// </summary>
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 right => new(1, 0, 0);
    public static Vector3 forward => new(0, 0, 1);

    /// <summary>
    /// Read-only, and any index other than 0 or 1 gives z; Unity throws outside 0 to 2.
    /// </summary>
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => MathF.Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new(0, 0, 0, 1);

    // Turns about z, then x, then y, in degrees.
    public static Quaternion Euler(float x, float y, float z) => Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(Vector3.forward, z);
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    public Vector3 eulerAngles
    {
        get
        {
            Vector3 r = this * Vector3.right, u = this * Vector3.up, e = Aim(this * Vector3.forward);
            return new(e.x, e.y, Degrees(MathF.Atan2(r.y, u.y)));
        }
    }

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    // Yaw and pitch onto forward, then the roll toward upwards.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 f = forward.normalized, w = upwards - f * Vector3.Dot(upwards, f);
        Quaternion q = Euler(Aim(f));
        Vector3 u = q * Vector3.up;
        return q * Euler(0, 0, Degrees(MathF.Atan2(Vector3.Dot(Vector3.Cross(u, w), f), Vector3.Dot(u, w))));
    }

    public static Quaternion FromToRotation(Vector3 from, Vector3 to)
    {
        Vector3 a = from.normalized, b = to.normalized, axis = Vector3.Cross(a, b).normalized;
        if (Vector3.Dot(a, b) < -0.99999f)
        {
            // Opposite directions: half a turn about any axis square to them.
            axis = Vector3.Cross(a, Vector3.forward).normalized;
            return Axis(axis.sqrMagnitude == 0 ? Vector3.up : axis, 180);
        }
        return Axis(axis, MathF.Acos(Math.Clamp(Vector3.Dot(a, b), -1, 1)) * 180 / MathF.PI);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }

    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

    static Quaternion Axis(Vector3 axis, float degrees)
    {
        float h = degrees * MathF.PI / 360;
        Vector3 a = axis * MathF.Sin(h);
        return new(a.x, a.y, a.z, MathF.Cos(h));
    }

    // The pitch and yaw that turn forward onto f.
    static Vector3 Aim(Vector3 f) => new(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), 0);

    static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
}
