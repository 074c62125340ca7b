// Stand-in for the Unity engine (namespace UnityEngine): a plain engine that runs the game's scripts
// without drawing anything. Only what the scripts, the example host and the tests call is here; it
// behaves as Unity documents it. Engine.Frame() runs one frame and Engine.Reset() clears it all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine {
  public class Object {
    internal bool destroyed;
    string objectName;

    public virtual string name { get { return objectName; } set { objectName = value; } }

    // A destroyed object compares equal to null and converts to false, as in Unity.
    public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
    public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object o) { return this == o as Object; }
    public override int GetHashCode() { return base.GetHashCode(); }

    /// <summary>The game object goes at the end of the frame.</summary>
    public static void Destroy(Object o) {
      // Only game objects are handled here: a component passed in fails the cast with
      // InvalidCastException, while Unity's Destroy also removes a single component.
      if (!Engine.toDestroy.Contains((GameObject)o)) Engine.toDestroy.Add((GameObject)o);
    }

    public static void DontDestroyOnLoad(Object o) {
      Transform t = (o as GameObject ?? (o as Component).gameObject).transform;
      while (t.parent != null) t = t.parent;
      t.gameObject.scene = -1;
    }

    public static GameObject Instantiate(GameObject original) {
      GameObject copy = Copy(original, null);
      copy.name = original.name + "(Clone)";
      if (!Engine.building) Engine.WakeAll();
      return copy;
    }

    static GameObject Copy(GameObject original, Transform parent) {
      GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
      copy.transform.SetParent(parent);
      copy.transform.localPosition = original.transform.localPosition;
      copy.transform.localScale = original.transform.localScale;
      copy.transform.rotation = original.transform.rotation;
      foreach (Component c in original.components.Where(c => !(c is Transform))) {
        // MemberwiseClone copies fields as they are, so a field pointing at an object in the
        // original's hierarchy still points there; Unity's Instantiate redirects such references
        // to the matching copies.
        Component clone = (Component)c.MemberwiseClone();
        clone.gameObject = copy;
        if (clone is MonoBehaviour mb) mb.awoken = mb.started = false;
        copy.components.Add(clone);
      }
      foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
      return copy;
    }

    public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object {
      IEnumerable<GameObject> objects = Engine.objects.Where(g => includeInactive || g.activeInHierarchy);
      return objects.Cast<Object>().Concat(objects.SelectMany(g => g.components)).OfType<T>().ToArray();
    }
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;
    internal int scene;
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name) {
      this.name = name;
      scene = Engine.activeScene;
      transform = new Transform { gameObject = this };
      components.Add(transform);
      Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
    public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

    public T AddComponent<T>() where T : Component, new() {
      T c = new T { gameObject = this };
      components.Add(c);
      if (!Engine.building && c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
      return c;
    }

    public void SetActive(bool value) {
      if (active == value) return;
      List<MonoBehaviour> before = Scripts().Where(b => b.gameObject.activeInHierarchy).ToList();
      active = value;
      if (Engine.building) return;
      foreach (MonoBehaviour b in Scripts().Where(b => b.gameObject.activeInHierarchy != before.Contains(b))) {
        if (!b.gameObject.activeInHierarchy) {
          if (b.awoken && b.enabled) Engine.Call(b, "OnDisable");
        }
        else if (!b.awoken) Engine.Wake(b);
        else if (b.enabled) Engine.Call(b, "OnEnable");
      }
    }

    internal IEnumerable<MonoBehaviour> Scripts() {
      return components.OfType<MonoBehaviour>().Concat(transform.children.SelectMany(c => c.gameObject.Scripts())).ToList();
    }

    public void SendMessage(string methodName, object value = null) {
      // A message that no script handles passes silently here; Unity, with the default
      // SendMessageOptions.RequireReceiver, logs an error when there is no receiver.
      foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
    }

    public static GameObject Find(string name) {
      return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public static GameObject FindGameObjectWithTag(string tag) {
      return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
  }

  public class Behaviour : Component {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine) {
      Coroutine c = new Coroutine { owner = this, routine = routine };
      if (c.Step()) Engine.coroutines.Add(c);
      return c;
    }
  }

  public sealed class Coroutine {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal int frame;
    internal float wakeTime;

    // Runs to the next yield; false once the routine has ended.
    internal bool Step() {
      if (!routine.MoveNext()) return false;
      frame = Engine.frameCount;
      wakeTime = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
      return true;
    }
  }

  public sealed class WaitForSeconds {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public sealed class Transform : Component {
    internal readonly List<Transform> children = new List<Transform>();
    Transform parentTransform;
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Quaternion rotation = Quaternion.identity;

    // Parents carry their children along; scale and rotation do not reach the children.
    public Vector3 position {
      get { return parent == null ? localPosition : parent.position + localPosition; }
      set { localPosition = parent == null ? value : value - parent.position; }
    }

    public Transform parent { get { return parentTransform; } set { SetParent(value); } }

    /// <summary>
    /// The local position is kept, so the world position shifts with the new parent; Unity's
    /// SetParent keeps the world position by default.
    /// </summary>
    public void SetParent(Transform newParent) {
      if (parentTransform != null) parentTransform.children.Remove(this);
      parentTransform = newParent;
      if (newParent != null) newParent.children.Add(this);
    }

    public int childCount { get { return children.Count; } }
    public Transform GetChild(int index) { return children[index]; }
  }

  public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
  }

  public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
    public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
    public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
    public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
  }

  public struct Quaternion {
    public Vector3 eulerAngles;
    public static Quaternion identity { get { return new Quaternion(); } }
    public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
  }

  public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
    public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
  }

  public static class Time {
    public static float timeScale = 1f;
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    /// <summary>
    /// Fixed at 0.02 with no setter here, and no FixedUpdate is ever called; in Unity the fixed
    /// timestep can be set.
    /// </summary>
    public static float fixedDeltaTime { get { return 0.02f; } }
  }

  public enum KeyCode { None, Return, Escape, Space, R, F12 }

  public static class Input {
    public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
  }

  public enum SystemLanguage { English, Russian, Spanish, Unknown }

  public static class Application {
    static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HippoRunner");

    public static string persistentDataPath {
      get { Directory.CreateDirectory(dataPath); return dataPath; }
      set { dataPath = value; PlayerPrefs.values = null; }
    }

    public static string bundleIdentifier { get { return "com.example.hipporunner"; } }

    public static SystemLanguage systemLanguage {
      get {
        SystemLanguage language;
        return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
      }
    }

    /// <summary>
    /// This stub only logs the address; Unity opens it.
    /// </summary>
    public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
  }

  /// <summary>Kept as "key=value" lines in PlayerPrefs.txt under persistentDataPath.</summary>
  public static class PlayerPrefs {
    internal static Dictionary<string, string> values;

    static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

    static Dictionary<string, string> Values {
      get {
        if (values == null) {
          values = new Dictionary<string, string>();
          if (File.Exists(FilePath)) {
            foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('='))) {
              values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            }
          }
        }
        return values;
      }
    }

    public static int GetInt(string key, int defaultValue = 0) {
      string value;
      return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
    }

    public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

    /// <summary>
    /// Only an explicit Save writes the file here; Unity also writes PlayerPrefs to disk when the
    /// application quits, and Engine.Quit does not.
    /// </summary>
    public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value)); }
  }

  public static class Debug {
    public static void Log(object message) {
      Engine.log.Add(message.ToString());
      Console.WriteLine(message);
    }
  }

  public static class Random {
    static System.Random generator = new System.Random();
    public static void InitState(int seed) { generator = new System.Random(seed); }
    public static int Range(int minInclusive, int maxExclusive) { return generator.Next(minInclusive, maxExclusive); }
  }

  public static class Screen {
    /// <summary>
    /// A fixed 1920 by 1080 screen; Unity reports the real display size.
    /// </summary>
    public static int width { get { return 1920; } }
    public static int height { get { return 1080; } }
  }

  /// <summary>An orthographic camera.</summary>
  public class Camera : Behaviour {
    public float orthographicSize = 5f;

    public Vector3 ScreenToWorldPoint(Vector3 position) {
      float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
      return new Vector3(transform.position.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                         transform.position.y + (position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
    }
  }

  public struct LayerMask {
    public int value;
    public static implicit operator int(LayerMask mask) { return mask.value; }
    public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }
  }

  public struct RaycastHit2D {
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
  }

  public static class Physics2D {
    /// <summary>Hits the first active collider on a masked layer within half a unit of the segment.</summary>
    public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
      Vector2 d = end - start;
      // Collider shapes and sizes are ignored, and the first match in object order is returned;
      // Unity tests each collider's real shape and returns the hit nearest the start.
      foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>(false)) {
        if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
        Vector2 p = c.transform.position;
        float t = Math.Clamp(((p.x - start.x) * d.x + (p.y - start.y) * d.y) / (d.x * d.x + d.y * d.y), 0f, 1f);
        Vector2 nearest = start + d * t;
        if (Math.Sqrt((p.x - nearest.x) * (p.x - nearest.x) + (p.y - nearest.y) * (p.y - nearest.y)) <= 0.5) return new RaycastHit2D { collider = c };
      }
      return new RaycastHit2D();
    }
  }

  public class Rigidbody2D : Component {
    public float mass = 1f;
    /// <summary>
    /// Nothing here moves the body by its velocity or applies gravity; Unity's physics step does
    /// both.
    /// </summary>
    public Vector2 velocity;
    /// <summary>A force acts for one physics step.</summary>
    public void AddForce(Vector2 force) { velocity += force * (Time.fixedDeltaTime / mass); }
  }

  public class Collider2D : Behaviour { }

  public class Collision2D {
    public Collision2D(Collider2D collider) { this.collider = collider; }
    public Collider2D collider { get; }
    public GameObject gameObject { get { return collider.gameObject; } }
  }

  public class Animator : Behaviour {
    public void SetTrigger(string trigger) { Debug.Log(name + " animator trigger " + trigger); }
  }

  public class AudioClip : Object { }

  public class AudioSource : Behaviour {
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;

    public void Play() {
      Debug.Log("Audio plays " + clip.name + (loop ? " in a loop" : "") + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
    }

    public void PlayOneShot(AudioClip sound) {
      Debug.Log("Audio plays " + sound.name + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The body is empty here; Unity's Stop halts the source's playback.
    /// </summary>
    public void Stop() { }
  }

  /// <summary>
  /// A path with no asset still gives an object here, whereas Unity's Resources.Load returns null.
  /// </summary>
  public static class Resources {
    /// <summary>No assets ship with the scripts: each load gives a blank asset of that name.</summary>
    public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
  }

  public class Sprite : Object { }
  public class Texture2D : Object { }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class HideInInspector : Attribute { }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SpaceAttribute : Attribute {
    public SpaceAttribute(float height) { }
  }

  /// <summary>The engine's own loop, driven by the host: frames, key presses, quitting and a reset for tests.</summary>
  public static class Engine {
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<GameObject> toDestroy = new List<GameObject>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
    internal static int activeScene = -1, sceneToLoad = -1, frameCount;
    internal static bool building;
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    /// <summary>Every line the engine and the stand-ins logged.</summary>
    public static readonly List<string> log = new List<string>();

    const float frameSeconds = 1f / 60f;

    /// <summary>The key is down during the next frame only.</summary>
    public static void PressKey(KeyCode key) { keysNext.Add(key); }

    public static void Frame() {
      frameCount++;
      keysDown = keysNext;
      keysNext = new HashSet<KeyCode>();
      Time.unscaledDeltaTime = frameSeconds;
      Time.deltaTime = frameSeconds * Time.timeScale;
      Time.time += Time.deltaTime;

      if (sceneToLoad >= 0) LoadScene();

      List<MonoBehaviour> scripts = Running().ToList();
      foreach (MonoBehaviour b in scripts.Where(b => !b.started)) {
        b.started = true;
        Call(b, "Start");
      }
      foreach (MonoBehaviour b in Running().Where(b => b.started).ToList()) {
        if (b && b.gameObject.activeInHierarchy) Call(b, "Update");
      }
      foreach (Coroutine c in coroutines.ToList()) {
        if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
        else if (c.frame < frameCount && Time.time >= c.wakeTime && !c.Step()) coroutines.Remove(c);
      }
      foreach (GameObject g in toDestroy.ToList()) DestroyNow(g);
      toDestroy.Clear();
    }

    static IEnumerable<MonoBehaviour> Running() {
      return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken && b.enabled);
    }

    static void LoadScene() {
      foreach (GameObject root in objects.Where(g => g.transform.parent == null && g.scene != -1).ToList()) DestroyNow(root);
      activeScene = sceneToLoad;
      sceneToLoad = -1;
      building = true;
      try {
        SceneManager.RaiseSceneLoaded(SceneManager.GetActiveScene());
      }
      finally {
        building = false;
      }
      WakeAll();
    }

    internal static void WakeAll() {
      foreach (GameObject g in objects.ToList()) {
        foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
          if (!b.awoken && g.activeInHierarchy) Wake(b);
        }
      }
    }

    internal static void Wake(MonoBehaviour b) {
      b.awoken = true;
      Call(b, "Awake");
      if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
    }

    static void DestroyNow(GameObject g) {
      if (g.destroyed) return;
      foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
      foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>()) {
        if (b.awoken && b.enabled && g.activeInHierarchy) Call(b, "OnDisable");
        if (b.awoken) Call(b, "OnDestroy");
      }
      g.destroyed = true;
      g.components.ForEach(c => c.destroyed = true);
      g.transform.SetParent(null);
      objects.Remove(g);
    }

    /// <summary>Calls a script's message method by name, private ones too, if it has one.</summary>
    internal static void Call(MonoBehaviour b, string name, object value = null) {
      MethodInfo m;
      if (!methods.TryGetValue((b.GetType(), name), out m)) {
        m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        methods[(b.GetType(), name)] = m;
      }
      if (m == null) return;
      try {
        m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
      }
      catch (TargetInvocationException e) {
        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
      }
    }

    /// <summary>Sends OnApplicationQuit to every script that has it.</summary>
    public static void Quit() {
      foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>(true)) Call(b, "OnApplicationQuit");
    }

    /// <summary>Destroys every object and returns time, input, scenes and PlayerPrefs to a new start.</summary>
    public static void Reset() {
      foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(root);
      toDestroy.Clear();
      coroutines.Clear();
      keysDown.Clear();
      keysNext.Clear();
      activeScene = sceneToLoad = -1;
      Time.timeScale = 1f;
      Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
      PlayerPrefs.values = null;
      SceneManager.ClearSceneLoaded();
      log.Clear();
    }
  }
}
