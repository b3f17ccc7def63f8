/*
 * On Awake, goes to the select-mode scene when no paired online information is present.
 */
using UnityEngine;

public class LoadInitializedValue : MonoBehaviour
{
	void Awake ()
    {
        if(OnlineLoadingCommunicate.pairedInformation == null)
        {
            OnlineSceneManager.loadSelectMode();
        }
	}
}
