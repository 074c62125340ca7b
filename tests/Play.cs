using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in a data folder of its own, and runs the example's commands.
/// </summary>
public sealed class Play {
  public readonly string dataPath;

  public Play(bool news = false) : this(Directory.CreateTempSubdirectory().FullName, news) { }

  Play(string dataPath, bool news) {
    this.dataPath = dataPath;
    Launch(news);
  }

  void Launch(bool news) {
    // What a new process starts with: the game's launch state and fresh plug-ins.
    Application.persistentDataPath = dataPath;
    GameSettings.lastPlayedLevel = 0;
    GameSettings.lastScene = SceneLoader.Scenes.MainMenu;
    GameSettings.useHorses = true;
    AdmobManager.Instance = new AdmobManager();
    BillingManager.Instance = new BillingManager();
    Host.Launch(news);
  }

  public Play Do(params string[] commands) {
    foreach (string command in commands) Host.Run(command);
    return this;
  }

  /// <summary>Quits as the example does at the end of input, then starts again on the same data.</summary>
  public Play Relaunch() {
    Engine.Quit();
    Launch(false);
    return this;
  }

  public Play ToScene(SceneLoader.Scenes scene) {
    if (Scene == SceneLoader.Scenes.InitScene) Do("wait 4");
    return Do("click Loader SwitchToScene " + scene, "wait 1.5");
  }

  /// <summary>Into a Level, past the 2 s intro.</summary>
  public Play ToLevel() {
    return ToScene(SceneLoader.Scenes.Level).Do("wait 1.5");
  }

  public static SceneLoader.Scenes Scene { get { return (SceneLoader.Scenes)SceneManager.GetActiveScene().buildIndex; } }

  public static GameObject Find(string name) {
    return UnityEngine.Object.FindObjectsOfType<GameObject>(true).Single(g => g.name == name);
  }

  public static bool Active(string name) { return Find(name).activeSelf; }

  public static string TextOf(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }
}
