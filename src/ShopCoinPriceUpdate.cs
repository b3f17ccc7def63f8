/*
 * Fills the coin pack buttons under items with amounts, best-price and most-popular badges, and
 * price text taken from ShopCoinPref.coinsInformation. UpdatePrice draws the views once and
 * subscribes one handler per pack to ShopCoinPref.onCoinValueChanged, so the views redraw when
 * server values arrive. The previous handlers are removed first, and again when this object is
 * destroyed. Each frame, the buy text of the first three packs is replaced by that pack's
 * AdsManager ad time followed by its price.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinPriceUpdate : MonoBehaviour
{
    private AdsManager adsManager;
    private Text adsTime;
    public Transform items;

    void Start()
    {
        adsManager = FindObjectOfType<AdsManager>();
        UpdatePrice();
    }

    void Update () {
		UpdateADsTime();
	}

	public void UpdateADsTime()
	{
		for (int i = 0; i < items.childCount; i++)
		{
			// The loop stops at the first inactive child, so packs after it are not updated even
			// if they are active.
			if (!items.GetChild(i).gameObject.activeInHierarchy)
			{
				return;
			}
			
			GlobalCoinFunction.ShopCoinItem ShopCoinItem = ShopCoinPref.coinsInformation.items[i];

			Transform t = items.GetChild(i);
			adsTime = t.Find("Preview/Buy/Text").GetComponent<Text>();

			// Only children 0 to 2 have an ad-time product name; later packs keep the text that
			// UpdatePrice wrote.
			if (i == 0)
			{
				adsTime.text = adsManager.GetADsTime("Coins_3500") + " / " + ShopCoinItem.price;
			}
			else if (i == 1)
			{
				adsTime.text = adsManager.GetADsTime("Coins_11000") + " / " + ShopCoinItem.price;
			}
			else if (i == 2)
			{
				adsTime.text = adsManager.GetADsTime("Coins_19000") + " / " + ShopCoinItem.price;
			}
		}
	}

	private List<System.Action> coinValueHandlers = new List<System.Action>();

	/// <summary>
	/// The price event is static: this object's handlers go with it, and with each new update.
	/// </summary>
	void OnDestroy()
	{
		foreach (System.Action handler in coinValueHandlers)
			ShopCoinPref.onCoinValueChanged -= handler;
		coinValueHandlers.Clear();
	}

	public void UpdatePrice()
	{
		// Unsubscribes the handlers from the last call, so repeated calls don't stack handlers on
		// the static event.
		OnDestroy();
		for (int i = 0; i < items.childCount; i++)
		{
			if (!items.GetChild(i).gameObject.activeInHierarchy)
			{
				return;
			}

			Transform t = items.GetChild(i);
			int index = t.GetSiblingIndex();
			GlobalCoinFunction.ShopCoinItem ShopCoinItem = ShopCoinPref.coinsInformation.items[index];
			Text coin = t.Find("Preview/NumberOfCoin").GetComponentInChildren<Text>();
			Text BonusCoin = t.Find("Preview/Bonus Coin").GetComponentInChildren<Text>();
			Text price = t.Find("Preview/Buy/Text").GetComponent<Text>();

			if ( ShopCoinPref.coinsInformation.BestPriceIndex == index )
			{
				t.Find("Preview/Best Price").gameObject.SetActive(true);
			}
			else t.Find("Preview/Best Price").gameObject.SetActive(false);

			if ( ShopCoinPref.coinsInformation.MostPopularIndex == index )
			{
				t.Find("Preview/Most Popular").gameObject.SetActive(true);
			}
			else t.Find("Preview/Most Popular").gameObject.SetActive(false);

            // Hidden on every redraw, whatever the first-buy flags say.
            t.Find("Preview/Buyfirsttime").gameObject.SetActive(false);

			// calculate value for coin 
            int numberOfCoin    = ShopCoinItem.coin;
			coin.text = numberOfCoin + " 金币";
            BonusCoin.text = string.Empty;

			// The handler captures this pass's labels and pack values. Unity's null checks skip
			// the write once this object or its labels have been destroyed.
			System.Action handler = delegate
			{

				if (this != null && coin != null && price != null )
				{
					coin.text = numberOfCoin + " 金币";
					BonusCoin.text = string.Empty;
					price.text = ShopCoinItem.price;
				}
			};
			coinValueHandlers.Add(handler);
			ShopCoinPref.onCoinValueChanged += handler;
		}
	}
}
