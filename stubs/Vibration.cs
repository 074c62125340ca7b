// Stand-in for the device's vibration plug-in: it logs each call.
using UnityEngine;

public static class Vibration {
  public static void Vibrate(long milliseconds) { Debug.Log("Vibrate " + milliseconds + " ms"); }
}
