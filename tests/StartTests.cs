/*
 * Checks the first scene's timing. Scene 0 builds an AutoLoad0, and the splash scene's builder
 * must not have run after 0.9 s of engine time but must have run by 1.1 s, with no errors.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class StartTests
{
    [Fact]
    public void SceneZeroAsksForTheSplashAfterOneSecond()
    {
        Engine.Reset();
        bool splashBuilt = false;
        SceneManager.RegisterBuilder("start", 0, s => new GameObject("AutoLoad0").AddComponent<AutoLoad0>());
        SceneManager.RegisterBuilder("splash", 1, s => splashBuilt = true);
        Engine.RunOnMain(() => SceneManager.LoadSceneNow(0));
        Engine.RunSeconds(0.9f);
        Assert.False(splashBuilt);
        Engine.RunSeconds(0.2f);
        Assert.True(splashBuilt);
        Assert.Empty(Engine.Errors);
    }
}
