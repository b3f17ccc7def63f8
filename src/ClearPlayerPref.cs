/*
 * Erases every saved PlayerPrefs key, reloads the active scene and then asks the application to
 * quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClearPlayerPref : MonoBehaviour
{
    public void clearPlayerPref()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Application.Quit();
    }
}
