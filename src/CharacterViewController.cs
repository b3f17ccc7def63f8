/*
 * Shows one character entry from the shop armor list. On wake it creates an animation image for
 * every armor under AnimationImage; SetView then shows only the chosen one and refreshes the
 * labels and buttons. UpdateUI reads the armor's name, coin, diamond and in-app prices, ad
 * progress, skill text and health boost, then decides which purchase buttons appear and where they
 * sit. Armor the player already owns is equipped right away through equip, which writes to the
 * single-player slot or to the left or right two-player slot, depending on
 * SelectCharacterController state. The index into ShopArmorList.armors serves as the armor ID
 * everywhere.
 */
using System;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterViewController : MonoBehaviour
{
    public Text title;
    public RectTransform AnimationImage;
    public  Text price;
    public Text DiamondPrice;
    public Text OldPricePurchase;
    public Text PricePurchase;
    public  Text Skill;
    public  Text healthPercentage;
    public Transform infoGroup;
    public Text videoAdsCount;
    public RectTransform buyButton;
    public RectTransform buyPurchaseButton;
    public RectTransform buyAdsButton;
    public RectTransform buyDiamondButton;
    public RectTransform VIPButton;
    public Transform playButton;
    public Transform trialButton;
    
    /// <summary>
    /// Holds one instance per entry of ShopArmorList.armors, in the same order, so an armor ID
    /// indexes both arrays.
    /// </summary>
    ShopCharacterAnimationImageController[] CharactersImage;
    /// <summary>
    /// Starts at -1 so the first SetView call with any valid ID, including 0, refreshes the view.
    /// </summary>
    private int LastArmorID = -1;
    private ShopCharacterAnimationImageController AnimationImageController;

    private void Awake()
    {
        CharactersImage = new ShopCharacterAnimationImageController[ShopArmorList.armors.Length];
        for (int i = 0; i < CharactersImage.Length; i++)
        {
            ShopCharacterAnimationImageController animationprefab = ShopArmorList.armors[i].getAnimationImage();
            
            // Passing false keeps the prefab's local layout when it is parented under
            // AnimationImage, instead of preserving its world position.
            CharactersImage[i] = Instantiate(animationprefab, AnimationImage.transform, false);
                
            CharactersImage[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0); 
        }
        
    }

    void Start()
    {   
    }

   
    public  void SetView(int ArmorID)
    {
        // A repeated call with the current ID does nothing, so after a purchase UpdateUI must be
        // called directly to refresh the buttons.
        if (LastArmorID != ArmorID)
        {
            LastArmorID = ArmorID;
            for (int i = 0; i < CharactersImage.Length; i++)
            {
               // Only the image at ArmorID stays active; an ID outside the range hides all of
               // them.
               CharactersImage[i].gameObject.SetActive(i == ArmorID);
               UpdateUI(ArmorID);
            }
           
        }
    }

    public void UpdateUI(int ArmorID)
    {
        var armod = ShopArmorList.armors[ArmorID];
        title.text =  armod.name.ToUpper();
        price.text = armod.price.ToString();
        DiamondPrice.text = armod.DiamondPrice.ToString();
        // A sale value of 0 and a value of 100 are both treated as no sale.
        if (armod.IAPSale != 0 &&armod.IAPSale != 100)
        {
            ShopArmorList.IAPSaleInfo  IAPSaleArmod = armod.getIAPInfo();
            // During a sale the old price is shown and the new price moves down 21 units to sit
            // below it; in every other case the single price returns to the centre.
            if (IAPSaleArmod.SalePercentage != 0 && IAPSaleArmod.SalePercentage != 100)
            {
                OldPricePurchase.text = armod.IAP;
                PricePurchase.text =  IAPSaleArmod.SalePrice;
                OldPricePurchase.gameObject.SetActive(true);
                PricePurchase.GetComponent<RectTransform>().anchoredPosition =new Vector3(0, -21, 0);
            }
            else
            {
                OldPricePurchase.gameObject.SetActive(false);
                PricePurchase.text =armod.IAP;
                PricePurchase.GetComponent<RectTransform>().anchoredPosition =new Vector3(0, 0, 0);
            }
          
        }
        else
        {
            OldPricePurchase.gameObject.SetActive(false);
            PricePurchase.text =armod.IAP;
            PricePurchase.GetComponent<RectTransform>().anchoredPosition =new Vector3(0, 0, 0);
        }
       
        // Builds a rich-text label such as "(2/5)" from the stored ad count and the armor's
        // required video count, with the watched count coloured.
        videoAdsCount.text ="(<color=#FFDD18>"+armod.pref.getAds() +"</color>/"+armod.video+")";
        Skill.text =  (armod.SkillDescription);
        // boostHealth is added to a base of 100 and rounded, so a boost of 25.4 shows "125".
        healthPercentage.text = (Mathf.RoundToInt( 100f + (armod.boostHealth) )).ToString();

        // For owned armor, every buy option and the trial are hidden, the armor is equipped and
        // play is shown.
        if (armod.isHasBought())
        {
            print("===>>>1");
            buyButton.gameObject.SetActive(false);
            buyDiamondButton.gameObject.SetActive(false);
            buyPurchaseButton.gameObject.SetActive(false);
            buyAdsButton.gameObject.SetActive(false);
            trialButton.gameObject.SetActive(false);
            equip(ArmorID);
            playButton.gameObject.SetActive(true);
            VIPButton.gameObject.SetActive(false);

        }
        else
        {
            // Armor that is VIP-only and not yet owned shows only the VIP button.
            if (armod.isVIP)
            {
                print("===>>>2");
                buyButton.gameObject.SetActive(false);
                buyDiamondButton.gameObject.SetActive(false);
                buyPurchaseButton.gameObject.SetActive(false);
                buyAdsButton.gameObject.SetActive(false);
                VIPButton.gameObject.SetActive(true);
                trialButton.gameObject.SetActive(false);
                playButton.gameObject.SetActive(false);
                
            }
            else
            {
                print("===>>>3");
                // A coin price above zero shows the coin button; otherwise the diamond button
                // takes its place.
                buyButton.gameObject.SetActive(armod.price>0);
                buyDiamondButton.gameObject.SetActive(armod.price<=0);
                buyPurchaseButton.gameObject.SetActive(true);
                buyAdsButton.gameObject.SetActive(true);

                // The layout mirrors around buyButton's x: a button on the left uses -|x| and one
                // on the right uses |x|. With video ads, the ads button goes left, coin or diamond
                // goes right, and in-app purchase is hidden.
                if (armod.video > 0)
                {
                    buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyPurchaseButton.gameObject.SetActive(false);
                }
                else if (int.Parse(Regex.Replace(armod.IAP, "[^a-zA-Z0-9]", string.Empty)) != 0)
                {
                    buyButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyDiamondButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyPurchaseButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyAdsButton.gameObject.SetActive(false);
                }
                else
                {
                    // With no ads and a zero in-app price, ads sits on the left and purchase on
                    // the right, and coin and diamond are hidden.
                    buyAdsButton.anchoredPosition = new Vector2(-Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyPurchaseButton.anchoredPosition = new Vector2(Mathf.Abs(buyButton.anchoredPosition.x), buyButton.anchoredPosition.y);
                    buyButton.gameObject.SetActive(false);
                    buyDiamondButton.gameObject.SetActive(false);
                }
                // The trial is offered only in single-player mode.
                trialButton.gameObject.SetActive(SelectCharacterController.SinglePlayer);   
                playButton.gameObject.SetActive(false);
                VIPButton.gameObject.SetActive(false);
            }
        }
        
    }

    
    /// <summary>
    /// In two-player mode, a TwoPlayerSelectState of 0 writes the left slot and any other value
    /// writes the right slot.
    /// </summary>
    public void equip(int Index)
    {
        
        if (SelectCharacterController.SinglePlayer)
        {
            ShopArmorList.setCurrentArmor(Index);
        }
        else
        {
            if (SelectCharacterController.TwoPlayerSelectState == 0)
            {
                ShopArmorList.TwoPlayerArmorLeft.setValue(Index);
            }
            else
            {
                ShopArmorList.TwoPlayerArmorRight.setValue(Index);
            }
        }
    }
}
