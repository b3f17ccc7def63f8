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
		// Subscribes once per component; the handlers are never removed, so they check this !=
		// null after destruction.
		if (!Initialized)
		{
			Initialized = true;

			GamePref.OnVipMemberStatusChanged += () => { if (this != null) { UpdateUI(); } };
			OnlineModePref.OnModeChange += () => { if (this != null) { UpdateUI(); } };
		}
		UpdateUI();
		i = this;
	}

	/// <summary>
	/// Visible only in online mode and only for players who aren't members.
	/// </summary>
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
