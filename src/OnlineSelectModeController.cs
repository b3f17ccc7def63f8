/*
 * Mode selection view. Choosing Countdown or Survival stores the mode in
 * OnlineLoadingCommunicate.mode, 1 for Countdown and 0 for Survival, then swaps to the bet view.
 * When enabled, it shows the online player count for each mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineSelectModeController : MonoBehaviour
{
    public OnlineSelectBetController selectBetView;
    public Text countdownNumber;
    public Text survivalNumber;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    public void Countdown()
    {
        OnlineLoadingCommunicate.mode = 1;
        hide();
        selectBetView.show();
    }

    public void Survival()
    {
        OnlineLoadingCommunicate.mode = 0;
        hide();
        selectBetView.show();
    }

    private void OnEnable()
    {
        // The counts are left untouched when either text is unassigned or when
        // OnlineLoginUIController.successInfo is still null.
        if (countdownNumber == null || survivalNumber == null || OnlineLoginUIController.successInfo == null) return;

        countdownNumber.text = GameLanguage.getText("OnlinePeopleCount") + " " +
        socketplugin.ShareNetWork.timesmodenumberonline + "";
        survivalNumber.text = GameLanguage.getText("OnlinePeopleCount") + " " +
        socketplugin.ShareNetWork.survalmodenumberonline + "";

    }
}
