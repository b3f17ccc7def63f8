/*
 * Loads the online flow's scenes by name, with each method first calling the project's own
 * SceneManager.freeMemory. Unity's SceneManager is written fully qualified because the project's
 * SceneManager has the same name.
 */
using UnityEngine;

public static class OnlineSceneManager
{
    public static void loadSelectMode()
    {
        SceneManager.freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Select Play Mode");
    }

    public static void loadLoading()
    {
        SceneManager.freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
    }

    public static void loadCountdown()
    {
        SceneManager.freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Countdown");
    }

    public static void loadSurvival()
    {
        SceneManager.freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Survival");
    }
}
