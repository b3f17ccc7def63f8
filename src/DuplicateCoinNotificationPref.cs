/// <summary>
/// The coin package the double-coin offer is for: the first one never bought, whose first buy is
/// marked in the shop (ShopCoinFirstBuyController). -1 once every package was bought.
/// </summary>
public static class DuplicateCoinNotificationPref
{
    public static int getDuplicatePackage()
    {
        int count = ShopCoinPref.coinsInformation.items.Length;
        for (int i = 0; i < count; i++)
        {
            if (!ShopCoinFirstBuyController.isIDHadBought(i))
            {
                return i;
            }
        }
        return -1;
    }
}
