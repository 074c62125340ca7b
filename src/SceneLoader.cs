/*
 * A persistent singleton that performs every scene switch through one of three transitions: a
 * TransitionKit shader effect, a DOTween fade of a full-screen image, or a direct load.
 * SwitchToScene sets in_transition and refuses new switches until CompleteTransition clears it,
 * whichever path finishes. Around each switch it may show an interstitial while the old scene is
 * still active, releases audio once the screen is covered, and repositions the small banner for
 * the new scene. On Start it can run a timed splash sequence.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Prime31.TransitionKit;
using DG.Tweening;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour {
  #region vars

  public static SceneLoader Instance;
  #region Enums

  public enum TransitionMethod
  {
    Default,
    Shader,
    Tween,
    None
  }

  /// <summary>
  /// Values are cast to and from build indices, so their order must match the build settings:
  /// InitScene is index 0 and Store is index 6.
  /// </summary>
  public enum Scenes {
    InitScene,
    OBTAVELSplash,
    MainMenu,
    Push,
    Level, 
    Tutorial,
    Store
  }
  #endregion

  #region fixedvars
  private AdmobAd.AdLayout small_banner_default_pos = AdmobAd.AdLayout.Top_Centered;
  private Dictionary<Scenes, AdmobAd.AdLayout> small_banner_override = new Dictionary<Scenes, AdmobAd.AdLayout>() {
    {Scenes.Store, AdmobAd.AdLayout.Bottom_Centered},
  };
  private List<Scenes> not_allowed_small_banner = new List<Scenes>(){Scenes.MainMenu, Scenes.Push};
  /// <summary>
  /// Holds build indices, which ShowBigBanner compares against the active scene's buildIndex.
  /// </summary>
  private List<int> NotAllowedInterstitial = new List<int>() {(int)Scenes.InitScene, (int)Scenes.OBTAVELSplash, (int)Scenes.Push};
  #endregion

  #region vars
  #region transition
  public bool splash_transition = true;
  private bool in_transition = false;
  private TransitionMethod active_method;
  public List<Scenes> splash_scenes = new List<Scenes>() {
  };

  public Scenes first_scene = Scenes.MainMenu;
  public Scenes push_scene = Scenes.Push;
  public float splash_duration = 2.0f;
  public float transition_duration = 1.0f;
  public TransitionMethod transition_method = TransitionMethod.Default;
  public ShaderTransitions.SceneToSceneEffects transition_to_scene = ShaderTransitions.SceneToSceneEffects.Default;
  public Texture2D transition_mask;
  public GameObject loading_screen;

  public GameObject fadeScreen;
  private Image fade_image;
  #endregion
  #endregion
  #endregion

  #region unity
  void Awake () {
    // Only the first instance registers, persists across loads and caches the fade Image; later
    // copies leave Instance unchanged.
    if( !Instance ) {
      Instance = this;

      DontDestroyOnLoad( gameObject );
      fade_image = fadeScreen.GetComponent<Image>();
    }
  }

  void OnEnable () {
    TransitionKit.onScreenObscured  += onScreenObscured;
    TransitionKit.onTransitionComplete += CompleteTransition;
  }

  void OnDisable () {
    TransitionKit.onScreenObscured  -= onScreenObscured;
    TransitionKit.onTransitionComplete -= CompleteTransition;
  }

  void Start() {
    if( splash_transition ) {
      StartCoroutine( SplashSequence() );
    }

    GoogleAnalytics.Instance.LogEvent("StartApplication", "StartApplication");
  }
  #endregion

  #region private

  private void ShowBigBanner() {
    if(!NotAllowedInterstitial.Contains(SceneManager.GetActiveScene().buildIndex)) {
      ManagerGoogle.Instance.ShowFullscreenBanner();
    }
  }

  private void RepositionBanner() {
    AdmobAd.AdLayout layout = small_banner_default_pos;
    // Example: in Store (index 6) the override gives Bottom_Centered, while MainMenu falls back to
    // Top_Centered. Splash scenes get no repositioning.
    Scenes scene = (Scenes)SceneManager.GetActiveScene().buildIndex;

    if(!splash_scenes.Contains(scene)) {
      if(small_banner_override.ContainsKey(scene)) {
        layout = small_banner_override[scene];
      }
      ManagerGoogle.Instance.RepositionSmallBanner(layout);
    }
  }

  /// <summary>
  /// Reached from TransitionKit's completion event, from LoadScene directly, or after the tween
  /// fade-in, so every path releases the in_transition lock.
  /// </summary>
  void CompleteTransition() {
    in_transition = false;
    RepositionBanner();
  }

  public void ShowLoadingScreen() {
    Instantiate(loading_screen);
  }

  void onScreenObscured() {
    AudioController.ReleaseStreams();

    // Tween transitions show the interstitial here, after the screen is covered but before the new
    // scene loads. Other methods already did so in SwitchToScene, so TransitionKit's own obscured
    // event never shows a second one.
    if( active_method == TransitionMethod.Tween ) {
      ShowBigBanner();
    }
  }

  void LoadScene( int scene_to_load ) {
    SceneManager.LoadScene(scene_to_load);
    // The load has no visual transition, so the lock is released as soon as the load is requested.
    CompleteTransition();
  }

  #endregion

  public void OnApplicationQuit() {
    PlayerPrefs.Save();
    GoogleAnalytics.Instance.LogEvent("CloseApplication", "CloseApplication");
  }

  IEnumerator SplashSequence() {
    // Each splash scene is followed by a wait of splash_duration. Since SwitchToScene ignores
    // calls during a transition, that wait must outlast the transition for the next switch to
    // happen. With an empty list, the sequence goes straight to the final scene.
    for( var i = 0; i < splash_scenes.Count; i++ ) {
      SwitchToScene( splash_scenes[ i ] );
      yield return new WaitForSeconds( splash_duration );
    }

    // Goes to push_scene when the push service reports news, otherwise to first_scene.
    SwitchToScene( ObtavelPushService.Instance.AreNewsAvailable() ? push_scene : first_scene );
  }

  public bool IsLoadingLevel() {
    return in_transition && TransitionKit.isLoadingLevel;
  }

  public void SwitchToScene(Scenes target_scene, TransitionMethod method = TransitionMethod.Default, ShaderTransitions.SceneToSceneEffects effect = ShaderTransitions.SceneToSceneEffects.Default) {
    // The call is ignored while this loader or TransitionKit is already mid-transition.
    if( !(in_transition || TransitionKit.isLoadingLevel) ) {
      in_transition = true;
      // Default arguments resolve to the inspector settings; if transition_method is itself
      // Default, the switch below handles it like Shader.
      if( effect == ShaderTransitions.SceneToSceneEffects.Default ) {
        effect = transition_to_scene;
      }

      if( method == TransitionMethod.Default ) {
        method = transition_method;
      }
      active_method = method;

      GoogleAnalytics.Instance.LogScreen(target_scene.ToString());

      // Example: SwitchToScene(Scenes.Store) with transition_method set to Tween records Tween,
      // skips the interstitial here and calls StartTransition(6, fade_image, transition_duration).
      if( method != TransitionMethod.Tween ) {
        ShowBigBanner();
      }

      int scene_to_load = (int)target_scene;

      switch( method ) {
        case TransitionMethod.Default:
        case TransitionMethod.Shader: {
          ShaderTransitions.StartTransition( scene_to_load, transition_duration, effect );
          break;
        }
        case TransitionMethod.None: {
          LoadScene( scene_to_load );
          break;
        }
        case TransitionMethod.Tween: {
          StartTransition(scene_to_load, fade_image, transition_duration);
          break;
        }
      }
    }
  }

  #region Fade scene
  public static void SceneTransition( bool open, TweenCallback callback, Image fade_image, float fadeTime ) {
    if ( open ) {
      fade_image.DOFade(0.0f, fadeTime).OnComplete(()=>{
        fade_image.gameObject.SetActive(false);
        if( callback != null ) callback();
      });
    }
    else {
      fade_image.gameObject.SetActive(true);

      // Independent update keeps the fade-out running even when Time.timeScale is zero.
      fade_image.DOFade(1f, fadeTime).OnComplete(callback).SetUpdate(isIndependentUpdate: true);
    }
  }

  public void StartTransition( int scene_to_load, Image fade_image, float transition_duration ) {
    if ( fade_image != null ) {
      // The chain fades to opaque, runs onScreenObscured, loads the scene, waits for it to become
      // active, fades back in and calls CompleteTransition. Nothing happens when fade_image is
      // null.
      TweenCallback StartLayout = () => {SceneManager.LoadScene(scene_to_load); 
        StartCoroutine(WaitForTransitionComplete(scene_to_load, transition_duration, fade_image));};

      TweenCallback ChangeLayout = () => {onScreenObscured(); StartLayout(); };

      SceneTransition( false, ChangeLayout, fade_image, transition_duration );
    }
  }

  IEnumerator WaitForTransitionComplete(int level, float transition_duration, Image fade_image) {
    // Polls once per frame until the requested build index is the active scene.
    while (SceneManager.GetActiveScene().buildIndex != level) {
      yield return null;
    }

    SceneTransition( true, CompleteTransition, fade_image, transition_duration );
  }
  #endregion

}
