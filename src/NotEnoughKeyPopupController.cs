/*
 * A popup that offers keys. It fades in over 0.3 s. Players can watch an ad for 3 keys or pay 200
 * diamonds for 5 keys, and GoToShop only hides the popup and logs. Hide runs its fade-out and
 * destroy only once, because ButtonClicked blocks any later call.
 */
using UnityEngine;

public class NotEnoughKeyPopupController : MonoBehaviour {

    public CanvasGroup UICanvasGroup;

    private bool ButtonClicked;

	void Start ()
    {
        UICanvasGroup.alpha = 0;
        TweenAction tweenAction = TweenAction.addTweenAction(gameObject, (value) =>
        {
            UICanvasGroup.alpha = value;
        }, new Vector2(0, 1), 0.3f, null).ignoreTimeScale(true);
    }
	
    public void GoToShop()
    {
        if (ButtonClicked)
        {
            return;
        }
        Hide();
        Debug.Log("Go to shop");
    }

    public void BuyAds()
    {
        int adsKey = 3;
        // Keys are added and the popup hides only when the ad callback reports success.
        GlobalFunction.itemVideoRewardAds(()=> { }, (success)=> {
            
            if (success)
            {
                PlayLifePref.AddFullKey(adsKey);
                PlayLifeViewController.UpdateUIAll(0, 0.6f);
                Hide();
            }
        });
    }

    public void BuyDiamond()
    {
        int priceDiamond = 200;
        int keyAmount = 5;
        // When diamonds are short, only the not-enough-diamond notice is shown, and the popup
        // stays open.
        if (GamePref.getDiamond() >= priceDiamond)
        {
            GamePref.addDiamond(-priceDiamond);
            PlayLifePref.AddFullKey(keyAmount);
            DiamondController.UpdateUIAll(0, 0.6f);
            PlayLifeViewController.UpdateUIAll(0, 0.6f);
            Hide();
        }
        else
        {
            DiamondController.NotEnoughDiamondAll();
        }
    }

    public void Hide()
    {
        if(ButtonClicked)
        {
            return;
        }
        ButtonClicked = true;
        UICanvasGroup.alpha = 0;
        TweenAction tweenAction = TweenAction.addTweenAction(gameObject, (value) =>
        {
            UICanvasGroup.alpha = value;
        }, new Vector2(1, 0), 0.3f, null).ignoreTimeScale(true);
        tweenAction.onFinish += () =>
        {
            Destroy(gameObject);
        };
    }

    public static NotEnoughKeyPopupController ShowPopup(Transform parent)
    {
        // Returns null when a popup already exists, so callers must handle null.
        if(GameObject.FindObjectOfType<NotEnoughKeyPopupController>() != null)
        {
            return null;
        }
            // Loads the "Not Enough Key" prefab from Resources and creates it under parent without
            // keeping world position.
            NotEnoughKeyPopupController controller = Resources.Load<NotEnoughKeyPopupController>("Not Enough Key");
        return Instantiate(controller, parent, false);
    }

    public static NotEnoughKeyPopupController ShowPopup()
    {
        return ShowPopup(FuncGO.topCanvas().transform);
    }
}
