/*
 * ReadNames returns a new, empty list of scene names on every call.
 */
using System.Collections.Generic;

public static class ReadSceneNames {
  public static List<string> ReadNames() {
    return new List<string>();
  }
}
