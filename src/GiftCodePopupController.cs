/*
 * Popup that sends the typed gift code for redemption. It hides itself on success and clears the
 * input on failure; ShowPopup instantiates it from the "Gift Code" asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftCodePopupController : MonoBehaviour
{
	public InputField Text;
	public Popup popup;
	public GiftCodePopupController () {}
    void Start()
    {
    }
	private bool requesting = false;
	public void RedeemButton()
	{
		requesting = true;
		GlobalFunction.RequestGiftCode (Text.text, (bool success) => {
			requesting = false;
			if(success)
			{
				popup.hide();
			}
			else
			{
				Text.text = string.Empty;
			}
		});
	}
	public static GiftCodePopupController ShowPopup()
	{
		return UniGOFunc.InstantiatePopupAdsSize<GiftCodePopupController> ("Gift Code");
	}
}
