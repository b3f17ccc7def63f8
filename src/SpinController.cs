/*
 * Runs one spin of a reward wheel. SpinEngine checks availability, picks a random index and
 * animates to it, returning the duration. Over that time, 25 scrolling clicks are scheduled along
 * SpinSoundCurve. At the end the sound stops and the reward for the chosen index is granted
 * through ItemPref and GamePref, after which the visible coin and item views are refreshed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpinController : MonoBehaviour {
    private static Action onSpaily;

    public AudioClip CoinSound; 
    public AudioClip ItemSound; 
    public AudioClip Scrolling;
    public AudioSource audioSource;

    [System.NonSerialized]
    public SpinEngine engine;
    public AnimationCurve SpinSoundCurve;
    // Use this for initialization
    void Awake () {
        engine = GetComponent<SpinEngine>();
    }

	// Use this for initialization
	void Start () {
		
	}
	


    /// <summary>
    /// Returns the spin duration in seconds, or 0 when a spin is still running.
    /// </summary>
    /// <returns></returns>
    public float spin() {


        if(!engine.isSpinAvailable())
            return 0;

        // The index is picked first and the same value goes to the delayed reward, so the reward
        // matches where the wheel stops.
        int index = engine.getRandomIndex();
        float endTime = engine.spinIndex(index);

        //play sound
        float count = 25;
        // Click x fires at Lerp(0, endTime, curve(x/24)). With a linear curve and an endTime of 5,
        // clicks come about 0.21 s apart and the last one plays at 5 s.
        for(int x = 0; x < count; x++) {
            StartCoroutine(UniGOFunc.delayCoroutine(() => {
                audioSource.PlayOneShot(Scrolling);
            }, Mathf.Lerp(0, endTime, SpinSoundCurve.Evaluate(x / (count - 1)))));
        }

        StartCoroutine(UniGOFunc.delayCoroutine(() => {
            audioSource.Stop();
            applyReward(index);
        }, endTime));
        return endTime;
    }

    /// <summary>
    /// Even indices give coins (250, 450, 750, 1200 or 2100 times mul) and odd ones give items.
    /// With the default mul of 10, index 3 gives 50 super damage items and index 9 gives 20 each of
    /// four items. Indices outside 0–9 grant nothing.
    /// </summary>
    void applyReward(int index, int mul = 10) {
        switch(index) {
            case 0:
                applyReward(0, 0, 0, 0, 250 * mul);
                break;

            case 1:
                applyReward(mul, 0, 0, 0, 0);
                break;

            case 2:
                applyReward(0, 0, 0, 0, 450 * mul);
                break;

            case 3:
                applyReward(0, 5 * mul, 0, 0, 0);
                break;

            case 4:
                applyReward(0, 0, 0, 0, 750 * mul);
                break;

            case 5:
                applyReward(0, 0, 0, 6 * mul, 0);
                break;

            case 6:
                applyReward(0, 0, 0, 0, 1200 * mul);
                break;

            case 7:
                applyReward(0, 0, 9 * mul, 0, 0);
                break;

            case 8:
                applyReward(0, 0, 0, 0, 2100 * mul);
                break;
            case 9:
                applyReward(2 * mul, 2*mul, 2*mul, 2*mul, 0);
                break;
        }
    }

    /// <summary>
    /// Each positive amount is added and plays its own sound, so a mixed reward plays several clips
    /// at once.
    /// </summary>
    void applyReward(int health, int superdamage, int shield, int freeze, int coin) {
        if(health > 0) {
            ItemPref.addHealthItem(health);
            audioSource.PlayOneShot(ItemSound);
        }

        if(superdamage > 0) {
            ItemPref.addSuperDamageItem(superdamage);
            audioSource.PlayOneShot(ItemSound);
        }

        if(shield > 0) {
            ItemPref.addShieldItem(shield);
            audioSource.PlayOneShot(ItemSound);
        }

        if(freeze > 0) {
            ItemPref.addFreezeItem(freeze);
            audioSource.PlayOneShot(ItemSound);
        }

        if(coin > 0) {
            GamePref.addCoin(coin);
            audioSource.PlayOneShot(CoinSound);
        }

        // Views are refreshed after half a second; the coin views are updated with the arguments 0
        // and 0.6.
        StartCoroutine(UniGOFunc.delayCoroutine(() => {
            foreach(CoinController coinController in FindObjectsOfType<CoinController>()) {
                coinController.updateUI(0, 0.6f);
            }
            foreach(SpinItemViewController siv in FindObjectsOfType<SpinItemViewController>()) {
                siv.UpdateView();
            }
        }, 0.5f));
    }
}
