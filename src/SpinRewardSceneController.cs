using UnityEngine;

/// <summary>
/// Hides ads while this scene is open, unless ads are removed, and shows them again on destroy. The
/// back button runs a replaceable static action.
/// </summary>
public class SpinRewardSceneController : MonoBehaviour
{
    public static System.Action onBackButton = () =>
    {
        SceneManager.startMenu();
    };

    // Use this for initialization
    void Start()
    {
        if (!RemoveAdsPref.IsAdRemoved())
            GlobalFunction.showAds(false);
    }

    public void backButton()
    {
        onBackButton();
        // Restores the default after one use, so an override set by another screen applies to a
        // single back press.
        onBackButton = () =>
        {
            SceneManager.startMenu();
        };
    }

    void OnDestroy()
    {
        if (!RemoveAdsPref.IsAdRemoved())
            GlobalFunction.showAds(true);
    }
}
