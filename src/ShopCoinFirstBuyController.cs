/*
 * Shows or hides each coin pack's "Buyfirsttime" badge and stores which packs have been bought at
 * least once. A pack index's flag is kept in PlayerPrefs under "firstbuy" plus the index.
 * UpdateView walks the packs under this object in child order, so child i reads flag i.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinFirstBuyController : MonoBehaviour
{
	static string shopcoinFirstBuyKey = "firstbuy";

	void Awake()
	{
        this.UpdateView();
    }

	public void UpdateView()
	{
        // The path is relative to this object, and each content child needs a
        // "Preview/Buyfirsttime" descendant.
        Transform Content = transform.Find("Panels/ShopCoinPanel/ScrollPanel/Content");
        for ( int i = 0 ; i < Content.childCount  ; i++ )
        {
            Transform title = Content.GetChild(i).Find("Preview/Buyfirsttime");
            if ( isIDHadBought(i) ) {
                title.gameObject.SetActive(false);
            }else{
                title.gameObject.SetActive(true);
            }
        }
	}

    public static void setIDHadBought ( int id )
    {
        PlayerPrefs.SetInt(shopcoinFirstBuyKey + id, 1);
        PlayerPrefs.Save();
    }

    public static bool isIDHadBought ( int id ){
        // Only a stored 1 counts as bought; unset keys read as 0.
        return PlayerPrefs.GetInt(shopcoinFirstBuyKey + id, 0) == 1;
    }
}
