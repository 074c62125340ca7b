/*
 * Opens the configured URL through Unity when Action is called.
 */
using UnityEngine;


public class OpenURL : MonoBehaviour {
  public string URL = "http://www.studio.example/";

  public void Action() {
    Application.OpenURL(URL);
  }
}
