/*
 * Shows the player's online match record in UI text fields and switches between the normal and VIP
 * currency panels by VIP membership. Start asks FOnPlayerRecord for the record: a non-null return
 * is shown at once, and a record passed to the callback is shown at end of frame through
 * _setRecord. setRecord also hands every record it displays to FOnPlayerRecord.saveRecord. The
 * currency switch runs in Start, in OnEnable and from a handler on the static
 * GamePref.OnVipMemberStatusChanged event, which OnDestroy removes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlinePlayerRecordController : MonoBehaviour
{
    public Text win;
    public Text draw;
    public Text lose;
    public Text mwin;
    public Text win_ratio;
    public Text kills;
    public Text headshot;
    public Text survival_score;
    public Text countdown_score;

    public Transform NormalCurrency;
    public Transform VIPCurrency;

    // Start is called before the first frame update
    void Start()
    {

        FOnPlayerRecord.Records records = FOnPlayerRecord.requestPlayerRecord((FOnPlayerRecord.Records fresh) =>
        {
            StartCoroutine(_setRecord(fresh));
        });
        // requestPlayerRecord can return a record right away; it is shown here, and a record
        // delivered through the callback later replaces it.
        if (records != null) setRecord(records);

        NormalCurrency.gameObject.SetActive(!GamePref.isVipMember.getValue());
        // Because activeInHierarchy is read, the VIP panel is also turned on whenever an ancestor
        // of NormalCurrency is inactive, not only for VIP members.
        VIPCurrency.gameObject.SetActive(!NormalCurrency.gameObject.activeInHierarchy);
        // The event is static: OnDestroy removes the handler, which still checks for destroyed
        // references before touching them.
        GamePref.OnVipMemberStatusChanged += onVipMemberStatusChanged = () => {
            if (this != null && NormalCurrency != null && VIPCurrency != null)
            {
                NormalCurrency.gameObject.SetActive(!GamePref.isVipMember.getValue());
                VIPCurrency.gameObject.SetActive(!NormalCurrency.gameObject.activeInHierarchy);
            }
        };
    }

    /// <summary>
    /// Keeps the exact delegate added in Start, so OnDestroy removes that same instance from the
    /// static event.
    /// </summary>
    private System.Action onVipMemberStatusChanged;

    private void OnDestroy()
    {
        GamePref.OnVipMemberStatusChanged -= onVipMemberStatusChanged;
    }

    private void OnEnable()
    {
        NormalCurrency.gameObject.SetActive(!GamePref.isVipMember.getValue());
        VIPCurrency.gameObject.SetActive(!NormalCurrency.gameObject.activeInHierarchy);
    }

    private IEnumerator _setRecord(FOnPlayerRecord.Records records)
    {
        // The record from the callback is applied only once the current frame has finished.
        yield return new WaitForEndOfFrame();

        setRecord(records);
    }

    public void setRecord(FOnPlayerRecord.Records records)
    {
        // Every displayed record is saved, including the one returned directly in Start.
        FOnPlayerRecord.saveRecord(records);


        win.text = records.win.ToString();
        draw.text = records.draw.ToString();
        lose.text = records.lose.ToString();
        mwin.text = records.mwin.ToString();


        // Draws are left out of the ratio: 3 wins and 1 loss give 0.75, shown as 75%. With no wins
        // and no losses, 0f/0 is NaN, which is reset to 0 so 0% shows.
        float r = (float)records.win/(records.win + records.lose);
        if (float.IsNaN(r)) r = 0;
        win_ratio.text = Mathf.RoundToInt(r * 100f) + "%";


        kills.text = records.kills.ToString();
        headshot.text = records.headshot.ToString();


        // The best survival time goes through CountdownController.secondsToString; the countdown
        // score is shown as a plain number.
        survival_score.text = CountdownController.secondsToString(records.best_survival_time);
        countdown_score.text = records.best_countdown_score.ToString();

    }
}
