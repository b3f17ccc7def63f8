using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the stored count of the item named by type, compared case-insensitively.
/// </summary>
public class SpinItemViewController : MonoBehaviour
{
    public string type;

    public Text text;

    // Start is called before the first frame update
    void Start()
    {
        UpdateView();
    }

    /// <summary>
    /// Call again after counts change, since Start refreshes the text only once. Unknown types show
    /// 0.
    /// </summary>
    public void UpdateView()
    {
        int value = 0;
        if (type.Equals("health", System.StringComparison.OrdinalIgnoreCase))
        {
            value = ItemPref.getHealthItem();
        }
        else if (type.Equals("superdamage", System.StringComparison.OrdinalIgnoreCase))
        {
            value = ItemPref.getSuperDamageItem();
        }
        else if (type.Equals("shield", System.StringComparison.OrdinalIgnoreCase))
        {
            value = ItemPref.getShieldItem();
        }
        else if (type.Equals("freeze", System.StringComparison.OrdinalIgnoreCase))
        {
            value = ItemPref.getFreezeItem();
        }
        text.text = value.ToString();
    }
}
