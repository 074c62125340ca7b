using UnityEngine;

/// <summary>
/// Settings kept in PlayerPrefs, where 1 means true, and the state of the current launch.
/// </summary>
public static class GameSettings {
  public static bool finishedTutorial;
  public static bool pricesIsRefreshed;

  public static int lastPlayedLevel = 0;
  public static SceneLoader.Scenes lastScene = SceneLoader.Scenes.MainMenu;
  // The runner's skins are horses, so the store's third page shows horses.
  public static bool useHorses = true;

  public static void UpdateSettings() {
    finishedTutorial = PlayerPrefs.GetInt("finishedTutorial") == 1;
    pricesIsRefreshed = PlayerPrefs.GetInt("pricesIsRefreshed") == 1;
  }

  public static void SetFinishedTutorialAsTrue() {
    finishedTutorial = true;
    PlayerPrefs.SetInt("finishedTutorial", 1);
  }

  public static void SetPricesIsRefreshed(bool value) {
    pricesIsRefreshed = value;
    PlayerPrefs.SetInt("pricesIsRefreshed", value ? 1 : 0);
  }

  public static int GetCoinsNumber() {
    return PlayerPrefs.GetInt("coins");
  }

  public static void AddCoins(int coins) {
    PlayerPrefs.SetInt("coins", GetCoinsNumber() + coins);
  }
}
