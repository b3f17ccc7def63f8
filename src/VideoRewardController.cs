/*
 * Offers a reward popup after a rewarded video: potentialVideoReward plays the ad if one is ready
 * and calls showVideoReward on success. That reuses or instantiates the single popup, rolls new
 * content and shows it. UpdateContent picks two items and a coin amount and holds them in items
 * and numberOfCoin until collectButton grants and clears them. Awake sets the static instance and
 * OnDestroy clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System;

public class VideoRewardController : MonoBehaviour
{
    public VideoRewardItemContentController item1;
    public VideoRewardItemContentController item2;
    public ItemInfo[] itemsInfo;
    public VideoRewardCoinContentController coinItem;
    public static VideoRewardController instance;

    private ItemInfo[] items;
    private int numberOfCoin;

    private void Awake()
    {
        instance = this;
    }

    public static void potentialVideoReward()
    {
        if (GlobalFunction.checkreadyvideoads())
        {
            GlobalFunction.itemVideoRewardAds
               (
                   () => { },
                   success => { if (success) { showVideoReward(); } }
                   );
        }
    }

    public static void showVideoReward()
    {
        if (instance == null)
        {
            instance = newVideoRewardView();
        }
        instance.UpdateContent();
        instance.GetComponent<Popup>().show();
    }

    private static VideoRewardController newVideoRewardView()
    {
        var prefab = Resources.Load<VideoRewardController>("VideoReward");
        // The popup is parented to the canvas with the highest sortingOrder, so it draws above the
        // others.
        VideoRewardController videoReward = GameObject.Instantiate(prefab, FindObjectsOfType<Canvas>().OrderBy(canvas => canvas.sortingOrder).LastOrDefault().transform, false);
        instance = videoReward;
        return videoReward;
    }

    public void UpdateContent()
    {
        foreach (ItemInfo itemInfo in itemsInfo)
        {
            // Range with int bounds excludes the upper one, giving 0 to 99; these random keys
            // shuffle the order below.
            itemInfo.subID = UnityEngine.Random.Range(0, 100);
            itemInfo.updateCurrentItemNumber();
        }

        // Prefers items the player holds fewer than 5 of, but falls back to every item so that two
        // can still be picked.
        IEnumerable<ItemInfo> candidates = itemsInfo.Where(itemInfo => itemInfo.paramCurrentItemNumber < 5);
        if (candidates.Count() < 2)
        {
            candidates = itemsInfo;
        }
        ItemInfo[] items = candidates.OrderBy(item => item.subID).ToArray();

        // A multiplier in [1,2] shared by all three rolls.
        float rate = UnityEngine.Random.Range(1f, 2f);

        ItemInfo item1 = items[0];
        ItemInfo item2 = items[1];

        float[] rateRandom = randomValue(3);
        // Lerp clamps each share times rate to [0,1], so item counts run from 1 to 3 and coins are
        // 100 or 200. For example, shares 0.5, 0.3 and 0.2 with rate 1.5 give 3 and 2 items and
        // 100 coins.
        int itemNumber1 = Mathf.CeilToInt(Mathf.Lerp(0.001f, 3, rateRandom[0] * rate));
        int itemNumber2 = Mathf.CeilToInt(Mathf.Lerp(0.001f, 3, rateRandom[1] * rate));
        int coinNumber = Mathf.CeilToInt(Mathf.Lerp(0.001f, 2, rateRandom[2] * rate)) * 100;

        item1.collectNumber = itemNumber1;
        item2.collectNumber = itemNumber2;
        this.items = new ItemInfo[] { item1, item2 };
        numberOfCoin = coinNumber;
        coinItem.setValue(numberOfCoin);

        this.item1.setValue(item1.collectNumber, item1.sprite);
        this.item2.setValue(item2.collectNumber, item2.sprite);
    }

    /// <summary>
    /// Returns length random shares that sum to 1: each is drawn in [0,1], then divided by their
    /// total.
    /// </summary>
    private float[] randomValue(int length)
    {
        float[] shares = new float[length];
        float total = 0;
        for (int i = 0; i < length; i += 1)
        {
            shares[i] = UnityEngine.Random.Range(0f, 1f);
            total += shares[i];
        }
        for (int i = 0; i < length; i += 1)
        {
            shares[i] = shares[i] / total;
        }
        return shares;
    }

    public void collectButton()
    {
        GetComponent<Popup>().hide();
        // Null means the reward was already collected or never rolled; clearing it below stops a
        // second grant.
        if (items == null)
        {
            return;
        }
        if (numberOfCoin > 0)
        {
            GamePref.addCoin(numberOfCoin);
            CoinController.UpdateUIAll(0, 0.6f);
        }
        foreach (ItemInfo item in items)
        {
            item.addItem();
        }
        items = null;
        numberOfCoin = 0;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// A serialized item entry whose name picks the ItemPref counter; any name other than health,
    /// super damage or shield counts as freeze. The runtime fields hold the sort key, the amount to
    /// grant and the current owned count.
    /// </summary>
    [Serializable]
    public class ItemInfo
    {
        public string name = null;
        public Sprite sprite = null;

        [NonSerialized]
        public int subID = 0;
        [NonSerialized]
        public int collectNumber = 0;

        [NonSerialized]
        public int paramCurrentItemNumber = 0;

        public void addItem()
        {
            // Zero or negative amounts grant nothing and skip the counter refresh.
            if (collectNumber <= 0)
            {
                return;
            }
            if (name.Equals("health"))
            {
                ItemPref.addHealthItem(collectNumber);
            }
            else if (name.Equals("super damage"))
            {
                ItemPref.addSuperDamageItem(collectNumber);
            }
            else if (name.Equals("shield"))
            {
                ItemPref.addShieldItem(collectNumber);
            }
            else
            {
                ItemPref.addFreezeItem(collectNumber);
            }
            // Refreshes every item counter in the scene to show the new totals.
            ItemNumberCountController[] controllers = FindObjectsOfType<ItemNumberCountController>();
            foreach (ItemNumberCountController controller in controllers)
            {
                controller.UpdateNumberCount();
            }
        }

        public void updateCurrentItemNumber()
        {
            if (name.Equals("health"))
            {
                paramCurrentItemNumber = ItemPref.getHealthItem();
            }
            else if (name.Equals("super damage"))
            {
                paramCurrentItemNumber = ItemPref.getSuperDamageItem();
            }
            else if (name.Equals("shield"))
            {
                paramCurrentItemNumber = ItemPref.getShieldItem();
            }
            else
            {
                paramCurrentItemNumber = ItemPref.getFreezeItem();
            }
        }
    }
}
