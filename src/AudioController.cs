using UnityEngine;

/// <summary>
/// Music and sounds play on two sources of one holder. Clips are loaded by name from Resources.
/// </summary>
public static class AudioController {
  private static AudioSource music;
  private static AudioSource sounds;

  public static void InitStreams(GameObject holder) {
    music = holder.AddComponent<AudioSource>();
    music.loop = true;
    sounds = holder.AddComponent<AudioSource>();
  }

  public static void PlayMusic(string name) {
    music.clip = Resources.Load<AudioClip>(name);
    music.Play();
  }

  public static void PlaySound(string name) {
    sounds.PlayOneShot(Resources.Load<AudioClip>(name));
  }

  public static void SetMusicVolume(float volume) {
    music.volume = volume;
  }

  public static void SetSoundsVolume(float volume) {
    sounds.volume = volume;
  }

  /// <summary>
  /// Stops the sounds of the scene being left; the music goes on.
  /// </summary>
  public static void ReleaseStreams() {
    sounds.Stop();
  }
}
