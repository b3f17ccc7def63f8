using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Diamond balance display, as CoinController for coins: counts toward the saved value and
/// shakes when diamonds are short.
/// </summary>
public class DiamondController : MonoBehaviour
{
    Text textNumber;
    TextValueCountTo valueCount;
    Vector3 restPosition;

    void Awake()
    {
        textNumber = GetComponentInChildren<Text>();
        restPosition = transform.localPosition;
    }

    void OnEnable()
    {
        textNumber.text = GamePref.getDiamond().ToString();
    }

    void Start()
    {
        valueCount = textNumber.gameObject.AddComponent<TextValueCountTo>();
    }

    public void updateUI(float delay = 0f, float duration = 0.6f)
    {
        if (valueCount != null)
        {
            valueCount.newValueTo(GamePref.getDiamond(), duration, delay);
        }
    }

    /// <summary>
    /// Shakes for half a second of real time around the rest position; a new shake replaces one
    /// still running.
    /// </summary>
    public void NotEnoughDiamond()
    {
        foreach (TweenAction shake in GetComponents<TweenAction>())
        {
            Destroy(shake);
        }
        TweenAction.addTweenAction(gameObject, (value) =>
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-8f, 8f), Random.Range(-8f, 8f));
        }, new Vector2(0, 1), 0.5f).ignoreTimeScale(true).onDestroy += () => transform.localPosition = restPosition;
    }

    public static void UpdateUIAll(float delay = 0f, float duration = 0.6f)
    {
        foreach (DiamondController diamond in FindObjectsOfType<DiamondController>())
        {
            diamond.updateUI(delay, duration);
        }
    }

    public static void NotEnoughDiamondAll()
    {
        foreach (DiamondController diamond in FindObjectsOfType<DiamondController>())
        {
            diamond.NotEnoughDiamond();
        }
    }
}
