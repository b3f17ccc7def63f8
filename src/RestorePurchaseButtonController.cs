/*
 * Removes the restore button once a restore has been recorded, checking whenever the button is
 * enabled and whenever UpdateUIAll is called. Clicks are passed on to
 * GlobalFunction.RestorePurchase.
 */
using UnityEngine;

public class RestorePurchaseButtonController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
    private void OnEnable()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (RestorePurchasePref.isRestoredPurchase())
            Destroy(gameObject);
    }

    public void ButtonClicked()
    {
        GlobalFunction.RestorePurchase();
    }

    public static void UpdateUIAll()
    {
        // Reaches only active buttons. Inactive ones check again in OnEnable.
        foreach (RestorePurchaseButtonController button in FindObjectsOfType<RestorePurchaseButtonController>())
            button.UpdateUI();
    }
}
