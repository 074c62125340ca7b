/*
 * Builds the contents of each build scene when the scene manager announces it. Build turns the
 * build index into a SceneLoader.Scenes value and calls the matching builder; an index with no
 * case gets nothing. The builders create objects through Make, MakeAt and MakeText and fill the
 * scripts' public fields directly. Build runs while the engine holds scripts asleep, so every
 * field set here is in place before any Awake or Start. BuildTutorial reuses BuildLevel's scene
 * and adds a tutorial object wired to its panels, and BuildStore fills one page per item kind
 * through MakePage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each build scene's objects, as the scene files would hold them, with their Inspector values.
/// </summary>
public static class Scenes {
  /// <summary>
  /// Layer 8 becomes the mask 1 &lt;&lt; 8 = 256 in collidingLayers, so only objects put on this
  /// layer count as obstacles for the runner.
  /// </summary>
  const int obstacleLayer = 8;

  public static void Build(Scene scene, LoadSceneMode mode) {
    // The cast relies on build indices following the order of SceneLoader.Scenes.
    SceneLoader.Scenes name = (SceneLoader.Scenes)scene.buildIndex;
    // Debug.Log also records the line in Engine.log.
    Debug.Log("Scene " + scene.buildIndex + " " + name + " loaded");
    switch (name) {
      case SceneLoader.Scenes.InitScene: BuildInitScene(); break;
      case SceneLoader.Scenes.OBTAVELSplash: Make("Splash"); break;
      case SceneLoader.Scenes.Push: Make("News"); break;
      case SceneLoader.Scenes.MainMenu:
        // These three buttons get their scripts with no fields set.
        Make("Site").AddComponent<OpenURL>();
        Make("Rate").AddComponent<LikeButton>();
        Make("RemoveAds").AddComponent<PurchaseButton>();
        break;
      case SceneLoader.Scenes.Level: BuildLevel(); break;
      case SceneLoader.Scenes.Tutorial: BuildTutorial(); break;
      case SceneLoader.Scenes.Store: BuildStore(); break;
    }
  }

  /// <summary>
  /// A null parent leaves a root object. The parent is set before SetActive, and while building
  /// SetActive only stores the flag, so no messages are sent.
  /// </summary>
  static GameObject Make(string name, GameObject parent = null, bool active = true) {
    GameObject g = new GameObject(name);
    if (parent != null) g.transform.SetParent(parent.transform);
    g.SetActive(active);
    return g;
  }

  /// <summary>
  /// Sets the world position; every such object is a root, so this is also its local position.
  /// </summary>
  static GameObject MakeAt(string name, float x, float y, string tag = "Untagged") {
    GameObject g = Make(name);
    g.transform.position = new Vector3(x, y, 0f);
    g.tag = tag;
    // The collider lets ColliderOf and the touch and land commands find the object, and lets
    // Linecast hit it.
    g.AddComponent<Collider2D>();
    return g;
  }

  static Text MakeText(string name, GameObject parent, bool active = true) {
    return Make(name, parent, active).AddComponent<Text>();
  }

  static void BuildInitScene() {
    // Every InitScene script sits on this one Loader object.
    GameObject loader = Make("Loader");
    loader.AddComponent<Initialiser>();
    SceneLoader sceneLoader = loader.AddComponent<SceneLoader>();
    loader.AddComponent<ManagerGoogle>();
    loader.AddComponent<KeyListener>();
    // The fade screen starts inactive and fully transparent, because Color.clear has alpha 0.
    GameObject fade = Make("FadeScreen", loader, false);
    fade.AddComponent<Image>().color = Color.clear;
    sceneLoader.fadeScreen = fade;
    sceneLoader.loading_screen = Make("LoadingScreen", loader, false);
    // Only the OBTAVELSplash scene is listed as a splash scene.
    sceneLoader.splash_scenes = new List<SceneLoader.Scenes> { SceneLoader.Scenes.OBTAVELSplash };
    sceneLoader.transition_method = SceneLoader.TransitionMethod.Tween;
    sceneLoader.transition_duration = 0.5f;
  }

  static UIManager BuildLevel() {
    GameObject mainCamera = Make("Main Camera");
    // The tag lets a search by tag find this camera.
    mainCamera.tag = "MainCamera";
    mainCamera.AddComponent<Camera>();
    Make("Farm");

    GameObject playerParent = Make("PlayerParent");
    GameObject player = Make("Player", playerParent);
    player.AddComponent<Rigidbody2D>();
    player.AddComponent<Collider2D>();
    Make("Skeleton", player).AddComponent<SkeletonAnimation>();
    // Finish starts inactive under the player.
    Make("Finish", player, false);
    PlayerBehaviour runner = player.AddComponent<PlayerBehaviour>();
    // Shadow is a root rather than a child of the player, so it does not move along with the
    // player's position.
    runner.shadow = Make("Shadow");
    runner.shadow.transform.position = new Vector3(0f, -0.5f, 2f);
    // PlayerGround is the object the host's land command looks up by name.
    runner.ground = MakeAt("PlayerGround", 0f, -0.5f);
    // 256: obstacles only, since coins stay on layer 0.
    runner.collidingLayers = 1 << obstacleLayer;
    // The three lane heights 1, 0 and -1 match the y of each lane's coin and obstacle below, which
    // is 1 - i.
    runner.backLinePosition = new Vector3(0f, 1f, 0f);
    runner.middleLinePosition = new Vector3(0f, 0f, 0f);
    runner.frontLinePosition = new Vector3(0f, -1f, 0f);
    runner.jumpForse = 500f;
    runner.maxSpeed = 6f;
    runner.acceleration = 0.1f;

    string[] lanes = { "Back", "Middle", "Front" };
    for (int i = 0; i < 3; i++) {
      // Casts 1, 2 and 3, in the order Back, Middle, Front of the lanes array.
      PlayerBehaviour.Line line = (PlayerBehaviour.Line)(i + 1);
      // Coins stand at x = 6 and obstacles at x = 10, one in each lane: i = 2 gives CoinFront at
      // (6, -1).
      MakeAt("Coin" + lanes[i], 6f, 1f - i, "Coin").AddComponent<ObjectInfo>().currentLine = line;
      GameObject obstacle = MakeAt("Obstacle" + lanes[i], 10f, 1f - i, "Obstacle");
      // Putting the obstacle on layer 8 places it inside the runner's collidingLayers mask.
      obstacle.layer = obstacleLayer;
      obstacle.AddComponent<ObjectInfo>().currentLine = line;
      obstacle.AddComponent<Animator>();
      // With no position of its own, OverObstacle has local position zero and so shares its
      // obstacle's world position.
      GameObject over = Make("OverObstacle" + lanes[i], obstacle);
      over.tag = "OverObstacle";
      over.AddComponent<Collider2D>();
    }
    // The finish line sits at x = 30 and is named the way Instantiate names a copy.
    MakeAt("FinishLine(Clone)", 30f, 0f).AddComponent<BalloonAnimation>();

    GameObject canvas = Make("GameCanvas");
    UIManager ui = canvas.AddComponent<UIManager>();
    ui.gamePanel = Make("GamePanel", canvas);
    Make("JumpButton", ui.gamePanel);
    Make("PauseButton", ui.gamePanel);
    ui.livesPanel = Make("LivesPanel", ui.gamePanel);
    // Child order matters: GameManager.ReduceLives hides GetChild(lives), so losing the first of 3
    // lives hides Life2, then Life1, then Life0.
    for (int i = 0; i < 3; i++) Make("Life" + i, ui.livesPanel).AddComponent<Image>();
    ui.coinsPanel = Make("CoinsPanel", ui.gamePanel);
    Make("Icon", ui.coinsPanel).AddComponent<Image>();
    ui.coinsText = MakeText("CoinsText", ui.coinsPanel);
    Make("MoveUpButton", ui.gamePanel);
    Make("MoveDownButton", ui.gamePanel);
    // The level-complete, game-over and pause panels start inactive.
    ui.levelCompletePanel = Make("LevelCompletePanel", canvas, false);
    GameObject window = Make("Window", ui.levelCompletePanel);
    MakeText("Title", window).text = "Level complete";
    Make("NextButton", window);
    Make("StoreButton", window);
    MakeText("Coins", window);
    ui.gameOverPanel = Make("GameOverPanel", canvas, false);
    ui.pausePanel = Make("PausePanel", canvas, false);
    // The level number text starts hidden.
    ui.levelNumberText = MakeText("LevelNumber", canvas, false);

    Make("GameManager").AddComponent<GameManager>();
    // The UIManager is returned so BuildTutorial can reach its panels.
    return ui;
  }

  static void BuildTutorial() {
    // The tutorial scene is a full level plus a Tutorial script sharing the level's game and pause
    // panels.
    UIManager ui = BuildLevel();
    Tutorial tutorial = Make("Tutorial").AddComponent<Tutorial>();
    tutorial.gamePanel = ui.gamePanel;
    tutorial.pausePanel = ui.pausePanel;
    // The tutorial panel, finger and swipe line are inactive roots.
    tutorial.tutorialPanel = Make("TutorialPanel", null, false);
    tutorial.finger = Make("Finger", null, false);
    tutorial.swipeLine = Make("SwipeLine", null, false);
  }

  static void BuildStore() {
    GameObject canvas = Make("StoreCanvas");
    StoreManager store = canvas.AddComponent<StoreManager>();
    store.coinsPanel = Make("CoinsPanel", canvas);
    Make("Icon", store.coinsPanel).AddComponent<Image>();
    MakeText("Text", store.coinsPanel);
    // Dresses and hats pages have 4 and 5 slots without pictures; the two mount pages have 4 slots
    // each, with a picture and a name.
    store.dressesPanel = MakePage(canvas, "Dresses", "Dress", 4, false);
    store.hatsPanel = MakePage(canvas, "Hats", "Hat", 5, false);
    store.horsesPanel = MakePage(canvas, "Horses", "Horse", 4, true);
    store.dragonsPanel = MakePage(canvas, "Dragons", "Dragon", 4, true);
    // The dragons page is hidden, so the horses page is the one shown.
    store.dragonsPanel.SetActive(false);
    store.ScrollRightButtonObject = Make("ScrollRight", canvas);
    store.ScrollLeftButtonObject = Make("ScrollLeft", canvas);
  }

  /// <summary>Each slot holds [Price (Button > Text), Select, Selected], after [Picture, Name] for mounts.</summary>
  static GameObject MakePage(GameObject canvas, string page, string item, int count, bool mounts) {
    // For example, ("Hats", "Hat", 5, false) gives HatsPanel with Hat0 to Hat4, each holding
    // Price, Select and Selected.
    GameObject panel = Make(page + "Panel", canvas);
    for (int i = 0; i < count; i++) {
      GameObject slot = Make(item + i, panel);
      if (mounts) {
        Make("Picture", slot).AddComponent<Image>();
        // The name text reads item and index, such as "Horse 0".
        MakeText("Name", slot).text = item + " " + i;
      }
      GameObject price = Make("Price", slot);
      // Price carries the Button, and its Text child holds the price label.
      price.AddComponent<Button>();
      MakeText("Text", price);
      Make("Select", slot);
      Make("Selected", slot);
    }
    return panel;
  }
}
