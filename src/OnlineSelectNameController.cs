/*
 * Name entry popup. Start fills the field with the stored username and focuses it, OK forwards
 * non-blank text to onOKButton, and startPopup shows the view and adds a listener that passes the
 * name on and then hides the view.
 */
using UnityEngine.UI;

public class OnlineSelectNameController : UnityEngine.MonoBehaviour
{
    public InputField inputField;
    public static bool forceRename = false;

    [System.Serializable]
    public class InputEvent : UnityEngine.Events.UnityEvent<string> { }
    public InputEvent onOKButton = new InputEvent();

    // Start is called before the first frame update
    void Start()
    {
        // Starting the view clears the static forceRename flag.
        forceRename = false;

        inputField.text = FOnUsername.getUsername();
        inputField.Select();
        inputField.ActivateInputField();
    }

    public void OK()
    {
        // Whitespace-only input is ignored; non-blank input is passed on untrimmed, spaces
        // included.
        if (inputField.text.Trim().Length == 0) return;

        onOKButton.Invoke(inputField.text);
    }

    public void startPopup(System.Action<string> onCompleted)
    {
        show();
        // The listener hides the view only after onCompleted has returned.
        onOKButton.AddListener((string str) =>
        {
            onCompleted.Invoke(str);
            hide();
        });
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}
