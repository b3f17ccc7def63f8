/*
 * Drives a coin counter label. It reads the saved coin total on Start and whenever the object is
 * enabled, and animates the label toward the saved total through a TextValueCountTo added at
 * Start. Static helpers refresh or shake every counter in the scene at once. Each instance can
 * also open the shop panel at a given tab; the panel is created from the "ShopCoins" resource on
 * the upper canvas once and then reused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinController : MonoBehaviour
{
    private Text _textNumber;

    /// <summary>
    /// Finds the first Text under this object on first use and caches it.
    /// </summary>
    private Text textNumber {
        get {
            if (_textNumber == null) {
                _textNumber = transform.GetComponentInChildren<Text>();
            }
            return _textNumber;
        }
    }

    [HideInInspector]
    public long currentCoin;
    [HideInInspector]
    public long addedCoin;
    TextValueCountTo valueCount;
    ShopCoinController shopCoin;

    void Start()
    {
        currentCoin = GamePref.getCoin();
        textNumber.text = currentCoin.ToString();
        
        // The counter is added only here, so updateUI calls made before Start do nothing.
        valueCount = textNumber.gameObject.AddComponent<TextValueCountTo>();
    }

    void OnEnable() {
        currentCoin = GamePref.getCoin();
        textNumber.text = currentCoin.ToString();
    }

    public void addCoin(int addValue, float updateUIDelay=0f) {
        // This only adds to a tally; the shown value comes from the saved total, so GamePref must
        // already include the coins.
        addedCoin += addValue;
        updateUI(updateUIDelay, 0.6f);
    }

    public void updateUI(float delay = 0f, float duration = 0.6f)
    {
        if (valueCount != null)
        {
           
            valueCount.newValueTo(GamePref.getCoin(), duration, delay);
        }
    }

    public void NotEnoughCoin()
    {
        // Removes earlier shake tweens and pending coroutines so that repeated calls restart the
        // shake instead of stacking offsets.
        TweenAction[] tweenActions = GetComponents<TweenAction>();
        foreach (var tweenAction in tweenActions) {
            Destroy(tweenAction);
        }

        StopAllCoroutines();
        // Waits one frame so the earlier Destroy calls, which Unity carries out at the end of the
        // frame, have completed before the new shake starts.
        StartCoroutine(NormalCoroutine(delegate
        {
            // The rest position is captured once and restored when the tween is destroyed.
            var localPosition = transform.localPosition;
            var tweenAction = TweenAction.addTweenAction(
                gameObject, delegate(float value)
                {
                    // Each step moves the counter by up to 8 units on each axis around its rest
                    // position.
                    transform.localPosition = localPosition + new Vector3(Random.Range(-8f, 8f), Random.Range(-8f, 8f));
                },
                new Vector2(0, 1), 0.5f
            );
            // The shake still plays when the time scale is zero, for example while the game is
            // paused.
            tweenAction.ignoreTimeScale(true);
            tweenAction.onDestroy += delegate
            {
                transform.localPosition = localPosition;
            };
        }));
        
    }

    IEnumerator NormalCoroutine(System.Action action) {
        yield return null;
        action();
    }

    public void showShopCoin() {
        if (shopCoin == null)
        {
            shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.uppderCanvas().transform, false);
        }
        // The number passed to show selects the tab; the three helpers use 1, 0 and 3.
        shopCoin.show(1);
    }
    
    
    public void showWeapons() {
        if (shopCoin == null)
        {
            shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.uppderCanvas().transform, false);
        }
        shopCoin.show(0);
    }
    
    public void showArmor() {
        if (shopCoin == null)
        {
            shopCoin = Instantiate(Resources.Load<ShopCoinController>("ShopCoins"), UniGOFunc.uppderCanvas().transform, false);
        }
        shopCoin.show(3);
    }
    
    public  static void UpdateUIAll(float delay = 0f, float duration = 0.6f) {
        var coins = FindObjectsOfType<CoinController>();
        foreach (var coin in coins) {
            coin.updateUI(delay, duration);
        }
    }
    
    public static void NotEnoughCoinAll() {
        var coins = FindObjectsOfType<CoinController>();
        foreach (var coin in coins) {
            coin.NotEnoughCoin();
        }
    }
}
