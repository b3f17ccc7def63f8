/*
 * Waits delay seconds after Start, then calls showTimelyPopup with its defaults (5 minutes and a
 * random pick) and removes this component.
 */
using System.Collections;
using UnityEngine;

public class SalePopupShowDelay : MonoBehaviour
{
    public float delay;

    void Start()
    {
        StartCoroutine(showSalePopup(delay));
    }

    IEnumerator showSalePopup(float delay)
    {
        yield return new WaitForSeconds(delay);
        SalePopupController.showTimelyPopup();
        Destroy(this);
    }
}
