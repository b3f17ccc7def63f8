/*
 * A VIP purchase popup. ShowPopup creates at most one instance from the "VIP Member Popup"
 * resource and chains the caller's callback. OKButton buys VIP, marks the player VIP, runs the
 * callbacks and hides, then opens the daily chest if one is due.
 */
using UnityEngine;
using UnityEngine.UI;

public class VIPMemberPopupController : MonoBehaviour
{
	/// <summary>
	/// Starts as an empty action, so it can be invoked with no subscriber.
	/// </summary>
	public System.Action OnBought = () => { };
	public Popup popup;
	public Text PriceDescriptionText;
	void Start()
	{
		PriceDescriptionText.text = string.Format(GameLanguage.getText("VIPPopupButtonDescription"), VIPMemberPref.Price.getValue());
	}

	public void OKButton()
	{
		GlobalFunction.PurchaseVIPMember(() =>
		{
			GamePref.UpdateVipMemberStatus(true);
			OnBought();
			popup.hide();

			if (VIPMemberPref.isAvailableVIPChestToday())
			{
				VIPMemberPref.OpenVIPChestToday(() => { });
			}
		});
	}

	public static VIPMemberPopupController ShowPopup(Transform parent, System.Action onBought)
	{
		VIPMemberPopupController controller = FindObjectOfType<VIPMemberPopupController>();
		if (controller != null)
		{
			// When any popup already exists, callers get null instead of a handle.
			return null;
		}

		VIPMemberPopupController prefab = Resources.Load<VIPMemberPopupController>("VIP Member Popup");
		VIPMemberPopupController created = Object.Instantiate(prefab, parent, false);
		created.OnBought += () => { onBought(); };
		return created;
	}

	public static VIPMemberPopupController ShowPopup(System.Action onBought)
	{
		return ShowPopup(FuncGO.topCanvas().transform, onBought);
	}
}
