// Stand-in for the game engine's (Unity's) value types and maths: vectors, quaternions, Mathf,
// Color, Rect, Random and animation curves, written from the game's calls.
using System;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero { get { return new Vector2(0, 0); } }
    public float sqrMagnitude { get { return x * x + y * y; } }
    public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    /// <summary>
    /// Drops trailing zeros, so (1, 2) prints as "(1, 2)", unlike Unity, which prints a fixed
    /// number of decimals such as "(1.00, 2.00)".
    /// </summary>
    public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")"; }
  }

  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public float sqrMagnitude { get { return Dot(this, this); } }
    public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
    public void Normalize() { this = normalized; }
    public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    /// <summary>
    /// Same trailing-zero format as Vector2, unlike Unity's fixed decimals.
    /// </summary>
    public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
  }

  public struct Quaternion
  {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
      Vector3 n = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad / 2);
      return new Quaternion(n.x, n.y, n.z, (float)Math.Cos(angle * Mathf.Deg2Rad / 2));
    }
    /// <summary>Turns around z, then x, then y.</summary>
    public static Quaternion Euler(float x, float y, float z)
    {
      return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    }
    /// <summary>Faces forward with the world up as up; a zero vector gives identity.</summary>
    public static Quaternion LookRotation(Vector3 forward)
    {
      Vector3 f = forward.normalized;
      if (f.sqrMagnitude == 0) return identity;
      return Euler(-(float)Math.Asin(f.y) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
    }
    public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
      t = Mathf.Clamp01(t);
      float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
      var q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
      float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }
    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
      return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
      var u = new Vector3(q.x, q.y, q.z);
      Vector3 t = 2 * Vector3.Cross(u, v);
      return v + q.w * t + Vector3.Cross(u, t);
    }
  }

  public static class Mathf
  {
    public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Sin(float f) { return (float)Math.Sin(f); }
    public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    public static float Sign(float f) { return f >= 0 ? 1 : -1; }
    public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    public static float Max(float a, float b) { return Math.Max(a, b); }
    public static float Clamp01(float v) { return Clamp(v, 0, 1); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    public static int FloorToInt(float f) { return (int)Math.Floor(f); }
  }

  public struct Color
  {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
  }

  public struct Rect
  {
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
  }

  public static class Random
  {
    static readonly System.Random random = new System.Random();
    /// <summary>An int from min up to, but not including, max.</summary>
    public static int Range(int min, int max) { return random.Next(min, max); }
  }

  public struct Keyframe
  {
    public float time, value, inTangent, outTangent;
    public Keyframe(float time, float value, float inTangent, float outTangent)
    {
      this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
    }
  }

  public class AnimationCurve
  {
    Keyframe[] keys;
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
    /// <summary>Hermite interpolation between the two keys around time, held flat outside them.</summary>
    public float Evaluate(float time)
    {
      // With no keys this throws on keys[0], unlike Unity, which gives 0 for an empty curve.
      if (time <= keys[0].time) return keys[0].value;
      for (int i = 1; i < keys.Length; i++)
      {
        Keyframe a = keys[i - 1], b = keys[i];
        if (time > b.time) continue;
        float d = b.time - a.time, t = (time - a.time) / d, t2 = t * t, t3 = t2 * t;
        return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * d * a.outTangent
          + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * d * b.inTangent;
      }
      return keys[keys.Length - 1].value;
    }
  }
}
