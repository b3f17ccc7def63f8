using UnityEngine;

/// <summary>
/// Shows the player-versus-opponent banner and fires onStartCompleted once. It can be fired by
/// realtime timers, startGame, fullyHide or disabling. After the first firing the field is null, so
/// every later trigger returns early.
/// </summary>
public class StartMatchController : MonoBehaviour
{
    public UnityEngine.UI.Text text;

    private Animator _anim;
    /// <summary>
    /// Fetches the Animator lazily on first access.
    /// </summary>
    private Animator anim
    {
        get
        {
            if (_anim == null)
            {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    public UnityEngine.Events.UnityEvent onStartCompleted = new UnityEngine.Events.UnityEvent();

    // Start is called before the first frame update
    void Start()
    {
        text.text = $"{FOnUsername.getUsername()} <size=42>vs</size> {OnlineLoadingCommunicate.pairedInformation.name}";

        // Schedules timers at 4, 5, 6, 7 and 8 seconds of real time. Only the first one to find
        // the event still set fires it.
        for (int i = 0; i < 5; i++)
        {
            int delay = 4 + i;
            StartCoroutine(UniGOFunc.delayCoroutineRealtime(() =>
            {
                if (onStartCompleted == null)
                    return;
                onStartCompleted.Invoke();
                onStartCompleted = null;
            }, delay));
        }

        VibrateButtonController.Vibrate();
    }

    public void startCount(System.Action onCountCompleted)
    {
        onStartCompleted.AddListener(() =>
        {
            // Inside the invocation the field is still set, because it is cleared only after
            // Invoke returns.
            if (onStartCompleted == null)
                return;
            onCountCompleted.Invoke();
            // Cleared so the callback can run just once.
            onCountCompleted = null;
        });
        gameObject.SetActive(true);
    }

    public void startGame()
    {
        if (onStartCompleted == null)
            return;
        onStartCompleted.Invoke();
        onStartCompleted = null;
    }

    public void fullyHide()
    {
        if (onStartCompleted == null)
            return;
        // If the event has already fired, this returns without deactivating the object.
        onStartCompleted.Invoke();
        onStartCompleted = null;
        gameObject.SetActive(false);
    }

    public static float sceneInitializeStandardTime = 1f;
    public static float startMatchCountStandardTime = 3f;

    private void OnDisable()
    {
        if (onStartCompleted == null)
            return;
        onStartCompleted.Invoke();
        onStartCompleted = null;
    }
}
