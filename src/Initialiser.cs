/*
 * Boots the game on Awake by registering the singleton, then loading settings, the save, audio,
 * languages and DOTween before setting default volumes.
 */
using UnityEngine;
using DG.Tweening;

public class Initialiser : MonoBehaviour {

  #region Singleton
  public static Initialiser instance = null;
  #endregion

  public GameSave gameSave;

  void Awake() {
    // GameSave.Load writes into instance.gameSave, so instance has to be assigned before Load
    // runs.
    if (instance == null) {
      instance = this;
    }

    GameSettings.UpdateSettings();
    GameSave.Load();
    AudioController.InitStreams(gameObject);
    Languages.Init();

    DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);

    AudioController.SetMusicVolume(0.3f);
    AudioController.SetSoundsVolume(1.0f);
  }
}
