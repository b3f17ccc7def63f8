/*
 * Runs the coin shop window. It shows one panel and tab at a time, pays out coin packs when a pack
 * button is touched, and plays the purchase sounds that other shop items use. A touched button's
 * sibling index selects both the pack in ShopCoinPref.coinsInformation and its first-buy flag, and
 * the same button is the start point of the coin animation. Unless ads have been removed,
 * GlobalFunction.showAds gets false while the window is enabled and true once it is disabled.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopCoinController : MonoBehaviour
{

	public UnityEngine.Transform coinIcon;
	/// <summary>
	/// Template for the flying coin; it is hidden in Start, and a copy is made for each purchase.
	/// </summary>
	public CollectedCoinController collectedCoinSimulate;

	private TextValueCountTo valueCount;
	/// <summary>
	/// Set by other code; when true, close reloads the current scene and clears the flag.
	/// </summary>
	[NonSerialized]
	public bool changedWeapon;
	/// <summary>
	/// Found on this same object in Start, and TouchButton needs it, so the component must sit
	/// beside this one.
	/// </summary>
	ShopCoinFirstBuyController firstbuyController;

	public ShopCoinPriceUpdate priceUpdate;

	public UnityEvent onCoinAdd = new UnityEvent();

	public AudioSource audioSource;
    public Transform[] Panels;
    public Button[] Tabs;

    public AudioClip MuaVang;

    /// <summary>
    /// Loaded from Resources on first use and kept for later calls.
    /// </summary>
    private static AudioClip MuaVatPhamAudio;

    // Use this for initialization
    void Start()
	{
		firstbuyController = GetComponent<ShopCoinFirstBuyController>();
		priceUpdate = GetComponentInChildren<ShopCoinPriceUpdate>(true);
        this.collectedCoinSimulate.gameObject.SetActive(false);
    }



	// Update is called once per frame
	void Update()
	{

	}

    public static void ItemBuySound()
    {
        if ( MuaVatPhamAudio == null ){
            MuaVatPhamAudio = Resources.Load<AudioClip>("mua vat pham");
        }
        SoundController.i.AudioSource.PlayOneShot(MuaVatPhamAudio);
    }

    public void BuyCoinSound()
    {
        // Sound "mua vàng"
        SoundController.i.AudioSource.PlayOneShot(MuaVang);
    }

    /// <summary>
    /// Set by TouchButton and read by addCoin for the animation start point, so addCoin expects a
    /// button to have been touched first.
    /// </summary>
    private Transform lastTouchButton;

    public void TouchButton ( Transform data )
    {
        lastTouchButton = data.transform;
	// The button's position among its siblings is the pack index, so the button order must match
	// the order of coinsInformation.items. Example: a first buy of the 3500-coin default pack pays
	// 7000.
	bool isFirstTimeBuyItem = !ShopCoinFirstBuyController.isIDHadBought(this.lastTouchButton.GetSiblingIndex());

        var coinItem        = ShopCoinPref.coinsInformation.items[this.lastTouchButton.GetSiblingIndex()];
        int numberOfCoin    = coinItem.coin;
        int adHaveMore      = coinItem.freecoin;
        // A pack's first buy pays double (the start screen's double-coin offer), and only once.
        if (isFirstTimeBuyItem)
        {
            numberOfCoin *= 2;
            ShopCoinFirstBuyController.setIDHadBought(this.lastTouchButton.GetSiblingIndex());
        }
        // The badges are refreshed after the flag is written, and the price labels after that.
        this.firstbuyController.UpdateView();

        this.priceUpdate.UpdatePrice();
        audioSource.Play();

        this.addCoin(numberOfCoin);
    }


	public void addCoin(int numberOfCOin)
	{
		GamePref.addCoin(numberOfCOin);

		bool achievement = ArchievementList.instance.addBuyCoinsAchievement(1);
        var coinController   = (FindObjectOfType(typeof(CoinController)) as CoinController);
        if (coinController != null)
		{
			coinController.updateUI();
		}
		CoinController.UpdateUIAll();

		// animation
		onCoinAdd.Invoke();
        // A copy of the hidden template is placed under this window and animated from the button's
        // Preview child toward coinIcon.
        CollectedCoinController coin = Instantiate(collectedCoinSimulate.transform, this.transform , false).GetComponent<CollectedCoinController>();
        Transform preview = this.lastTouchButton.Find ("Preview");
        coin.collectedCoinAnimation(coin.transform, preview, coinIcon, 1f, 0.5f, 1f, true);
    }

	public void close()
	{
        StartScreenNotificationController.ShowNotification(true);
		// A close within half a second of the last show is ignored, though the notification call
		// above has already run.
		if (Time.realtimeSinceStartup - lastShowTime < 0.5f)
		{
			return;
		}
		this.gameObject.SetActive(false);
		if (changedWeapon)
		{
			SceneManager.resetCurrentScene();
			changedWeapon = false;
		}
	}

    float lastShowTime;
    public void show( int id = 1 )
    {
        CoinController.UpdateUIAll();
        transform.SetAsLastSibling();
        // Turning the object off and on makes OnDisable and OnEnable run again even when the
        // window was already open.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);

        // Only panel id is active, and its tab is not interactable while every other tab can be
        // pressed. Tabs needs at least as many entries as Panels.
        for ( int i = 0 ; i < Panels.Length ; i++ )
        {
            if ( i == id ){
               this.Panels[i].gameObject.SetActive(true);
               this.Tabs[i].interactable = false;
            }else{
               this.Panels[i].gameObject.SetActive(false);
               this.Tabs[i].interactable = true;
            }
            
        }

		// Read by close to ignore calls during the next half second.
		lastShowTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Does the same panel and tab switch as show, without re-showing the window or resetting the
    /// close timer.
    /// </summary>
    public void switchTab( int id = 1 )
    {
        for ( int i = 0 ; i < Panels.Length ; i++ )
        {
            if ( i == id ){
               this.Panels[i].gameObject.SetActive(true);
               this.Tabs[i].interactable = false;
            }else{
               this.Panels[i].gameObject.SetActive(false);
               this.Tabs[i].interactable = true;
            }
            
        }
    }

    void OnEnable()
    {
        if (!RemoveAdsPref.IsAdRemoved())
        {
            GlobalFunction.showAds(false);
        }
    }

    void OnDisable()
    {
        if (!RemoveAdsPref.IsAdRemoved()){
            GlobalFunction.showAds(true);
        }
    }
}
