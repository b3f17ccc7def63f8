/*
 * Fills a weapon card from WeaponPref.weapons[WeaponID]. It sets the name, a sprite loaded from
 * Resources as "img_" plus the resource name, a damage bar, and the delay and power text under
 * Info.
 */
using UnityEngine;
using UnityEngine.UI;

public class SalePopupWeaponItemController : MonoBehaviour
{
    public int WeaponID;

    void Start()
    {
        UpdateView();
    }

    /// <summary>
    /// Public so it can be called again after WeaponID changes.
    /// </summary>
    public void UpdateView()
    {
        WeaponPref.WeaponProperty weapon = WeaponPref.weapons[WeaponID];
        transform.Find("Name").GetComponentInChildren<Text>().text = weapon.name;

        Sprite weaponSprite = Resources.Load("img_" + weapon.resourceName, typeof(Sprite)) as Sprite;
        transform.Find("Image").GetComponent<Image>().sprite = weaponSprite;

        Transform Infotransform = transform.Find("Info");
        // The damage value is used directly as the fill amount, which Image clamps to the range 0
        // to 1.
        Infotransform.Find("Damage/Value/Image").GetComponent<Image>().fillAmount = weapon.damage;
        Infotransform.Find("Delay/Value").GetComponentInChildren<Text>().text = weapon.delayDescribe;
        Infotransform.Find("Power/Value").GetComponentInChildren<Text>().text = weapon.superDamageDescribe;
    }
}
