using UnityEngine;

/// <summary>
/// The language of the voiced sounds: the system's where the game has a voice for it, else English.
/// </summary>
public static class Languages {
  public static SystemLanguage language = SystemLanguage.English;

  private static readonly SystemLanguage[] voiced = { SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.Spanish };

  public static void Init() {
    language = System.Array.IndexOf(voiced, Application.systemLanguage) >= 0 ? Application.systemLanguage : SystemLanguage.English;
  }
}
