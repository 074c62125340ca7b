// Stand-in for the store's billing plug-in. It answers unpaid: only a test's own call sets
// paymentAccepted, and then a paid "admob" purchase turns the ads off through ManagerGoogle.
using UnityEngine;

public class BillingManager {
  public static BillingManager Instance = new BillingManager();

  public bool paymentAccepted;

  public void MapSKU() { Debug.Log("Billing MapSKU"); }

  public void Init() { Debug.Log("Billing Init"); }

  public void Purchase(string sku) {
    Debug.Log("Billing Purchase " + sku + (paymentAccepted ? ": paid" : ": not paid"));
    if (paymentAccepted && sku == "admob") ManagerGoogle.Instance.DisableAdmob();
  }
}
