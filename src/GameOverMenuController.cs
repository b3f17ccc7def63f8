/*
 * Fills and shows the end-of-round results screen in one of two modes: setValueLvL for level play
 * and setValue for score play. Each fills the score, best and coin labels, plays the win or lose
 * clip and may show the firework. Each also stores the coin reward in rewardedCoin, which
 * DuplicateCoin can pay once more after a successful rewarded video. UpdateDuplicateCoinUI hides
 * the x2 button once nothing is left to double. Both setters call gameObject.SetActive(true)
 * before PlayOneShot, so Awake has created the AudioSource even when the menu starts inactive.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameOverMenuController : MonoBehaviour
{
	private AudioSource audioSource;
	private AudioClip win;
	private AudioClip lose;
	public RectTransform TitleTransform, ParamTranform, X2Tranform, ButtonsTransform;
	private int rewardedCoin;
	private float FirstPlayCoin;
	/// <summary>
	/// A clip missing from Resources leaves its field null.
	/// </summary>
	void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource> ();
		audioSource.volume = 1f;
		win = Resources.Load<AudioClip> ("win");
		lose = Resources.Load<AudioClip> ("thua");
	}
	void Start()
	{
		SalePopupShowDelay delay = gameObject.AddComponent<SalePopupShowDelay> ();
		delay.delay = 0f;
		RateMeController.showRateMe ();
		BuyArmorNotificationController.ShowEnoughCoinNotification ();
	}
	public static Vector2 hehe = new Vector2(0f,0f);
	/// <summary>
	/// Level mode: a loss sets coin to 0 before it is stored, so rewardedCoin is 0 and the x2
	/// button is hidden. For example, a win with 120 coins adds 120 to GamePref, shows "120" and
	/// keeps x2 available.
	/// </summary>
	public void setValueLvL(int KILL, int HeadShoot, int coin)
	{
		// FindObjectOfType finds only active objects, so a PlayingSceneController must be active
		// here or the next line throws.
		PlayingSceneController playingSceneController = FindObjectOfType<PlayingSceneController> ();
		playingSceneController.gameObject.SetActive (false);
		if (LvLManager.Win == false) {
			coin = 0;
		}
		UnityEngine.UI.Text scoreLabel = transform.Find ("Param/Score/Text").GetComponent <UnityEngine.UI.Text> ();
		UnityEngine.UI.Text bestLabel = transform.Find ("Param/Best/Text").GetComponent <UnityEngine.UI.Text> ();
		scoreLabel.text = "击杀";
		bestLabel.text = "爆头";
		FirstPlayCoin = 0f;
		rewardedCoin = coin;
		GamePref.addCoin (rewardedCoin);
		CoinController.UpdateUIAll ();
		gameObject.SetActive (true);
		UnityEngine.UI.Text scoreValue = transform.Find ("Param/Score/Value").GetComponent <UnityEngine.UI.Text> ();
		UnityEngine.UI.Text bestValue = transform.Find ("Param/Best/Value").GetComponent <UnityEngine.UI.Text> ();
		UnityEngine.UI.Text coinValue = transform.Find ("Param/Coin/Value").GetComponentInChildren <UnityEngine.UI.Text> ();
		scoreValue.text = KILL.ToString ();
		bestValue.text = HeadShoot.ToString ();
		coinValue.text = coin.ToString ();
		Transform firework = transform.Find ("Firework");
		if(LvLManager.Win)
		{
			TitleTransform.GetComponent < UnityEngine.UI.Text> ().text = "胜利";
			firework.gameObject.SetActive (true);
			LvLSelectManager.CurrentLvL ++;
			transform.Find ("Buttons/Next").gameObject.SetActive(true);
			// When the selected level is 300, the Next button that was just shown is hidden again.
			if(LvLSelectManager.SelectLvL == 300)
			{
				transform.Find ("Buttons/Next").gameObject.SetActive(false);
			}
		}
		else
		{
			TitleTransform.GetComponent < UnityEngine.UI.Text> ().text = "失败";
			transform.Find ("Buttons/Next").gameObject.SetActive(false);
		}
		audioSource.PlayOneShot(LvLManager.Win ? win : lose);
		UpdateDuplicateCoinUI ();
	}

	/// <summary>
	/// Score mode: the best label shows Mathf.Max(score, best). The win clip and firework need
	/// score strictly above best, so a tie plays the lose clip.
	/// </summary>
	public void setValue(int score, int best, int coin)
	{
		if(transform.Find("Buttons/Next") != null)
		{
			transform.Find ("Buttons/Next").gameObject.SetActive(false);
		}
		UnityEngine.UI.Text scoreLabel = transform.Find ("Param/Score/Text").GetComponent < UnityEngine.UI.Text> ();
		UnityEngine.UI.Text bestLabel = transform.Find ("Param/Best/Text").GetComponent <UnityEngine.UI.Text> ();
		scoreLabel.text = "分数";
		bestLabel.text = "最好";
		FirstPlayCoin = 0f;
		// The daily first-play bonus is paid once per day through FirstPlayButtonController.Reward
		// and added to the shown total. For example, coin 50 plus a bonus of 100 shows "150".
		if (FirstPlayPref.isTodayRewarded () == false) {
			FirstPlayCoin = FirstPlayButtonController.rewardCoin;
			FirstPlayButtonController.Reward ();
		}
		// Only the base coin is kept for doubling; the first-play bonus is not.
		rewardedCoin = coin;
		gameObject.SetActive (true);
		UnityEngine.UI.Text scoreValue = transform.Find ("Param/Score/Value").GetComponent <UnityEngine.UI.Text> ();
		UnityEngine.UI.Text bestValue = transform.Find ("Param/Best/Value").GetComponent <UnityEngine.UI.Text> ();
		UnityEngine.UI.Text coinValue = transform.Find ("Param/Coin/Value").GetComponentInChildren <UnityEngine.UI.Text> ();
		scoreValue.text = score.ToString ();
		bestValue.text = Mathf.Max(score, best).ToString ();
		coinValue.text = (coin + FirstPlayCoin).ToString ();
		Transform firework = transform.Find ("Firework");
		audioSource.PlayOneShot (score <= best ? lose : win);
		if (score > best)
		{
			firework.gameObject.SetActive (true);
		}
		UpdateDuplicateCoinUI ();
	}
	/// <summary>
	/// The first callback does nothing. On success, rewardedCoin is added once more and the label
	/// shows it doubled plus the bonus (50 and 100 give "200"). It is then zeroed, so a later
	/// success adds nothing and the x2 button is hidden. On failure, nothing changes.
	/// </summary>
	public void DuplicateCoin()
	{
		GlobalFunction.itemVideoRewardAds (()=>
			{
			}, 
			(bool success) => {
				if(success)
				{
					if(rewardedCoin > 0)
					{
						GamePref.addCoin (rewardedCoin);
						CoinController.UpdateUIAll ();
						UnityEngine.UI.Text coinValue = transform.Find ("Param/Coin/Value").GetComponentInChildren <UnityEngine.UI.Text> ();
						coinValue.text = (rewardedCoin * 2 + FirstPlayCoin).ToString ();
						coinValue.color = UniversalFunc.parseColor("fdd800");
						rewardedCoin = 0;
					}
					UpdateDuplicateCoinUI ();
				}
			});
	}
	/// <summary>
	/// This only ever hides the button; showing it depends on its starting state.
	/// </summary>
	private void UpdateDuplicateCoinUI()
	{
		if (rewardedCoin <= 0) {
			X2Tranform.gameObject.SetActive (false);
		}
	}
	public void ShareButton()
	{
		GlobalFunction.onePlayerShareScore ();
	}
}
