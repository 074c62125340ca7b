/*
 * A buy button for the "admob" product that hides itself once ads are disabled, either at Start or
 * when OnAdsDisabled fires.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour {

  void Start() {
    gameObject.SetActive( AdmobManager.Instance.isAdvertsDisabled == false );
  }

  void OnEnable () {
    ManagerGoogle.OnAdsDisabled += DisableButton;
  }

  /// <summary>
  /// Unsubscribing keeps the static event from calling a disabled or destroyed button.
  /// </summary>
  void OnDisable() {
    ManagerGoogle.OnAdsDisabled -= DisableButton;
  }

  public void Action() {
    BillingManager.Instance.Purchase("admob");
  }

  private void DisableButton() {
    gameObject.SetActive( false );
  }
}
