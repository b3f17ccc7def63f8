/*
 * Runs the popup that opens a shop chest. The static OpenChest picks a chest, builds the popup and
 * ties the caller's callback to OnFullyClosed; if no chest is available, it calls the callback at
 * once. OpenButton uses up the chest, grants its coins and sometimes an unbought armor, reveals
 * the matching reward panel and starts the "Open" animation. CloseButton hides the popup.
 * Destroying the object raises OnFullyClosed and restores the background volume.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class OpenChestPopupController : MonoBehaviour
{

	public ShopChestList.Chest chest;
	public Image chestImage;
	public Text[]rewardedCoinTexts;
	public Image[]rewardWarriorImages;
	public Transform[]rewardedTransforms;
	public ParticleSystem ParticleSystem;
	public Transform OpenButtonTransform;
	public Transform ReceiveGiftButton;
	public AudioSource AudioSource;
	Animator _anim;
	Animator anim {get{
			if (_anim == null){
				_anim = GetComponent<Animator>();
			}
			return _anim;
		}}
	public Popup popup;

	bool volumeDown = false;
	/// <summary>
	/// Both reward panels start hidden, so only the one chosen in OpenButton appears.
	/// </summary>
	void Awake(){
		foreach(Transform rewardedTransform in rewardedTransforms)
		{
			rewardedTransform.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start()
	{
		chestImage.sprite = chest.getImage();
		OpenButtonTransform.gameObject.SetActive(true);
	}
	public void OpenButton(){
		OpenButtonTransform.gameObject.SetActive(false);
		chest.addNumber(-1);
		GamePref.addCoin(chest.RewardCoin);
		StartCoroutine(UniGOFunc.delayCoroutineRealtime(()=>{
			CoinController.UpdateUIAll(0,0.6f);
		},1.15f));
		StartCoroutine(UniGOFunc.delayCoroutineRealtime(()=>{
			RewardedSound();
		},0.7f));
		// Armor at index 0 is never a candidate.
		ShopArmorList.Armor[]shopArmors = ShopArmorList.armors.Where(armor=>!armor.isHasBought() && armor.index != 0).ToArray();
		bool isRewardedChampion = false;
		// RewardChampion acts as a percentage: with 25, a roll in 0 to 100 below 25 gives roughly
		// a one-in-four chance. With no unbought armor left, only coins are given.
		if(shopArmors.Length != 0 && UnityEngine.Random.Range(0f , 100f ) < chest.RewardChampion){
			isRewardedChampion = true;
			if(shopArmors!=null && shopArmors.Length != 0){
				ShopArmorList.Armor armor = shopArmors[UnityEngine.Random.Range(0,shopArmors.Length)];
				armor.pref.buy();
				// The award also equips the armor, found by its position in the full armor list.
				ShopArmorList.setCurrentArmor(ShopArmorList.armors.ToList().IndexOf(armor));
				ShopArmorItemController.UpdateUIAll();
				foreach(ShopCoinController shopCoinController in GameObject.FindObjectsOfType<ShopCoinController>()){
					shopCoinController.changedWeapon = true;
				}
				foreach(Image rewardWarriorImage in rewardWarriorImages){
					rewardWarriorImage.sprite = armor.getImage();
				}
			}
		}
		foreach(Text rewardedCoinText in rewardedCoinTexts){
			rewardedCoinText.text = chest.RewardCoin.ToString();
		}
		// Panel 1 shows the armor reward and panel 0 shows coins only.
		if(isRewardedChampion){
			rewardedTransforms[1].gameObject.SetActive(true);
		}else{
			rewardedTransforms[0].gameObject.SetActive(true);
		}
		anim.SetTrigger("Open");
	}
	public void OpenChestImage(){
		chestImage.sprite = chest.getImageOpen();
	}

	public void RewardedSound(){
		AudioSource.time = 0;
		AudioSource.Play();
		BackgroundAudioController.i.VolumeDown(true);
		// The flag records that the background music was lowered, so the end-of-clip timer or
		// OnDestroy restores it, whichever comes first.
		volumeDown = true;
		StartCoroutine(UniGOFunc.delayCoroutineRealtime(()=>{
			if(volumeDown){
				volumeDown = false;
				BackgroundAudioController.i.VolumeDown(false);
			}
		},AudioSource.clip.length));
	}
	public System.Action OnClose = ()=>{};
	void OnDestroy(){
		OnFullyClosed();
		if(volumeDown){
			volumeDown = false;
			BackgroundAudioController.i.VolumeDown(false);
		}
	}
	public System.Action OnFullyClosed = ()=>{};
	public void CloseButton(){
		popup.hide();
		OnClose();
	}
	/// <summary>
	/// Destroying the object runs OnDestroy, which is where OpenChest callers get their callback.
	/// </summary>
	public void ChestFullyClosed(){
		Destroy(this.gameObject);
	}
	public static void OpenChest(System.Action OnClose,ShopChestList.Chest chest = null){
		if(chest == null){
			chest = ShopChestList.getAvailableChest();
		}
		if(chest != null){
			var popup = UniGOFunc.InstantiatePopup<OpenChestPopupController>("Open Chest Popup");
			// The caller's callback runs when the popup object is destroyed, not when CloseButton
			// is pressed.
			popup.OnFullyClosed += ()=>{OnClose();};
			popup.chest = chest;
			popup.popup.show();
		}else{
			OnClose();
		}
	}
	public static bool IsAvailable(){
		return ShopChestList.getAvailableChest() != null;
	}
}
