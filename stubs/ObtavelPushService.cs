// Stand-in for the studio's news server: there is news only when newsAvailable is set.
using UnityEngine;

public class ObtavelPushService {
  public static ObtavelPushService Instance = new ObtavelPushService();

  public bool newsAvailable;

  public bool AreNewsAvailable() {
    Debug.Log("Push AreNewsAvailable " + newsAvailable);
    return newsAvailable;
  }
}
