/*
 * Polls a set of keys every frame and raises a static event for each one pressed that frame,
 * persisting across scene loads.
 */
using UnityEngine;

public class KeyListener : MonoBehaviour {
  public KeyCode[] keys_to_check = { KeyCode.Escape, KeyCode.F12 };

  public delegate void Callback( KeyCode key );
  public static event Callback OnKeyPressed;

  void Awake() {
    DontDestroyOnLoad( this );	
  }

  void Update () {
    // With no subscribers, the key checks are skipped entirely.
    if( OnKeyPressed != null ) {
      for( int i = 0 ; i < keys_to_check.Length ; ++i ) {
        if( Input.GetKeyDown( keys_to_check[ i ] ) ) {
          OnKeyPressed( keys_to_check[ i ] );
        }
      }
    }
  }
}
