using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a live value on a Text component on the same object. Only COIN is handled, and other types
/// leave the text as it is.
/// </summary>
public class UpdateDataByType : MonoBehaviour
{
    private Text m_Text;
    public DataType m_Type;
    // Use this for initialization
    void Start()
    {
        m_Text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Without a Text on this object, Update does nothing.
        if (m_Text == null)
        {
            return;
        }
        switch (m_Type)
        {
            case DataType.COIN:
                // Refreshed every frame, so coin changes made anywhere appear without an event.
                m_Text.text = GamePref.getCoin() + "";
                break;
        }
    }
}
