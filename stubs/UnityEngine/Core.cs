// Stand-in for the game engine (Unity) that these machines lack: objects, components, messages,
// scene loading and the fixed step, written from the game's own calls. Engine holds the few calls
// the host needs (register and load scenes, step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    string _name;
    internal bool destroyed;
    public string name
    {
      get { return this is Component c ? c.gameObject._name : _name; }
      set { if (this is Component c) c.gameObject._name = value; else _name = value; }
    }
    public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
    public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object o) { return base.Equals(o); }
    public override int GetHashCode() { return base.GetHashCode(); }
    /// <summary>Marks it destroyed, so it reads as null.</summary>
    public static void Destroy(Object obj) { obj.destroyed = true; }
    /// <summary>
    /// Unlike Unity, which also accepts a component and clones its whole object, this stub only
    /// takes a GameObject; any other argument fails the cast.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Engine.Copy((GameObject)(Object)original); }
    public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
    public static T[] FindObjectsOfType<T>() where T : Object
    {
      return Engine.components.OfType<T>().Where(c => c && (c as Component).gameObject.activeInHierarchy).ToArray();
    }
  }

  public sealed class GameObject : Object
  {
    internal List<Component> components = new List<Component>();
    internal bool active = true;
    public Transform transform { get; private set; }
    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public GameObject(string name, params Type[] types)
    {
      this.name = name;
      Engine.objects.Add(this);
      AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
      foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
    }

    /// <summary>The active object of that name (host and tests).</summary>
    public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g && g.name == name && g.activeInHierarchy); }

    public void SetActive(bool value)
    {
      bool was = activeInHierarchy;
      active = value;
      if (was != activeInHierarchy) Engine.Activate(this, value);
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
    public Component AddComponent(Type type)
    {
      foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
        if (GetComponent(r.type) == null) AddComponent(r.type);
      var c = (Component)Activator.CreateInstance(type, true);
      c.gameObject = this;
      if (transform == null) transform = (Transform)c;
      components.Add(c);
      Engine.components.Add(c);
      // Unity's AddComponent runs Awake and OnEnable at once on an active object. Here, a
      // component added while a scene builder runs waits until Load wakes it.
      if (!Engine.building && activeInHierarchy) Engine.Wake(c);
      return c;
    }
    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
  }

  public class Component : Object
  {
    internal bool awoken, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    public T GetComponentInParent<T>()
    {
      for (var t = transform; t != null; t = t.parent)
        if (t.GetComponent<T>() is T c) return c;
      return default(T);
    }
    public T GetComponentInChildren<T>()
    {
      if (GetComponent<T>() is T c) return c;
      foreach (Transform t in transform)
        if (t.GetComponentInChildren<T>() is T d) return d;
      return default(T);
    }
  }

  public class Behaviour : Component
  {
    bool _enabled = true;
    public bool enabled
    {
      get { return _enabled; }
      set
      {
        if (_enabled == value) return;
        _enabled = value;
        if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
      }
    }
  }

  public class MonoBehaviour : Behaviour
  {
    public Coroutine StartCoroutine(IEnumerator routine)
    {
      var co = new Coroutine { owner = this, routine = routine };
      Engine.coroutines.Add(co);
      Engine.Resume(co);
      return co;
    }
    public void StopCoroutine(Coroutine co) { Engine.coroutines.Remove(co); }
    public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
  }

  public sealed class Coroutine
  {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float wait;
    internal int frame;
  }

  public sealed class WaitForSeconds
  {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public class Transform : Component, IEnumerable
  {
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public Transform parent { get; private set; }

    public Vector3 position
    {
      get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
      set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
    }
    public Quaternion rotation
    {
      get { return parent == null ? localRotation : parent.rotation * localRotation; }
      set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
    }
    public Vector3 forward { get { return rotation * Vector3.forward; } }
    public int childCount { get { return children.Count; } }

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
      Vector3 pos = position;
      Quaternion rot = rotation;
      if (parent != null) parent.children.Remove(this);
      parent = p;
      if (p != null) p.children.Add(this);
      if (worldPositionStays) { position = pos; rotation = rot; }
    }
    public Transform GetChild(int index) { return children[index]; }
    public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }
    public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
    public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
  }

  /// <summary>A UI transform: anchoredPosition is the position in the parent, sizeDelta the size
  /// around a centre pivot.</summary>
  public class RectTransform : Transform
  {
    public Vector2 sizeDelta;
    public Vector2 anchoredPosition
    {
      get { return localPosition; }
      set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
  }

  [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
  [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
  [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class RequireComponent : Attribute
  {
    internal Type type;
    public RequireComponent(Type type) { this.type = type; }
  }

  /// <summary>The engine's own loop, driven by the host.</summary>
  public static class Engine
  {
    public const float FixedStep = 0.02f;
    /// <summary>Scene builders by index, as the host registers them.</summary>
    public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
    /// <summary>Exceptions that scripts threw; the engine logs them and goes on.</summary>
    public static int Errors;
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Component> components = new List<Component>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    internal static bool building;
    internal static int? sceneToLoad;
    static int frame;
    static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    /// <summary>Drops the current scene (OnDisable runs) and builds scene index; Awake and
    /// OnEnable wait until the whole scene stands.</summary>
    public static void Load(int index)
    {
      // Unlike Unity, the old scene's components get OnDisable here but never OnDestroy.
      foreach (var c in components.ToList())
      {
        if (c.awoken && Running(c)) Send(c, "OnDisable");
        c.destroyed = true;
      }
      objects.ForEach(g => g.destroyed = true);
      objects.Clear(); components.Clear(); coroutines.Clear(); touching.Clear();
      Console.WriteLine("[scene " + index + " loaded]");
      building = true;
      try { Scenes[index](); } finally { building = false; }
      foreach (var c in components.ToList())
        if (!c.awoken && c.gameObject.activeInHierarchy) Wake(c);
    }

    /// <summary>One fixed step of 0.02 s × timeScale.</summary>
    public static void Step()
    {
      frame++;
      Time.deltaTime = FixedStep * Time.timeScale;
      Time.time += Time.deltaTime;
      for (int i = 0; i < components.Count; i++)
      {
        var c = components[i];
        if (!c.started && c.awoken && Running(c)) { c.started = true; Send(c, "Start"); }
      }
      if (Time.deltaTime > 0) { Each("FixedUpdate"); Physics(Time.deltaTime); }
      var events = Object.FindObjectOfType<EventSystems.EventSystem>();
      if (events) events.Process();
      Each("Update");
      foreach (var co in coroutines.ToList())
        if (co.frame != frame && coroutines.Contains(co) && (co.wait -= Time.deltaTime) <= 0) Resume(co);
      Input.EndStep();
      if (sceneToLoad is int s) { sceneToLoad = null; Load(s); }
    }

    public static void Run(float seconds)
    {
      for (float t = 0; t < seconds - 0.001f; t += FixedStep) Step();
    }

    internal static bool Running(Component c)
    {
      return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
    }

    static void Each(string message)
    {
      foreach (var c in components.ToArray())
        if (c.started && Running(c)) Send(c, message);
    }

    internal static void Send(Component c, string message, params object[] args)
    {
      var type = c.GetType();
      if (!messages.TryGetValue((type, message), out var m))
      {
        for (var t = type; t != null && m == null; t = t.BaseType)
          m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        messages[(type, message)] = m;
      }
      if (m == null) return;
      try { m.Invoke(c, args); }
      catch (TargetInvocationException e) { Log(e.InnerException); }
    }

    static void Log(Exception e)
    {
      Errors++;
      Console.Error.WriteLine(e);
    }

    internal static void Wake(Component c)
    {
      if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
      if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
    }

    internal static void Activate(GameObject g, bool on)
    {
      if (building) return;
      foreach (var c in g.components.ToList())
      {
        if (on) Wake(c);
        else if (c.awoken && c is Behaviour b && b.enabled) Send(c, "OnDisable");
      }
      if (!on) coroutines.RemoveAll(co => co.owner.gameObject == g);
      foreach (Transform t in g.transform)
        if (t.gameObject.activeSelf) Activate(t.gameObject, on);
    }

    internal static void Resume(Coroutine co)
    {
      co.frame = frame;
      try
      {
        // Only WaitForSeconds delays a coroutine here. Any other yielded value, a nested coroutine
        // included, resumes on the next step, whereas Unity waits for the nested coroutine to
        // finish.
        if (co.routine.MoveNext()) { co.wait = co.routine.Current is WaitForSeconds w ? w.seconds : 0; return; }
      }
      catch (Exception e) { Log(e); }
      coroutines.Remove(co);
    }

    /// <summary>Copies a GameObject with its children and components; references into the copied
    /// hierarchy point at the copies.</summary>
    internal static GameObject Copy(GameObject original)
    {
      var map = new Dictionary<Object, Object>();
      var copy = Clone(original, null, map);
      // Unity copies only serialized fields. Here every instance field is copied, private ones
      // included, with references into the copied hierarchy remapped.
      foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
        for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
          foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
          {
            var v = f.GetValue(pair.Key);
            f.SetValue(pair.Value, v is Object o && map.TryGetValue(o, out var mapped) ? mapped : v);
          }
      copy.name = original.name + "(Clone)";
      copy.SetActive(original.activeSelf);
      return copy;
    }

    static GameObject Clone(GameObject g, Transform parent, Dictionary<Object, Object> map)
    {
      var copy = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
      copy.active = parent != null && g.active;
      copy.transform.SetParent(parent, false);
      copy.transform.localPosition = g.transform.localPosition;
      copy.transform.localRotation = g.transform.localRotation;
      copy.transform.localScale = g.transform.localScale;
      map[g] = copy;
      map[g.transform] = copy.transform;
      foreach (var c in g.components.Where(c => !(c is Transform)))
        map[c] = copy.AddComponent(c.GetType());
      foreach (Transform t in g.transform) Clone(t.gameObject, copy.transform, map);
      return copy;
    }

    /// <summary>Rigidbodies move by their velocity; a BoxCollider that starts to overlap a trigger
    /// sends OnTriggerEnter to both objects (one of them needs a Rigidbody).</summary>
    static void Physics(float dt)
    {
      // Unlike Unity's physics, there is no gravity, collision response, force or angular motion:
      // position only moves by velocity.
      foreach (var r in components.OfType<Rigidbody>().Where(Running).ToList())
        if (!r.isKinematic) r.transform.position += r.velocity * dt;
      var boxes = components.OfType<BoxCollider>().Where(Running).ToList();
      var now = new HashSet<(BoxCollider, BoxCollider)>();
      for (int i = 0; i < boxes.Count; i++)
        for (int j = i + 1; j < boxes.Count; j++)
        {
          BoxCollider a = boxes[i], b = boxes[j];
          if ((!a.isTrigger && !b.isTrigger) || (!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>())) continue;
          Vector3 d = a.transform.position + a.center - b.transform.position - b.center, s = (a.size + b.size) * 0.5f;
          // Overlap is tested on world-aligned boxes, ignoring rotation and scale, and only
          // OnTriggerEnter is sent. Unity uses oriented, scaled boxes and also sends OnTriggerStay
          // and OnTriggerExit.
          if (Mathf.Abs(d.x) >= s.x || Mathf.Abs(d.y) >= s.y || Mathf.Abs(d.z) >= s.z) continue;
          now.Add((a, b));
          if (touching.Contains((a, b))) continue;
          foreach (var c in a.gameObject.components.ToList()) if (Running(c)) Send(c, "OnTriggerEnter", b);
          foreach (var c in b.gameObject.components.ToList()) if (Running(c)) Send(c, "OnTriggerEnter", a);
        }
      touching = now;
    }
  }
}
