// Stand-in for the Unity engine's scene manager (namespace UnityEngine.SceneManagement). A load takes
// effect at the next frame; the host builds the scene's objects in its sceneLoaded handler.
using System;

namespace UnityEngine.SceneManagement {
  public struct Scene {
    public int buildIndex { get; internal set; }
  }

  public enum LoadSceneMode { Single, Additive }

  public static class SceneManager {
    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    public static void LoadScene(int sceneBuildIndex) { Engine.sceneToLoad = sceneBuildIndex; }

    public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }

    internal static void RaiseSceneLoaded(Scene scene) {
      if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single);
    }

    internal static void ClearSceneLoaded() { sceneLoaded = null; }
  }
}
