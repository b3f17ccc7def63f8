/*
 * A button shown only in online mode to players who are not VIP. It refreshes on VIP status or
 * mode changes and opens the VIP popup when clicked.
 */
using UnityEngine;

public class VIPMemberButtonController : MonoBehaviour
{
	public static VIPMemberButtonController i;
	bool Initialized = false;

	void Start()
	{

	}

	void OnEnable()
	{
		// Subscribes once per component; OnDestroy removes the handler.
		if (!Initialized)
		{
			Initialized = true;

			// The null check skips the refresh once the Unity object has been destroyed.
			onStatusChange = () => { if (this != null) { UpdateUI(); } };
			GamePref.OnVipMemberStatusChanged += onStatusChange;
			OnlineModePref.OnModeChange += onStatusChange;
		}
		UpdateUI();
		// The static reference points to whichever instance was enabled last.
		i = this;
	}

	System.Action onStatusChange;

	void OnDestroy()
	{
		GamePref.OnVipMemberStatusChanged -= onStatusChange;
		OnlineModePref.OnModeChange -= onStatusChange;
	}

	public void UpdateUI()
	{
		if (OnlineModePref.isOnlineMode.getValue())
		{
			if (GamePref.isVipMember.getValue())
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(true);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void ButtonClicked()
	{
		VIPMemberPopupController.ShowPopup(() =>
		{
		});
	}
}
