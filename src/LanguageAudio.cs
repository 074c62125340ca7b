/// <summary>
/// Voiced sounds live in one Resources folder per language.
/// </summary>
public static class LanguageAudio {
  public static string GetSoundByName(string name) {
    return Languages.language + "/" + name;
  }
}
