// Stand-in for the game engine's (Unity's) services: time, saved preferences, the application,
// input set by the host, scene loading by index, and the physics data components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public static class Time
  {
    public static float deltaTime, time, timeScale = 1;
  }

  /// <summary>Saved in a file in the working folder, so progress lasts between runs.</summary>
  public static class PlayerPrefs
  {
    const string FileName = "PlayerPrefs.txt";
    static Dictionary<string, int> values;
    static Dictionary<string, int> Values
    {
      get
      {
        return values ?? (values = File.Exists(FileName)
          ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
          : new Dictionary<string, int>());
      }
    }
    public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
    public static void SetInt(string key, int value) { Values[key] = value; Save(); }
    public static bool HasKey(string key) { return Values.ContainsKey(key); }
    public static void DeleteAll() { Values.Clear(); Save(); }
    static void Save() { File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value)); }
  }

  public static class Application
  {
    /// <summary>Set by Quit; the host stops.</summary>
    public static bool quitting;
    /// <summary>The working folder, as for PlayerPrefs.txt.</summary>
    public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
    public static void Quit() { quitting = true; }
    public static void OpenURL(string url) { Console.WriteLine("[open " + url + "]"); }
  }

  public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
  public enum KeyCode { F8, F11 }

  public struct Touch
  {
    public int fingerId;
    public Vector2 position, deltaPosition;
    public TouchPhase phase;
  }

  /// <summary>Touches and keys are set by the host and last one step; this host has no mouse.</summary>
  public static class Input
  {
    static List<Touch> touches = new List<Touch>();
    static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    public static Vector3 mousePosition;
    public static int touchCount { get { return touches.Count; } }
    public static Touch GetTouch(int index) { return touches[index]; }
    public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    public static bool GetMouseButton(int button) { return false; }
    public static bool GetMouseButtonDown(int button) { return false; }
    public static bool GetMouseButtonUp(int button) { return false; }
    /// <summary>The engine's own axes by name, as the host sets them.</summary>
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0; }

    /// <summary>Host: a finger begins, moves to, or ends at position.</summary>
    public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
    {
      int i = touches.FindIndex(t => t.fingerId == fingerId);
      var touch = new Touch { fingerId = fingerId, position = position, phase = phase };
      if (i < 0) touches.Add(touch);
      else
      {
        if (phase == TouchPhase.Ended) touch.position = touches[i].position;
        touch.deltaPosition = touch.position - touches[i].position;
        touches[i] = touch;
      }
    }
    public static void PressKey(KeyCode key) { keysDown.Add(key); }

    internal static void EndStep()
    {
      keysDown.Clear();
      touches.RemoveAll(t => t.phase == TouchPhase.Ended);
      for (int i = 0; i < touches.Count; i++)
        touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
    }
  }

  public class Rigidbody : Component
  {
    public Vector3 velocity, angularVelocity;
    public float mass = 1;
    public bool isKinematic;
  }

  public class Collider : Component
  {
    public bool isTrigger;
  }

  public class BoxCollider : Collider
  {
    public Vector3 center, size = Vector3.one;
  }

  public class WheelCollider : Collider
  {
    public float suspensionDistance = 0.3f;
  }
}

namespace UnityEngine.SceneManagement
{
  public static class SceneManager
  {
    /// <summary>Loads at the end of the current step.</summary>
    public static void LoadScene(int sceneBuildIndex) { Engine.sceneToLoad = sceneBuildIndex; }
  }
}
