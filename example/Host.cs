/*
 * Starts the game and then drives it from text commands. Launch resets the engine, sets whether
 * the news service has news, hooks Scenes.Build to scene loads, asks for InitScene and runs one
 * frame so that scene gets built. Run splits a line into words and dispatches on the first one.
 * The helpers Word, Find, Player and ColliderOf throw ArgumentException with a reason, and Program
 * prints that reason instead of stopping. Click calls a script method by reflection, and Show
 * prints an object tree, using Format for field values. Program reads commands until input ends,
 * then sends the quit message.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts the game at InitScene, then turns typed commands into frames, button
/// presses, swipes, keys, touches and landings, and shows objects.
/// </summary>
public static class Host {
  public static void Launch(bool news) {
    // Reset comes first because it also clears every sceneLoaded handler; subscribing Scenes.Build
    // before it would lose the subscription.
    Engine.Reset();
    ObtavelPushService.Instance.newsAvailable = news;
    SceneManager.sceneLoaded += Scenes.Build;
    SceneManager.LoadScene((int)SceneLoader.Scenes.InitScene);
    // LoadScene only records the index, and this frame performs the load, so InitScene is built
    // and its scripts wake and start before the first command is read.
    Engine.Frame();
  }

  /// <summary>Runs one command; a bad one throws, saying why.</summary>
  public static void Run(string line) {
    // Runs of spaces collapse, so "click  A  B" gives three words; a blank line gives none and
    // does nothing.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) return;
    switch (words[0]) {
      case "wait":
        // Seconds become frames at 60 a second, parsed in the invariant culture: "wait 0.5" runs
        // 30 frames, "wait 0.005" rounds 0.3 to 0 and runs none, and a negative time runs none.
        for (int frames = (int)Math.Round(float.Parse(Word(words, 1), CultureInfo.InvariantCulture) * 60); frames > 0; frames--) Engine.Frame();
        break;
      // Every word after the method name is passed on as an argument, in order.
      case "click": Click(Find(Word(words, 1)), Word(words, 2), words.Skip(3).ToArray()); break;
      // Both swipe events fire at once and no frame runs, so any effect shows only after a later
      // wait.
      case "swipe": EasyTouch.Swipe(Enum.Parse<EasyTouch.SwipeDirection>(Word(words, 1))); break;
      case "key":
        Engine.PressKey(Enum.Parse<KeyCode>(Word(words, 1)));
        // PressKey only queues the key; this frame is the one frame in which Input.GetKeyDown sees
        // it.
        Engine.Frame();
        break;
      // Every script on the player receives OnTriggerEnter2D with the named object's collider, and
      // no frame runs.
      case "touch": Player().SendMessage("OnTriggerEnter2D", ColliderOf(Find(Word(words, 1)))); break;
      // The player's scripts get a collision whose collider is PlayerGround's, as on landing.
      case "land": Player().SendMessage("OnCollisionEnter2D", new Collision2D(ColliderOf(Find("PlayerGround")))); break;
      case "show":
        // Unlike Find, this also searches inactive objects; the first object with that name is
        // shown.
        GameObject shown = UnityEngine.Object.FindObjectsOfType<GameObject>(true).FirstOrDefault(g => g.name == Word(words, 1));
        if (shown == null) throw new ArgumentException("no object " + words[1]);
        Console.Write(Show(shown, ""));
        break;
      default: throw new ArgumentException("unknown command " + words[0] + ": wait, click, swipe, key, touch, land or show");
    }
  }

  static string Word(string[] words, int index) {
    if (index >= words.Length) throw new ArgumentException(words[0] + " needs more words");
    return words[index];
  }

  static GameObject Find(string name) {
    // GameObject.Find skips inactive objects, so a hidden panel reads as "no active object".
    GameObject g = GameObject.Find(name);
    if (g == null) throw new ArgumentException("no active object " + name);
    return g;
  }

  static GameObject Player() {
    // The static pb field decides; a destroyed player compares equal to null and throws as well.
    if (PlayerBehaviour.pb == null) throw new ArgumentException("no player in this scene");
    return PlayerBehaviour.pb.gameObject;
  }

  static Collider2D ColliderOf(GameObject g) {
    Collider2D c = g.GetComponent<Collider2D>();
    if (c == null) throw new ArgumentException(g.name + " has no collider");
    return c;
  }

  /// <summary>A button press: the public method of a script on the object; parameters left out take their defaults.</summary>
  static void Click(GameObject g, string methodName, string[] given) {
    foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour>()) {
      // GetMethod includes inherited public methods and throws AmbiguousMatchException for an
      // overloaded name; the first script in component order that has the method wins.
      MethodInfo m = script.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
      if (m == null) continue;
      // Words map to parameters by position: an enum is parsed by member name, anything else goes
      // through Convert.ChangeType, so "3" becomes 3 for an int. A parameter with no word gets
      // Type.Missing, and extra words are ignored.
      object[] args = m.GetParameters().Select((p, i) => i >= given.Length ? Type.Missing
        : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, given[i]) : Convert.ChangeType(given[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
      // OptionalParamBinding lets each Type.Missing take the parameter's default value; an
      // exception from the method arrives wrapped in TargetInvocationException.
      m.Invoke(script, BindingFlags.OptionalParamBinding, null, args, CultureInfo.InvariantCulture);
      return;
    }
    throw new ArgumentException(g.name + " has no script with a public " + methodName);
  }

  /// <summary>The object's tree, inactive ones marked, with each script's public fields and each text.</summary>
  public static string Show(GameObject g, string indent) {
    StringBuilder s = new StringBuilder();
    // activeSelf is only the object's own flag, so a child under an inactive parent is not marked.
    s.AppendLine(indent + g.name + " " + g.transform.position + (g.activeSelf ? "" : " (inactive)"));
    foreach (Component c in g.GetComponents<Component>()) {
      if (c is Text text) s.AppendLine(indent + "  Text \"" + text.text + "\"");
      else if (c is Button button) s.AppendLine(indent + "  Button" + (button.interactable ? "" : " (disabled)"));
      else if (c is MonoBehaviour) {
        // DeclaredOnly leaves out public fields inherited from a base class.
        s.AppendLine(indent + "  " + c.GetType().Name + ": " + string.Join(", ", c.GetType()
          .GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
          .Select(f => f.Name + "=" + Format(f.GetValue(c)))));
      }
    }
    // Each level of children is indented two more spaces.
    for (int i = 0; i < g.transform.childCount; i++) s.Append(Show(g.transform.GetChild(i).gameObject, indent + "  "));
    return s.ToString();
  }

  static string Format(object value) {
    if (value == null) return "null";
    // A destroyed Unity object tests false, so it prints as null, like a missing reference.
    if (value is UnityEngine.Object o) return o ? o.name : "null";
    // Collections print as bracketed lists with each item formatted recursively; strings are
    // excluded because they would enumerate as characters.
    if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
    return Convert.ToString(value, CultureInfo.InvariantCulture);
  }
}

public static class Program {
  /// <summary>With the argument news, the news service has news. Commands come one a line from standard input.</summary>
  public static void Main(string[] args) {
    // "news" anywhere among the arguments turns it on.
    Host.Launch(args.Contains("news"));
    string line;
    while ((line = Console.ReadLine()) != null) {
      // Piped input is echoed with "> ", so the output reads as a transcript of commands and their
      // results.
      if (Console.IsInputRedirected) Console.WriteLine("> " + line);
      try {
        Host.Run(line);
      }
      catch (Exception e) {
        // Unwrapping shows the message thrown inside a method that Click invoked, not the
        // reflection wrapper's message.
        Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
      }
    }
    // Reached at end of input; every script that has OnApplicationQuit gets it.
    Engine.Quit();
  }
}
