/*
 * Drives one chest offer in the shop. ChestID picks an entry of ShopChestList.chests, and that
 * entry's image, diamond price and rewards are written to the labels each time the object is
 * enabled. A click buys the chest with diamonds when the balance covers the price; otherwise it
 * raises the not-enough-diamonds prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopChestItemController : MonoBehaviour
{
	public int ChestID;
	public Image Image;
	public Text Price;
	public Text RewardCoin;
	public Text RewardChampion;

	// Use this for initialization
	void Start()
	{

	}

	void OnEnable()
	{
		// ChestID must be a valid index into ShopChestList.chests, which is 0 to 2 with the
		// built-in list.
		var chest = ShopChestList.chests[ChestID];

		this.Image.sprite = chest.getImage();
		Price.text = chest.price.ToString();
		RewardCoin.text = "+" + chest.RewardCoin + " " + GameLanguage.getText("ShopCoinItemName");
		RewardChampion.text = "+" + chest.RewardChampion + "% " + GameLanguage.getText("ShopChestRandomCharacter");
	}

	public void ButtonClick()
	{
		var chest = ShopChestList.chests[ChestID];
		// Example: a price of 100 with 150 diamonds leaves 50 after the deduction; with 90
		// diamonds nothing is spent.
		if (GamePref.getDiamond() >= chest.price)
		{
			GamePref.addDiamond(-chest.price);
			chest.addNumber(1);
			chest.Open();
			DiamondController.UpdateUIAll();
			ShopCoinController.ItemBuySound();
		}
		else
		{
			// mua kim cuong
			DiamondController.NotEnoughDiamondAll();
		}
	}
}
