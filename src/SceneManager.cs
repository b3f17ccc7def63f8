using UnityEngine.SceneManagement;

/// <summary>
/// The game's scene loads, by the names of the build's scenes. It hides Unity's SceneManager in
/// files that import UnityEngine.SceneManagement, so it also forwards LoadScene and
/// GetActiveScene to it.
/// </summary>
public static class SceneManager
{
    public const string StartMenuScene = "StartMenu";
    public const string SelectCharacterScene = "SelectCharacter";
    public const string SpinScene = "Spin";
    /// <summary>
    /// Endless mode; a trial match is played here too.
    /// </summary>
    public const string PlayingScene = "PlayingScene";

    /// <summary>
    /// The weapon tried in the match trialScene loads (WeaponPref uses it in place of the
    /// equipped one), -1 for none. Any other load through this class ends the trial; it is not
    /// saved, so a restart ends it too.
    /// </summary>
    public static int trialWeaponID = -1;

    public static void startMenu()
    {
        load(StartMenuScene);
    }

    public static void playingScene()
    {
        load(PlayingScene);
    }

    public static void SelectCharacter(bool singlePlayer = true)
    {
        SelectCharacterController.SinglePlayer = singlePlayer;
        load(SelectCharacterScene);
    }

    public static void spin()
    {
        load(SpinScene);
    }

    public static void resetCurrentScene()
    {
        load(GetActiveScene().name);
    }

    public static void freeMemory()
    {
        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    static void load(string sceneName)
    {
        trialWeaponID = -1;
        LoadScene(sceneName);
    }

    public static void LoadScene(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public static void LoadScene(int sceneBuildIndex)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneBuildIndex);
    }

    public static Scene GetActiveScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene();
    }

    /// <summary>
    /// One match in the playing scene with a weapon or an outfit the player may not own; 0, the
    /// starting weapon or outfit, means none is tried. The outfit trial is ShopArmorList's, which
    /// the playing scene ends after one match.
    /// </summary>
    public static void trialScene(int weaponID, int armorID)
    {
        if (armorID > 0)
        {
            ShopArmorList.setWeaponTrial(armorID);
        }
        load(PlayingScene);
        if (weaponID > 0)
        {
            trialWeaponID = weaponID;
        }
    }
}
