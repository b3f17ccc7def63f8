/*
 * Freezes game time while the pause menu is active. When the menu is disabled, time is restored to
 * 1 and an ad request is sent through SDKManager.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	void OnDisable(){
		Time.timeScale = 1;
		SDKManager.GetInstance().AdShowRequest_Unity(4, 1, "");
	}
	void OnEnable(){
		Time.timeScale = 0;
	}
}
