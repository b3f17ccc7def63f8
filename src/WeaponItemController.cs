/*
 * Drives one weapon entry in a shop scroll list. Awake reads the WeaponPref entry at WeaponID and
 * fills the name, price and stat widgets by child path. Start and OnEnable switch between the
 * locked and owned views, and centering the list on the active weapon happens in OnEnable. Buy and
 * activate write through WeaponPref and then refresh every entry, since only one weapon can be
 * active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WeaponItemController : MonoBehaviour
{
    /// <summary>
    /// Array position in WeaponPref.weapons; an out-of-range value makes Awake throw.
    /// </summary>
    public int WeaponID;
    private RectTransform _rectTransform;

    public RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
    }

    private WeaponPref.WeaponProperty property;
    private Transform lockedView;
    private Transform enabledView;

    private void Awake()
    {
        // Shares the instance from the static table, so ownership and active checks read the same
        // PlayerPrefs state as every other entry.
        property = WeaponPref.weapons[WeaponID];
        //name
        transform.Find("Name").GetComponentInChildren<Text>().text = property.name;

        lockedView = transform.Find("Locked");
        enabledView = transform.Find("Enabled");

        //lock 
        lockedView.Find("Buy/Cost").GetComponentInChildren<Text>(true).text = property.price + "";
        //info
        Transform Info = transform.Find("Info");
        var damage = Info.Find("Damage/Value/Image").GetComponent<Image>();
        // Damage is a fraction, 0.2 to 1.0 in the table, used directly as the fill, so 0.3 fills
        // 30 percent of the bar.
        damage.fillAmount = property.damage;
        var delay = Info.Find("Delay/Value").GetComponentInChildren<Text>();
        delay.text = property.delayDescribe;
        var power = Info.Find("Power/Value").GetComponentInChildren<Text>();
        power.text = property.superDamageDescribe;
        Info.Find("Damage/Name").GetComponent<Text>().text = "伤害";
        Info.Find("Power/Name").GetComponent<Text>().text = "力量";
    }

    private void Start()
    {
        updateUI();
    }

    /// <summary>
    /// Runs after Awake, which sets property and the views. It runs again on each re-enable, so the
    /// active entry is re-centered and the views refreshed whenever the list is shown.
    /// </summary>
    private void OnEnable()
    {
        if (property.isActive())
        {
            StartCoroutine(setAtView());
        }

        updateUI();
    }

    /// <summary>
    /// Waits one frame before reading rects, then works in world space to slide the content
    /// horizontally until this item's center meets the ScrollRect's center.
    /// </summary>
    IEnumerator setAtView()//NOTE:是控制UI位置的，不需要更改
    {
        yield return null;
        ScrollRect scrollRect = this.GetComponentInParent<ScrollRect>();
        RectTransform scrollRectTransform = scrollRect.GetComponent<RectTransform>();
        Vector2 itemMidPosition = transform.TransformPoint(rectTransform.rect.center);
        Vector2 ScrollRectMidPosition = scrollRect.transform.TransformPoint(scrollRectTransform.rect.center);
        Vector2 ScrollRectMin = scrollRect.transform.TransformPoint(scrollRectTransform.rect.min);
        Vector2 ScrollRectMax = scrollRect.transform.TransformPoint(scrollRectTransform.rect.max);
        RectTransform rectContent = scrollRect.content.GetComponent<RectTransform>();
        Vector2 RectContentMin = rectContent.TransformPoint(rectContent.rect.min);
        Vector2 RectContentMax = rectContent.TransformPoint(rectContent.rect.max);

        Vector2 moveDistance = ScrollRectMidPosition - itemMidPosition;
        // Positive means the item is left of center, and the shift is capped by how far the
        // content's left edge sticks out. For example, a needed 300 with content min -500 and view
        // min -400 gives 100, so the two edges meet.
        if (moveDistance.x >= 0)
        {
            moveDistance.x = Mathf.Min(moveDistance.x, ScrollRectMin.x - RectContentMin.x);
        }
        else
        {
            // Mirror case: a shift to the left is capped by how far the content's right edge
            // extends past the ScrollRect's right edge.
            moveDistance.x = -Mathf.Min(Mathf.Abs(moveDistance.x), RectContentMax.x - ScrollRectMax.x);
        }
        scrollRect.content.position = new Vector3(scrollRect.content.position.x + moveDistance.x,
            scrollRect.content.position.y,
            scrollRect.content.position.z);
    }

    private void updateUI()
    {
        if (property.isTakeOwn())
        {
            lockedView.gameObject.SetActive(false);
            enabledView.gameObject.SetActive(true);

            Transform activeMark = enabledView.Find("ActiveMark");
            Transform activeButton = enabledView.Find("ActiveButton");
            Transform usingButton = enabledView.Find("Using Button");
            activeMark.gameObject.SetActive(property.isActive());
            activeButton.gameObject.SetActive(!property.isActive());
            usingButton.gameObject.SetActive(property.isActive());
        }
        else
        {
            lockedView.gameObject.SetActive(true);
            enabledView.gameObject.SetActive(false);
        }
    }

    public void buyButtonClicked()
    {
        // buy both checks and deducts coins. On success the weapon is equipped at once, coin
        // labels and all entries refresh, and the shop is flagged as having a changed weapon.
        if (property.buy())
        {
            property.setActive();
            CoinController.UpdateUIAll();
            var shopCoinController = GetComponentInParent<ShopCoinController>();
            shopCoinController.changedWeapon = true;
            updateUIAll();
            ShopCoinController.ItemBuySound();
        }
        else
        {
            CoinController.NotEnoughCoinAll();
        }
    }

    private static Action callback;
    private GameObject coinShaking;

    IEnumerator destroyiTween(GameObject gameObject, float time)
    {
        yield return new WaitForSecondsRealtime(time);
        foreach (var component in gameObject.GetComponents<iTween>())
        {
            Destroy(component);
        }
    }

    void OnDisable()
    {
        if (coinShaking != null)
        {
            foreach (var component in coinShaking.GetComponents<iTween>())
            {
                Destroy(component);
            }
        }
    }

    public void activeButtonClicked()
    {
        property.setActive();
        updateUIAll();
        var shopCoinController = GetComponentInParent<ShopCoinController>();
        shopCoinController.changedWeapon = true;
    }

    public void trialButtonClicked()
    {
        // Passes an empty first callback; when the second reports success, it opens a trial scene
        // for this WeaponID.
        GlobalFunction.itemVideoRewardAds(() => { }, delegate(bool success)
        {
            if (success) SceneManager.trialScene(WeaponID, 0);
        });
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so hidden entries catch up through their own
    /// OnEnable.
    /// </summary>
    private void updateUIAll()
    {
        foreach (var weaponItemController in FindObjectsOfType<WeaponItemController>())
        {
            weaponItemController.updateUI();
        }
    }
}
