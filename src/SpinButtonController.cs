using UnityEngine;
using UnityEngine.UI;

public class SpinButtonController : MonoBehaviour {
    public CountdownController countdownPrefab;
    public Transform mark;
	// Use this for initialization

	CountdownController countdown;

    void Awake() {
        countdownPrefab.gameObject.SetActive(false);
    }

    void Start () {
        UpdateUI();
    }

    public void UpdateUI() {
        if(countdown != null)
            Destroy(countdown.gameObject);

        // Remaining wait is spinWaitTime minus spinTime; at zero or below the mark shows that a
        // spin is ready.
        float spinTime = SpinRewardPref.getSpinTime();
        float remainingTime = SpinRewardPref.spinWaitTime - spinTime;

        if(remainingTime <= 0) {
            mark.gameObject.SetActive(true);
        }
        else {
            // A new countdown is cloned from the hidden template each time and re-runs this method
            // when it ends.
            countdown = Instantiate(countdownPrefab, countdownPrefab.transform.parent, false);
            countdown.duration = remainingTime;
            countdown.onCountFinish.AddListener(
                () => {
                    UpdateUI();
                }
            );
            countdown.gameObject.SetActive(true);
            mark.gameObject.SetActive(false);
        }
    }
	
}
