/*
 * Shows a popup offering one discounted item package and buys it on request. A package counts as
 * on sale when it is available to buy and its sale() is neither 0 nor 100. showTimelyPopup shows
 * the popup only when a sale exists and enough minutes have passed since the last show, stored in
 * PlayerPrefs as milliseconds. showSalePopup reuses a popup found under any canvas or creates one.
 * show then records the time and fills in the content. Non-random picks rotate through the sale
 * list using a show counter that resets each day.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SalePopupController : MonoBehaviour
{
    private Animator _anim;
    private Animator anim
    {
        get
        {
            if (_anim == null)
                _anim = GetComponent<Animator>();
            return _anim;
        }
    }
    /// <summary>
    /// Stores the last show time as a string of milliseconds, written by resetTimelyPopupShowable.
    /// </summary>
    private static string timelyPopupKey = "salePopupTimeShow";
    private ShopItemPackagesPref.ItemPackageInfo topSalePackage;
    public Text saleText;
    private string key = "salePopup";
    private string todayKey = "salePopupToday";

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
    }

    public void show(bool random)
    {
        resetTimelyPopupShowable();
        gameObject.SetActive(true);
        anim.SetBool("show", true);
        UpdatePackage(random);
    }

    void UpdatePackage(bool random)
    {
        ShopItemPackagesPref.ItemPackageInfo[] saleable = ShopItemPackagesPref.packages.Where(pkg => (pkg.script.isAvailableToBuy() && pkg.script.sale() != 100 && pkg.script.sale() != 0)).ToArray();

        if (saleable.Count() > 0)
        {
            // A random pick is made first, and non-random mode replaces it with the rotating pick.
            ShopItemPackagesPref.ItemPackageInfo package = saleable[UnityEngine.Random.Range(0, saleable.Length)];
            if (!random)
            {
                // The count is read before it is incremented. With 3 packages on sale, the day's
                // shows 0, 1, 2 and 3 pick indexes 0, 1, 2 and 0.
                int showCount = getShowCount();
                addShowCount();
                package = saleable[showCount % saleable.Count()];
            }
            // The same package as last time keeps its existing content. The content is rebuilt
            // only when the package changes.
            if (package != topSalePackage)
            {
                topSalePackage = package;
                #region clear all content
                Transform contentContainer = transform.Find("Content/ScrollPanel/Content");
                for (int i = contentContainer.childCount - 1; i >= 0; i--)
                {
                    Destroy(contentContainer.GetChild(i).gameObject);
                }
                #endregion

                #region update content
                // Each entry names a Resources prefab, which is instantiated under the emptied
                // content container.
                for (int i = 0; i < topSalePackage.salePopupItems.Length; i++)
                {
                    Transform popupItem = Instantiate(
                        Resources.Load<Transform>(topSalePackage.salePopupItems[i]),
                        contentContainer,
                        false
                         );
                }
                #endregion

                #region update button
                transform.Find("Content/Button/Text").GetComponent<Text>().text = topSalePackage.script.newPrice();
                transform.Find("Content/Button/Sale").GetComponentInChildren<Text>().text = topSalePackage.script.oldPrice();
                #endregion

                saleText.text = topSalePackage.script.sale() + "%";
            }
        }
        else
        {
            // When nothing is on sale, the popup destroys itself instead of showing.
            Destroy(gameObject);
        }

        // Centers the scroll view on every update.
        transform.Find("Content/ScrollPanel").GetComponent<ScrollRect>().normalizedPosition = new Vector2(0.5f, 0.5f);
    }

    private int getShowCount()
    {
        UpdateTodayCount();
        return PlayerPrefs.GetInt(key, 0);
    }

    private void addShowCount()
    {
        PlayerPrefs.SetInt(key, getShowCount() + 1);
        PlayerPrefs.Save();
    }

    private void UpdateTodayCount()
    {
        // Any change in this day string, forward or back, clears the show counter.
        string date = System.DateTime.Now.ToString("dd/MM/yyyy");
        string todayValue = PlayerPrefs.GetString(todayKey, string.Empty);

        if (!todayValue.Equals(date))
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.SetString(todayKey, date);
            PlayerPrefs.Save();
        }
    }

    public static void showTimelyPopup(int checkTime = 5, bool random = true)
    {
        if (isHasSale() && isTimelyPopupShowable(checkTime))
            showSalePopup(random);
    }

    public static bool isTimelyPopupShowable(int minutes)
    {
        // With no saved time the default 0 makes the difference very large, so the first check
        // passes.
        long lastTime = long.Parse(PlayerPrefs.GetString(timelyPopupKey, "0"));
        // Dividing ticks by TicksPerMillisecond gives local-time milliseconds since year 1, the
        // same scale that resetTimelyPopupShowable saves.
        long now = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        long diff = now - lastTime;
        TimeSpan t = TimeSpan.FromMilliseconds(diff);
        // With minutes set to 5, a show 4.5 minutes ago returns false and one 5 minutes ago
        // returns true.
        return t.TotalMinutes >= minutes;
    }

    public static void resetTimelyPopupShowable()
    {
        long now = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        PlayerPrefs.SetString(timelyPopupKey, "" + now);
        PlayerPrefs.Save();
    }

    public void hide()
    {
        anim.SetBool("show", false);
    }

    public void deactive()
    {
        gameObject.SetActive(false);
    }

    public void clickedBuy()
    {
        if (topSalePackage == null) return;
        Action<bool> tryToBuyAction = delegate (bool isSuccess) {
            if (isSuccess) {
                topSalePackage.script.buyPackage();

                hide();
            }
        };
        // The package is passed by its index in packages, and buyPackage runs only when the
        // purchase reports success.
        GlobalFunction.purchaseItemsPackage(ShopItemPackagesPref.packages.ToList().IndexOf(topSalePackage), tryToBuyAction);
    }

    public static SalePopupController showSalePopup(bool random = false)
    {
        SalePopupController popup = getAvailableSalePopup();
        if (popup == null)
            popup = UniGOFunc.InstantiatePopupAdsSize<SalePopupController>("SalePopup");
        // Moved to last sibling so it draws above the other children of its parent.
        popup.transform.SetAsLastSibling();
        popup.show(random);

        return popup;
    }

    private static SalePopupController getAvailableSalePopup()
    {
        foreach (Canvas canvas in FindObjectsOfType<Canvas>())
        {
            SalePopupController[] scripts = canvas.GetComponentsInChildren<SalePopupController>(true);
            // Returns the first script found, including inactive ones, from the first canvas that
            // has one, in the order FindObjectsOfType returns the canvases.
            for (int i = 0; i < scripts.Length; i++)
                return scripts[i];
        }
        return null;
    }

    public static bool isHasSale()
    {
        foreach (ShopItemPackagesPref.ItemPackageInfo package in ShopItemPackagesPref.packages)
        {
            int sale = package.script.sale();
            if (package.script.isAvailableToBuy() && sale != 0 && sale != 100)
                return true;
        }
        return false;
    }
}
