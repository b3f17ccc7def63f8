/*
 * Hooks the button's click to AdsManager.ClickType with the name of the m_type enum member. The
 * click grants something only when that name equals one of AdsManager's reward constants.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnClick : MonoBehaviour
{
    Button m_btn;
    public ClickType m_type;
    // Use this for initialization
    void Start()
    {
        m_btn = GetComponent<Button>();
        if (m_btn != null)
        {
            m_btn.onClick.AddListener(() => {
                FindObjectOfType<AdsManager>().ClickType(m_type.ToString());
                print(m_type.ToString());
            });
        }
    }
}
