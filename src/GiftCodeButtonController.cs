/*
 * Opens the gift code popup when its button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftCodeButtonController : MonoBehaviour
{
	public GiftCodeButtonController () {}
    void Start()
    {
    }
    public void ButtonClicked()
	{
		GiftCodePopupController.ShowPopup ();
	}
}
