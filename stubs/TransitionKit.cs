// Stand-in for the Prime31 TransitionKit scene-transition plug-in and its ShaderTransitions front:
// a transition raises onScreenObscured, loads the scene, and raises onTransitionComplete once that
// scene is active. No effect is drawn.
using System;
using UnityEngine.SceneManagement;

namespace Prime31.TransitionKit {
  public static class TransitionKit {
    public static event Action onScreenObscured;
    public static event Action onTransitionComplete;
    public static bool isLoadingLevel;

    internal static void Transition(int sceneIndex) {
      isLoadingLevel = true;
      if (onScreenObscured != null) onScreenObscured();
      Action<Scene, LoadSceneMode> loaded = null;
      loaded = (scene, mode) => {
        SceneManager.sceneLoaded -= loaded;
        isLoadingLevel = false;
        if (onTransitionComplete != null) onTransitionComplete();
      };
      SceneManager.sceneLoaded += loaded;
      SceneManager.LoadScene(sceneIndex);
    }
  }
}

public static class ShaderTransitions {
  public enum SceneToSceneEffects { Default, Fade, Pixelate, Wind }

  public static void StartTransition(int sceneIndex, float duration, SceneToSceneEffects effect) {
    Prime31.TransitionKit.TransitionKit.Transition(sceneIndex);
  }
}
