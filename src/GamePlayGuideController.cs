/*
 * Runs the first-time tutorial as a single coroutine. The aiming, boom and item guides play in
 * that order, each only if its GuidePref flag is unset, and each must finish before the next
 * starts. A guide's onGuideCompleted listener sets its flag and a local bool, which the coroutine
 * polls every 0.1 s. The static inGuide is true while the object is active, and the object
 * disables itself when the sequence ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayGuideController : MonoBehaviour
{
	public AimingGuideController aimGuide;
	public BoomGuideController boomGuide;
	public SuperDamageGuideController superDamageGuide;
	public ItemPanelButton itemPanelButton;
	public Transform congratulationView;
	void Start () {
		StartCoroutine (startGuide ());
	}
	IEnumerator startGuide()
	{
		GamePlayGuideController.inGuide = false;
		yield return new WaitForSeconds (0.01f);
		yield return new WaitForEndOfFrame ();
		yield return new WaitForSeconds (0.01f);
		yield return new WaitForEndOfFrame ();
		bool hasGuided = false;
		GamePlayGuideController.inGuide = true;
		// The aiming guide needs weapon 0, the left-hand setting and the PlayingScene scene. If
		// either the weapon or the scene differs, it sets them and calls
		// SceneManager.playingScene, then waits a frame.
		if(GuidePref.isAimingGuided.getValue() == false)
		{
			if (WeaponPref.getCurrentActiveWeapon ().index != 0 || this.gameObject.scene.name.Equals("PlayingScene", StringComparison.OrdinalIgnoreCase) == false) {
				WeaponPref.weapons [0].setActive ();
				GamePref.setLeftHand (true);
				SceneManager.playingScene ();
				yield return new WaitForEndOfFrame ();
				yield return null;
			}
			hasGuided = true;
			bool stopAim = false;
			startAimingGuide (()=>{
				stopAim = true;
			});
			while(stopAim == false)
			{
				yield return new WaitForSeconds (0.1f);
			}
			yield return new WaitForSeconds (0.5f);
		}
		if(GuidePref.isBoomGuided.getValue() == false)
		{
			hasGuided = true;
			bool stopBoom = false;
			startBoomGuide (()=>{
				stopBoom = true;
			});
			while(stopBoom == false)
			{
				yield return new WaitForSeconds (0.1f);
			}
			// Waits 3 s if the player died during the boom guide, otherwise 1 s.
			yield return new WaitForSeconds (PlayingSceneController.instance.playerAlive == false ? 3f : 1f);
		}
		if(GuidePref.isItemGuided.getValue() == false)
		{
			hasGuided = true;
			bool stopItem = false;
			// The item panel is opened first so the super damage guide has its button on screen.
			itemPanelButton.showPanel();
			startSuperDamageGuide (()=>{
				stopItem = true;
			});
			while(stopItem == false)
			{
				yield return new WaitForSeconds (0.1f);
			}
			yield return new WaitForSeconds (0f);
		}
		// The congratulation view appears only if at least one guide ran; otherwise the object
		// just disables itself.
		if(hasGuided == true)
		{
			yield return new WaitForSeconds (0.8f);
			congratulationView.gameObject.SetActive (true);
			Debug.Log ("Done guide");
		}
		// Deactivating triggers OnDisable, which clears inGuide.
		this.gameObject.SetActive (false);
		yield break;
	}
	private void OnEnable()
	{
		inGuide = true;
	}
	private void OnDisable()
	{
		inGuide = false;
	}
	private void startAimingGuide(Action onComplete)
	{
		// Listeners are cleared first so repeated starts do not stack completion calls.
		aimGuide.onGuideCompleted.RemoveAllListeners ();
		aimGuide.onGuideCompleted.AddListener (() => {
			GuidePref.isAimingGuided.setValue(true);
			onComplete();
		});
		SingleActive (aimGuide.transform);
	}
	private void startBoomGuide(Action onComplete)
	{
		boomGuide.onGuideCompleted.RemoveAllListeners ();
		boomGuide.onGuideCompleted.AddListener (() => {
			GuidePref.isBoomGuided.setValue(true);
			onComplete();
		});
		SingleActive (boomGuide.transform);
	}
	private void startSuperDamageGuide(Action onComplete)
	{
		superDamageGuide.onGuideCompleted.RemoveAllListeners ();
		superDamageGuide.onGuideCompleted.AddListener (() => {
			GuidePref.isItemGuided.setValue(true);
			onComplete();
		});
		SingleActive (superDamageGuide.transform);
	}
	public static bool inGuide = false;
	/// <summary>
	/// Deactivates every sibling under the same parent and then activates the given guide, so only
	/// one guide is visible; the guide must have a parent.
	/// </summary>
	private void SingleActive(Transform transform)
	{
		foreach (Transform e in transform.parent) {
			if(e != transform)
			{
				e.gameObject.SetActive(false);
			}
		}
		transform.gameObject.SetActive (true);
	}
}
