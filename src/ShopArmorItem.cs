/*
 * Drives the armor shop: each ShopArmorItemController is one card whose sibling index selects its
 * entry in ShopArmorList.armors, so the cards must sit in the same order as that array. A card
 * fills its labels from that entry and decides which of the coin, diamond, in-app purchase, video
 * ad, trial, equip and using buttons show. The buy handlers spend currency or wait for a callback,
 * record the purchase through the entry's ArmorPref, select the armor and refresh every card.
 * ShopArmorList holds the armor table, the saved selection and an in-memory trial selection as
 * static state. The table is loaded lazily from PlayerPrefs JSON or a built-in default and then
 * patched from a remote price request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;
using System;
using System.Linq;
using DG.Tweening;
using System.Text.RegularExpressions;

public class ShopArmorItemController : MonoBehaviour
{

    public Text title;
    public Image image;
    public RectTransform AnimationImage;
    public Text price;
    public Text DiamondPrice;
    public Text OldPricePurchase;
    public Text PricePurchase;
    public Text Skill;
    public Text expiryTime;
    public Text healthPercentage;
    public Transform infoGroup;
    public CountdownController countdownPrefab;
    public Text videoAdsCount;

    public RectTransform buyButton;
    public RectTransform buyPurchaseButton;
    public RectTransform buyAdsButton;
    public RectTransform buyDiamondButton;

    public Transform trialButton;
    public Transform equipButton;
    public Transform usingButton;

    /// <summary>
    /// Cached on the first read of rectTransform so GetComponent runs once.
    /// </summary>
    private RectTransform _rectTransform;
    public RectTransform rectTransform {
        get {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }
    private CountdownController countdown;
    private ShopCharacterAnimationImageController AnimationImageController;
    private void Awake()
    {
        // Hides the countdown template at startup.
        countdownPrefab.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }
    void OnEnable() {
        // Only the card for the selected armor scrolls itself into view; comparing against the
        // sibling index works because card order matches the armors array.
        if (ShopArmorList.armors.ToList().IndexOf(ShopArmorList.getCurrentArmor()) == this.transform.GetSiblingIndex()) {
            StartCoroutine(setAtView());
        }
        UpdateUI();
    }
    /// <summary>
    /// Waits one frame so layout has placed the card, then shifts the scroll content horizontally
    /// to centre the card in the viewport. The shift is clamped so the content edge never passes
    /// the viewport edge: if the card needs to move 300 right but the content extends only 200 left
    /// of the viewport, it moves 200.
    /// </summary>
    IEnumerator setAtView() {
        yield return null;
        ScrollRect scrollRect = GetComponentInParent<ScrollRect>();
        RectTransform scrollRectTransform = scrollRect.GetComponent<RectTransform>();
        Vector2 itemMidPosition = transform.TransformPoint(rectTransform.rect.center);
        Vector2 ScrollRectMidPosition = scrollRect.transform.TransformPoint(scrollRectTransform.rect.center);
        Vector2 ScrollRectMin = scrollRect.transform.TransformPoint(scrollRectTransform.rect.min);
        Vector2 ScrollRectMax = scrollRect.transform.TransformPoint(scrollRectTransform.rect.max);
        RectTransform rectContent = scrollRect.content.GetComponent<RectTransform>();
        Vector2 RectContentMin = rectContent.TransformPoint(rectContent.rect.min);
        Vector2 RectContentMax = rectContent.TransformPoint(rectContent.rect.max);
        // Positive x means the card is left of the viewport centre and the content must move
        // right.
        Vector2 moveDistance = ScrollRectMidPosition - itemMidPosition;
        if (moveDistance.x >= 0)
        {
            moveDistance.x = Mathf.Min(moveDistance.x, ScrollRectMin.x - RectContentMin.x);
        }
        else
        {
            moveDistance.x = -Mathf.Min(Mathf.Abs(moveDistance.x), RectContentMax.x - ScrollRectMax.x);
        }
        // Only x changes; y and z are kept as they were.
        scrollRect.content.position = new Vector3(scrollRect.content.position.x + moveDistance.x, scrollRect.content.position.y, scrollRect.content.position.z);
        yield break;
    }
    /// <summary>
    /// Reads the entry at this card's sibling index and rebuilds every label and button state. It
    /// can run repeatedly, as every buy path does through UpdateUIAll, because the animation is
    /// created once and button x positions come from absolute values.
    /// </summary>
    public void UpdateUI()
    {
        if (countdown != null)
        {
            Destroy(countdown.gameObject);
        }
        int index = transform.GetSiblingIndex();
        ShopArmorList.Armor armorInfo = ShopArmorList.armors[index];
        // The animation prefab is instantiated only on the first refresh; later calls reuse it.
        if (AnimationImage != null && AnimationImageController == null)
        {
            var ancImage = armorInfo.getAnimationImage();
            AnimationImageController = Instantiate(ancImage, AnimationImage);
            AnimationImageController.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        }
        title.text = armorInfo.name;
        price.text = armorInfo.price.ToString();
        DiamondPrice.text = armorInfo.DiamondPrice.ToString();
        // A struck-through old price shows only when both the stored IAPSale and the computed
        // SalePercentage lie strictly between 0 and 100; otherwise only the plain IAP string
        // shows, recentred.
        if(armorInfo.IAPSale != 0 && armorInfo.IAPSale != 100)
        {
            var IAPInfo = armorInfo.getIAPInfo();
            if(IAPInfo.SalePercentage != 0 && IAPInfo.SalePercentage != 100)
            {
                OldPricePurchase.text = armorInfo.IAP;
                PricePurchase.text = IAPInfo.SalePrice;
                OldPricePurchase.gameObject.SetActive(true);
            }else
            {
                OldPricePurchase.gameObject.SetActive(false);
                PricePurchase.text = armorInfo.IAP;
                PricePurchase.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
            }
        }else
        {
            OldPricePurchase.gameObject.SetActive(false);
            PricePurchase.text = armorInfo.IAP;
            PricePurchase.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        }
        
        // Shows watched ads over required ads, such as (1/5), with the count in yellow.
        videoAdsCount.text = "(<color=#FFDD18>"+armorInfo.pref.getAds() + "</color>/" + armorInfo.video+")";

        Skill.text = armorInfo.SkillDescription;

        infoGroup.gameObject.SetActive(true);

        // Adds boostHealth to a base of 100 and rounds, so 15 shows as 115.
        healthPercentage.text = Mathf.RoundToInt(100 + armorInfo.boostHealth).ToString();

        // Owned armor hides every buy and trial button; exactly one of equip and using shows,
        // using when this is the selected armor.
        if (armorInfo.isHasBought())
        {
            buyButton.gameObject.SetActive(false);
            buyDiamondButton.gameObject.SetActive(false);
            buyPurchaseButton.gameObject.SetActive(false);
            buyAdsButton.gameObject.SetActive(false);
            trialButton.gameObject.SetActive(false);
            if (ShopArmorList.armors.ToList().IndexOf(ShopArmorList.getCurrentArmor()) == index)
            {
                equipButton.gameObject.SetActive(false);
                usingButton.gameObject.SetActive(true);
            }
            else
            {
                equipButton.gameObject.SetActive(true);
                usingButton.gameObject.SetActive(false);
            }
        }
        else
        {
            // Coin button when price is positive, diamond button otherwise.
            buyButton.gameObject.SetActive(armorInfo.price > 0);
            buyDiamondButton.gameObject.SetActive(armorInfo.price <= 0);
            buyPurchaseButton.gameObject.SetActive(true);
            buyAdsButton.gameObject.SetActive(true);

            // Two buttons sit side by side: the left slot is the negative of buyButton's absolute
            // x and the right slot the positive, so repeated refreshes keep the same spacing. When
            // ads are required, ads go left, the coin or diamond button goes right, and the
            // purchase button hides.
            if(armorInfo.video > 0)
            {
                buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyPurchaseButton.gameObject.SetActive(false);
            }
            else if(int.Parse(Regex.Replace(armorInfo.IAP, "[^a-zA-Z0-9]", string.Empty)) != 0) 
            {
                // Reached when no ads are needed and IAP, stripped to letters and digits, parses
                // to non-zero: "1.99 $" becomes "199" and puts purchase left and coin or diamond
                // right. "0.00 $" becomes "000", parses to 0 and falls to the branch below. Any
                // letter left after stripping makes int.Parse throw.
                buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyPurchaseButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyAdsButton.gameObject.SetActive(false);
            }
            else
            {
                // With neither ads nor an IAP price: ads left, purchase right, coin and diamond
                // hidden.
                buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyPurchaseButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                buyButton.gameObject.SetActive(false);
                buyDiamondButton.gameObject.SetActive(false);
            }
            
            // Unowned armor always offers the trial.
            trialButton.gameObject.SetActive(true);

            equipButton.gameObject.SetActive(false);
            usingButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Spends coins only when the balance covers the price; otherwise it shows the not-enough-coins
    /// prompt and changes nothing.
    /// </summary>
    public void buy()
    {
        ShopArmorList.Armor armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
        if (GamePref.getCoin() < armorInfo.price)
        {
            CoinController.NotEnoughCoinAll();
        }
        else
        {
            GamePref.addCoin(-armorInfo.price);
            BuyWeapon(armorInfo);
            CoinController.UpdateUIAll(0f, 0.6f);
        }
    }

    /// <summary>
    /// Grants the armor only when the purchase callback reports success; a failed purchase leaves
    /// the card unchanged.
    /// </summary>
    public void BuyPurchase()
    {
        ShopArmorList.Armor armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
        GlobalFunction.purchaseCharacter(armorInfo, (success) => {
            if (success) {
                BuyWeapon(armorInfo);
            }
        });
    }
    /// <summary>
    /// Each successful ad adds one to the stored ad count. Once the count reaches video the armor
    /// is granted; otherwise the card just refreshes. With video = 2, the first ad shows (1/2) and
    /// the second buys.
    /// </summary>
    public void BuyVideoAds()
    {
        GlobalFunction.itemVideoRewardAds(() => {}, (success) => {
            if (success)
            {
                // The entry is looked up inside the callback, at the card's index when the ad
                // finishes.
                ShopArmorList.Armor armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
                armorInfo.pref.addAds(1);
                if (armorInfo.pref.getAds() >= armorInfo.video)
                {
                    BuyWeapon(armorInfo);
                }
                else
                {
                    UpdateUI();
                }
            }
        });
    }
    
    /// <summary>
    /// Same flow as buy, using the diamond balance and DiamondPrice.
    /// </summary>
    public void BuyDiamond()
    {
        ShopArmorList.Armor armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
        if (GamePref.getDiamond() < armorInfo.DiamondPrice)
        {
            DiamondController.NotEnoughDiamondAll();
        }
        else
        {
            GamePref.addDiamond(-armorInfo.DiamondPrice);
            BuyWeapon(armorInfo);
            DiamondController.UpdateUIAll(0f, 0.6f);
        }
    }

    /// <summary>
    /// Shared by every purchase path: stores the purchase time, selects the armor, refreshes all
    /// cards and flags the parent ShopCoinController. A ShopCoinController must exist among the
    /// card's ancestors or the flag assignment throws.
    /// </summary>
    private void BuyWeapon(ShopArmorList.Armor armorInfo)
    {
        armorInfo.pref.buy();
        // IndexOf matches the entry by reference, so it returns the entry's position in the armors
        // array.
        ShopArmorList.setCurrentArmor(ShopArmorList.armors.ToList().IndexOf(armorInfo));
        UpdateUIAll();
        GetComponentInParent<ShopCoinController>().changedWeapon = true;
        ShopCoinController.ItemBuySound();
    }

    /// <summary>
    /// Selects an owned armor without charging or playing the buy sound.
    /// </summary>
    public void equip()
    {
        ShopArmorList.Armor armorInfo = ShopArmorList.armors[transform.GetSiblingIndex()];
        ShopArmorList.setCurrentArmor(ShopArmorList.armors.ToList().IndexOf(armorInfo));
        UpdateUIAll();
        GetComponentInParent<ShopCoinController>().changedWeapon = true;
    }

    /// <summary>
    /// Waits in unscaled time, then removes every iTween component from the given object.
    /// </summary>
    IEnumerator destroyiTween(GameObject gameObject, float time)
    {
        yield return new WaitForSecondsRealtime(time);
        iTween[] tweens = gameObject.GetComponents<iTween>();
        foreach (iTween tween in tweens)
        {
            Destroy(tween);
        }
    }

    /// <summary>
    /// The index is read before the ad plays, and the trial scene opens only after a successful ad.
    /// </summary>
    public void trailButtonClicked()
    {
        int armorID = transform.GetSiblingIndex();
        GlobalFunction.itemVideoRewardAds(() => {}, (success) => {
            if (success)
            {
                SceneManager.trialScene(0, armorID);
            }
        });
    }

    /// <summary>
    /// Refreshes every active card, since buying or equipping one changes the equip and using
    /// buttons on the others.
    /// </summary>
    public static void UpdateUIAll()
    {
        foreach (ShopArmorItemController armorController in FindObjectsOfType<ShopArmorItemController>())
        {
            armorController.UpdateUI();
        }
    }
}


/// <summary>
/// Static store of the armor table and the player's selection; persistence goes through
/// PlayerPrefs.
/// </summary>
public static class ShopArmorList
{
    private static Armor[] _armors;
    /// <summary>
    /// Built on first access from saved JSON or the defaults. A remote request then overwrites the
    /// prices of entries 1 onward from list[i - 1] and saves the table, while entry 0 keeps its own
    /// values. The callback needs at least Length - 1 items, and callers see the saved or default
    /// prices until it has run.
    /// </summary>
    public static Armor[] armors {
        get
        {
            if (_armors == null)
            {
                _armors = getArmorsInformation();
                GlobalCoinFunction.requestShopArmorValue((list) => {
                    for (int i = 1; i < _armors.Length; i++)
                    {
                        _armors[i].price = list[i-1].Coin;
                        _armors[i].video = list[i-1].VideoView;
                        _armors[i].IAP = list[i-1].IAP;
                        _armors[i].DiamondPrice = list[i-1].DiamondPrice;
                        _armors[i].IAPSale = list[i-1].IAPSale;
                        _armors[i].Saled_IAP = list[i-1].Saled_IAP;
                    }
                    updateArmorsInformation(_armors);
                });
            }
            return _armors;
        }
    }
    /// <summary>
    /// PlayerPrefs key holding the selected armor's index.
    /// </summary>
    public static string currentArmorKey = "currentArmor";
    public static GameIntegerPreference TwoPlayerArmorLeft = new GameIntegerPreference("TPLeft", 0);
    public static GameIntegerPreference TwoPlayerArmorRight = new GameIntegerPreference("TPRight", 0);
    /// <summary>
    /// While a trial is active with a non-negative ID, the trial armor is used instead of the saved
    /// selection.
    /// </summary>
    public static int GetNextUseArmor()
    {
        if (inTrial && TrialWeaponID >= 0)
        {
            return TrialWeaponID;
        } else
        {
            return PlayerPrefs.GetInt(currentArmorKey, 0);
        }
    }
    /// <summary>
    /// Resolves the saved index to an owned armor. An index of 0 or out of range gives entry 0, and
    /// an owned entry is returned as is. An unowned one, such as an expired purchase, falls back to
    /// the owned armor with the highest coin price, or to entry 0 if none is owned.
    /// </summary>
    public static Armor getCurrentArmor()
    {
        int ID = PlayerPrefs.GetInt(currentArmorKey, 0);
        if (ID <= 0 || ID >= armors.Length)
        {
            return armors[0];
        }

        if (armors[ID].isHasBought())
        {
            return armors[ID];
        }

        Armor[] validArmors = armors.Where(armor => armor.isHasBought()).ToArray();
        if (validArmors.Length > 0)
        {
            // OrderBy sorts ascending and is stable, so LastOrDefault takes the highest price, and
            // among equal prices the later entry in the array.
            return validArmors.OrderBy(armor => armor.price).LastOrDefault();
        }

        return armors[0];
    }
    /// <summary>
    /// Saves at once; the caller passes an array index.
    /// </summary>
    public static void setCurrentArmor(int ID)
    {
        PlayerPrefs.SetInt(currentArmorKey, ID);
        PlayerPrefs.Save();
    }
    private static string armorsInformationKey = "ArmorsInformation";

    public static Armor[] getArmorsInformation()
    {
        // Saved JSON is used only when it parses and holds at least 11 entries; otherwise the
        // built-in table below is returned, without being saved here. Names and skill texts are
        // looked up in GameLanguage only for the default table, so a saved table keeps the texts
        // it was saved with.
        Armor[] list = JsonUtility.FromJson<JsonArray<Armor>>(PlayerPrefs.GetString(armorsInformationKey))?.items;
        if (list == null || list.Length < 11)
        {
            // 365 * 24 * 3600 is 31,536,000 seconds, one year from purchase; entry 0 never expires
            // because its limit is float.MaxValue.
            list = new Armor[]{
            new Armor(){index = 0, ID = "none", name = GameLanguage.getText("CharacterNormalName"), resourcesImage = "armor_none_image", animationImage = "Normal Animation Image", SkillDescription = GameLanguage.getText("CharacterNormalSkill"), boostHealth = 0, expiryTime = float.MaxValue, price = 0, video = 0, DiamondPrice = 0, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty},
            new Armor(){index = 1, ID = "santa", name = GameLanguage.getText("CharacterSantaName"), resourcesImage =      "armor_santa_image", animationImage     = "Santa Animation Image", SkillDescription = GameLanguage.getText("CharacterSantaSkill"), boostHealth = 10, expiryTime = 365 * 24 * 3600, price = 7500, video = 1, DiamondPrice = 0, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty},
            new Armor(){index = 2, ID = "xcap", name = GameLanguage.getText("CharacterXCapName"), resourcesImage =       "armor_xcap_image", animationImage      = "X-cap Animation Image", SkillDescription = GameLanguage.getText("CharacterXCapSkill"), boostHealth = 12, expiryTime = 365 * 24 * 3600, price = 9000, video = 2, DiamondPrice = 0, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty},
            new Armor(){index = 3, ID = "witch", name = GameLanguage.getText("CharacterWitchName"), resourcesImage =       "armor_witch_image", animationImage      = "Witch Animation Image", SkillDescription = GameLanguage.getText("CharacterWitchSkill"), boostHealth = 15, expiryTime = 365 * 24 * 3600, price = 10000, video = 2, DiamondPrice = 500, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty, isVIP = false},
            new Armor(){index = 4, ID = "chevalier", name = GameLanguage.getText("CharacterChevalierName"), resourcesImage = "armor_chevalier_image", animationImage = "Chevalier Animation Image", SkillDescription = GameLanguage.getText("CharacterChevalierSkill"), boostHealth = 20, expiryTime = 365 * 24 * 3600, price = 30000, video = 5, DiamondPrice = 0, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty},
            new Armor(){index = 5, ID = "cowboy", name = GameLanguage.getText("CharacterCowboyName"), resourcesImage =    "armor_cowboy_image", animationImage    = "Cowboy Animation Image", SkillDescription = GameLanguage.getText("CharacterCowboySkill"), boostHealth = 30, expiryTime = 365 * 24 * 3600, price = 40000, video = 8, DiamondPrice = 0, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty},
            new Armor(){index = 6, ID = "viking", name = GameLanguage.getText("CharacterVikingName"), resourcesImage =     "armor_viking_image", animationImage    = "Viking Animation Image", SkillDescription = GameLanguage.getText("CharacterVikingSkill"), boostHealth = 40, expiryTime = 365 * 24 * 3600, price = 80000, video = 10, DiamondPrice = 0, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty},
            new Armor(){index = 7, ID = "zombie", name = GameLanguage.getText("CharacterZombieName"), resourcesImage =     "armor_zombie_image", animationImage    = "Zombie Animation Image", SkillDescription = GameLanguage.getText("CharacterZombieSkill"), boostHealth = 50, expiryTime = 365 * 24 * 3600, price = 90000, video = 12, DiamondPrice = 1200, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty, isVIP = false},
            new Armor(){index = 8, ID = "spiderman", name = GameLanguage.getText("CharacterSpidermanName"), resourcesImage = "armor_spiderman_image", animationImage = "Spiderman Animation Image", SkillDescription = GameLanguage.getText("CharacterSpidermanSkill"), boostHealth = 60, expiryTime = 365 * 24 * 3600, price = 130000, video = 15, DiamondPrice = 0, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty},
            new Armor(){index = 9, ID = "ironman", name = GameLanguage.getText("CharacterIronmanName"), resourcesImage =   "armor_ironman_image", animationImage  = "Ironman Animation Image", SkillDescription = GameLanguage.getText("CharacterIronmanSkill"), boostHealth = 70, expiryTime = 365 * 24 * 3600, price = 190000, video = 20, DiamondPrice = 0, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty, isVIP = false},
            new Armor(){index = 10, ID = "hulk", name = GameLanguage.getText("CharacterHulkName"), resourcesImage =       "armor_hulk_image", animationImage      = "Hulk Animation Image", SkillDescription = GameLanguage.getText("CharacterHulkSkill"), boostHealth = 80, expiryTime = 365 * 24 * 3600, price = 200000, video = 20, DiamondPrice = 0, IAP = "0.00 $", IAPSale = 0, Saled_IAP = string.Empty},
        };
        }
        return list;
    }

    /// <summary>
    /// Trial state lives only in static memory, so it resets when the app restarts.
    /// </summary>
    private static int TrialWeaponID = -1;
    private static bool inTrial = false;

    public static int getWeaponTrial()
    {
        return TrialWeaponID;
    }

    /// <summary>
    /// A negative ID clears the trial flag at once.
    /// </summary>
    public static void setWeaponTrial(int weaponID)
    {
        TrialWeaponID = weaponID;
        inTrial = TrialWeaponID >= 0;
    }

    /// <summary>
    /// Two calls end a trial. The first clears inTrial but keeps the ID readable through
    /// getWeaponTrial, and the second resets the ID to -1. After setWeaponTrial(3), one call leaves
    /// 3 and inactive, and the next leaves -1.
    /// </summary>
    public static void UpdateWeaponTrial()
    {
        if (inTrial)
        {
            inTrial = false;
        } else
        {
            TrialWeaponID = -1;
        }
    }

    /// <summary>
    /// Uses the same 11-entry minimum as getArmorsInformation, so a short list is never saved over
    /// a full one.
    /// </summary>
    public static void updateArmorsInformation(Armor[] list)
    {
        if (list == null || list.Length < 11)
        {
            return;
        }
        PlayerPrefs.SetString(armorsInformationKey, JsonUtility.ToJson(new JsonArray<Armor> { items = list }));
        PlayerPrefs.Save();
    }
    /// <summary>
    /// One shop entry, serialized by JsonUtility for the saved table; the private fields _isVIP and
    /// _pref carry no SerializeField attribute, so they are not part of the JSON.
    /// </summary>
    [Serializable]
    public class Armor
    {
        public int index;
        public string ID;
        public string name;
        public string resourcesImage;
        public string animationImage;
        public string SkillDescription;
        public float boostHealth;
        public float expiryTime;
        public int price;
        public int DiamondPrice;
        /// <summary>
        /// Number of ad views needed to unlock.
        /// </summary>
        public int video;
        /// <summary>
        /// Display price string; its digits also decide the buy-button layout in UpdateUI.
        /// </summary>
        public string IAP;
        public string Saled_IAP;
        /// <summary>
        /// Sale percentage; UpdateUI treats 0 and 100 as no sale.
        /// </summary>
        public float IAPSale;

        private bool _isVIP;
        /// <summary>
        /// True only when the entry is flagged VIP and online mode is on.
        /// </summary>
        public bool isVIP {
            get
            {
                bool IsOnlinemode = OnlineModePref.isOnlineMode.getValue();
                return _isVIP && IsOnlinemode;
            }
            set
            {
                _isVIP = value;
            }
        }

        private ArmorPref _pref;
        /// <summary>
        /// Created lazily with the key ID + "pref", so entries with the same ID share purchase and
        /// ad records.
        /// </summary>
        public ArmorPref pref
        {
            get
            {
                if (_pref == null)
                {
                    _pref = new ArmorPref(ID + "pref");
                }
                return _pref;
            }
        }

        /// <summary>
        /// Owned while the seconds since purchase stay below expiryTime, or, for a VIP entry, while
        /// the player is a VIP member. A never-bought entry reports a very large used time, above
        /// any one-year limit.
        /// </summary>
        public bool isHasBought()
        {
            return (pref.getUsedTime() < expiryTime)
                || (isVIP && GamePref.isVipMember.getValue());
        }

        public Sprite getImage()
        {
            return Resources.Load<Sprite>(resourcesImage);
        }
        public ShopCharacterAnimationImageController getAnimationImage(){
            return Resources.Load<ShopCharacterAnimationImageController>(animationImage);
        }
        public string getPrefabResourcesName()
        {
            // For example "Stickman_santa".
            return "Stickman_" + ID;
        }
        public StickmanArcherCharacter prefab()
        {
            return Resources.Load<StickmanArcherCharacter>(getPrefabResourcesName());

        }

        /// <summary>
        /// A server sale string containing anything other than '.', '$', '0' or spaces is used as
        /// is. Otherwise the sale price is computed from IAP and IAPSale: rounded to a whole price,
        /// kept below the old price, rounded to a multiple of 5 above 50 and shown ending in .99.
        /// SalePercentage is then recomputed from the result in steps of 5.
        /// </summary>
        public IAPSaleInfo getIAPInfo()
        {
            if(Saled_IAP != null && Saled_IAP.Trim().Length > 0 && Saled_IAP.Replace('.', ' ').Replace('$', ' ').Replace('0' ,' ').Trim().Length > 0)
            {
                return new IAPSaleInfo(){SalePercentage = IAPSale, OldPrice = IAP, SalePrice = Saled_IAP}; 
            }
            

            // p is the share of the old price to pay; an IAP that does not parse leaves oldIAP at
            // 0.
            float p = Mathf.Clamp(100 - IAPSale, 0, 100);
            float oldIAP = 0;
            float.TryParse(IAP, out oldIAP);
            
            string newIAP = IAP;
            float salePercentage = 0;
            // At the clamp ends IAP is returned unchanged: an IAPSale of 100 or more gives
            // SalePercentage 0, one of 0 or less gives 100, and UpdateUI shows neither as a sale.
            if(p == 0)
            {
                salePercentage = 0;
                newIAP = IAP;
            }else if(p == 100)
            {
                salePercentage = 100;
                newIAP = IAP;
            }else
            {
                // Example: IAP "10" with IAPSale 30 gives p 70 and a price of 7; the percentage
                // rounds to 70, so SalePercentage is 30 and SalePrice "6.99".
                float newIAP_f = oldIAP * (p / 100f);
                float newIAP_f_r = Mathf.Round(newIAP_f);

                // If rounding brought the sale price back to the old price, compared to the
                // nearest half, it becomes one below the rounded old price; a result of 0 is then
                // raised to 1.
                if(Mathf.RoundToInt(newIAP_f_r*2) == Mathf.RoundToInt(oldIAP*2))
                {
                    newIAP_f_r = Mathf.RoundToInt(oldIAP) - 1;
                }
                if(newIAP_f_r == 0)
                {
                    newIAP_f_r = 1;
                }

                // Example: IAP "100" with IAPSale 33 gives 67, rounded to 65; the percentage is
                // 65, so SalePercentage is 35 and SalePrice "64.99".
                if(newIAP_f_r > 50)
                {
                    newIAP_f_r = Mathf.RoundToInt(newIAP_f_r / 5) * 5;
                }

                int iap_new_f_p = Mathf.RoundToInt(newIAP_f_r / oldIAP * 100);
                int iap_new_f_p_5 = Mathf.RoundToInt(iap_new_f_p / 5f) * 5;
                
                // Whole prices are shown 0.01 below the whole value.
                if(newIAP_f_r % 1 == 0)
                {
                    newIAP_f_r = newIAP_f_r - 0.01f; 
                }

                salePercentage = Mathf.Clamp(100 - iap_new_f_p_5, 0, 100);
                newIAP = newIAP_f_r.ToString();
            }
            
            return new IAPSaleInfo(){SalePercentage = salePercentage, OldPrice = IAP, SalePrice = newIAP}; 
        }
    }

    /// <summary>
    /// Result of getIAPInfo; OldPrice and SalePrice are display strings.
    /// </summary>
    public class IAPSaleInfo
    {
        public float SalePercentage;
        public string OldPrice;
        public string SalePrice;
    }

    /// <summary>
    /// Per-armor PlayerPrefs records under one key: the purchase time under the key itself, watched
    /// ads under key_ads and the trial count under key_trial.
    /// </summary>
    [Serializable]
    public class ArmorPref
    {
        private string key;
        public ArmorPref(string key)
        {
            this.key = key;
        }

        public int getAds()
        {
            return PlayerPrefs.GetInt(key + "_ads", 0);
        }
        public void addAds(int add)
        {
            PlayerPrefs.SetInt(key + "_ads", getAds() + add);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Stored purchase time in seconds; -0.001 when never bought, from the default "-1".
        /// </summary>
        public float getBuyTime()
        {
            System.DateTime currentDate = System.DateTime.Now;
            long elapsedTicks = currentDate.Ticks / System.TimeSpan.TicksPerMillisecond;
            return (long.Parse(PlayerPrefs.GetString(key, "-1")))/1000f;
        }
        /// <summary>
        /// Seconds since purchase in local time. When never bought, the "-1" default makes this the
        /// whole time since DateTime's epoch, far past one year. A stored time later than now
        /// returns long.MaxValue, so the armor counts as not owned.
        /// </summary>
        public float getUsedTime()
        {
            System.DateTime currentDate = System.DateTime.Now;
            long elapsedTicks = currentDate.Ticks / System.TimeSpan.TicksPerMillisecond;
            long usedTime = elapsedTicks - long.Parse(PlayerPrefs.GetString(key, "-1"));
            if (usedTime < 0)
            {
                return long.MaxValue;
            }
            return usedTime/1000f;
        }
        public int getTrialTimes()
        {
            return PlayerPrefs.GetInt(key + "_trial", 0);
        }

        public void setTrialTimes(int times)
        {
            PlayerPrefs.SetInt(key + "_trial", times);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Saves the current local time in milliseconds as a string; buying again restarts the
        /// expiry window.
        /// </summary>
        public void buy()
        {
            System.DateTime currentDate = System.DateTime.Now;
            long elapsedTicks = currentDate.Ticks / System.TimeSpan.TicksPerMillisecond;
            PlayerPrefs.SetString(key, elapsedTicks.ToString());
            PlayerPrefs.Save();
        }
    }
}
