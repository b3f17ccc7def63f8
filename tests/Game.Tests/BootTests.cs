/*
 * Checks that LoadScence loads its named scene only after its wait has passed in scaled time, and
 * that the boot scene's objects, the loader among them, go when it does.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void BootSceneLoadsItsNextSceneAfterItsWait()
    {
        var loader = Make<LoadScence>();
        Set(loader, "WaitTime", 2f);
        Set(loader, "ScenceName", "Menu");
        string loaded = null;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;

        // The wait is on scaled time: a zero time scale holds it back.
        Time.timeScale = 0f;
        Host.StepSeconds(5f);
        Time.timeScale = 1f;
        // 1.9 of the 2 seconds leaves it waiting; the next 0.2 crosses the wait.
        Host.StepSeconds(1.9f);
        Assert.Null(loaded);
        Host.StepSeconds(0.2f);
        Assert.Equal("Menu", loaded);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(loader == null);
    }
}
