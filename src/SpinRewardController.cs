using UnityEngine;

/// <summary>
/// Offers three ways to spin the wheel: free once the wait time has passed, after a rewarded video,
/// or for coins. Each path first checks that the engine is idle, starts the spin, refreshes the
/// buttons, and refreshes them again after the returned duration. updateSpinButtons sets each
/// button animator's "show" flag and keeps a countdown clone whose finish calls it again.
/// </summary>
public class SpinRewardController : MonoBehaviour
{
    public SpinController spin;

    public CountdownController countdownPrefab;

    private CountdownController countdown;

    public Transform freeSpinButton;

    public Transform videoSpinButton;

    public Transform coinSpinButton;

    public Animator freeSpinButtonAnimator;

    public Animator videoSpinButtonAnimator;

    public Animator coinSpinButtonAnimator;

    /// <summary>
    /// Spins queued for this scene; Start consumes one per load.
    /// </summary>
    public static int AutoSpin;

    /// <summary>
    /// Coin price of a paid spin.
    /// </summary>
    private static int spinCoin = 5000;

    void Awake()
    {
        // The prefab stays inactive and serves only as a template for clones; its duration is the
        // full wait time.
        countdownPrefab.gameObject.SetActive(false);
        countdownPrefab.duration = SpinRewardPref.spinWaitTime;
        freeSpinButtonAnimator = freeSpinButton.GetComponent<Animator>();
        videoSpinButtonAnimator = videoSpinButton.GetComponent<Animator>();
        coinSpinButtonAnimator = coinSpinButton.GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        updateSpinButtons();
        autoSpin();
    }

    public void videoSpin()
    {
        if (!spin.engine.isSpinAvailable())
            return;
        if (!GlobalFunction.checkreadyvideoads())
            return;
        GlobalFunction.itemVideoRewardAds(() =>
        {
        }, (success) =>
        {
            if (success)
            {
                float output = spin.spin();
                updateSpinButtons();
                // Waits the spin duration so the buttons come back after the wheel stops.
                StartCoroutine(UniGOFunc.delayCoroutine(() => updateSpinButtons(), output));
            }
        });
    }

    public void coinSpin()
    {
        if (!spin.engine.isSpinAvailable())
            return;

        if (GamePref.getCoin() < spinCoin)
            return;

        GamePref.addCoin(-spinCoin);
        CoinController.UpdateUIAll(0f);
        float output = spin.spin();
        updateSpinButtons();
        StartCoroutine(UniGOFunc.delayCoroutine(() => updateSpinButtons(), output));
    }

    public void freeSpin()
    {
        if (!spin.engine.isSpinAvailable())
            return;

        // Resets before spinning to start the countdown, and resets again in the delayed action so
        // the wait is measured from the end of the spin.
        SpinRewardPref.resetSpinTime();
        float output = spin.spin();
        updateSpinButtons();
        StartCoroutine(UniGOFunc.delayCoroutine(() =>
        {
            SpinRewardPref.resetSpinTime();
            updateSpinButtons();
        }, output));
    }

    public void autoSpin()
    {
        if (AutoSpin > 0)
        {
            AutoSpin--;
            float output = spin.spin();
            updateSpinButtons();
            StartCoroutine(UniGOFunc.delayCoroutine(() => updateSpinButtons(), output));
        }
    }

    public void newCountdown()
    {
        if (countdown != null)
            Destroy(countdown.gameObject);
        float currentCountdownTime = SpinRewardPref.getSpinTime();
        // Creates a countdown only while time remains. With a wait of 1200 s and 300 s elapsed,
        // the clone counts 900 s.
        if (currentCountdownTime < countdownPrefab.duration)
        {
            countdown = Instantiate(countdownPrefab, countdownPrefab.transform.parent, false);
            // Puts the clone in the prefab's slot in the layout order.
            countdown.transform.SetSiblingIndex(countdownPrefab.transform.GetSiblingIndex());
            countdown.duration -= currentCountdownTime;
            countdown.gameObject.SetActive(true);
        }
    }

    public void updateSpinButtons()
    {
        float currentCountdownTime = SpinRewardPref.getSpinTime();
        // While spinning, all buttons are hidden. A countdown that has run out is also removed.
        if (!spin.engine.isSpinAvailable())
        {
            if (currentCountdownTime >= countdownPrefab.duration && countdown != null)
                Destroy(countdown.gameObject);

            if (freeSpinButton.gameObject.activeInHierarchy)
            {
                freeSpinButton.gameObject.SetActive(true);
                freeSpinButtonAnimator.SetBool("show", false);
            }
            videoSpinButtonAnimator.SetBool("show", false);
            coinSpinButtonAnimator.SetBool("show", false);
        }
        else
        {
            // Wait elapsed: only the free button is shown.
            if (currentCountdownTime >= countdownPrefab.duration)
            {
                if (countdown != null)
                    Destroy(countdown.gameObject);
                freeSpinButton.gameObject.SetActive(true);
                freeSpinButtonAnimator.SetBool("show", true);
                videoSpinButtonAnimator.SetBool("show", false);
                coinSpinButtonAnimator.SetBool("show", false);
            }
            else
            {
                if (freeSpinButton.gameObject.activeInHierarchy)
                {
                    freeSpinButton.gameObject.SetActive(true);
                    freeSpinButtonAnimator.SetBool("show", false);
                }

                videoSpinButtonAnimator.SetBool("show", true);
                coinSpinButtonAnimator.SetBool("show", true);

                // newCountdown replaces any old countdown, so the listener goes on the new clone,
                // and its finish re-runs this method.
                newCountdown();
                countdown.onCountFinish.AddListener(() =>
                {
                    updateSpinButtons();
                });
            }
        }
    }
}
