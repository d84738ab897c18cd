/*
 * Checks the options that last beyond one session: the sound switches, the cloud profile kept at
 * quit, the signed-out social state, the rating panel and the quit panel. Tests that restart read
 * everything back through the new game's GameManager, because Restart hands back a fresh TestGame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SoundSwitchedOffIsAppliedAndSurvivesARestart()
    {
        var game = new TestGame();
        // Switching SFX off changes both the saved flag and the SoundController's effects source
        // straight away.
        game.Press("EventController2.SwitchSFX");
        Assert.False(GameManager.instance.gameData.sfx);
        Assert.False(SoundController.instance.sFX.enabled);
        game.Press("EventController3.ActiveQuitPanel");

        // The restart reads the stored settings back. SFX stays off, music was never touched, and
        // the option panel shows the off icon for SFX and the on icon for music.
        var again = game.Restart();
        Assert.False(GameManager.instance.gameData.sfx);
        Assert.True(GameManager.instance.gameData.music);
        Assert.False(SoundController.instance.sFX.enabled);
        again.Press("GameManager.ActiveOptionPanel");
        Assert.True(EventController2.instance.offSFX.activeSelf);
        Assert.False(EventController2.instance.onSFX.activeSelf);
        Assert.True(EventController2.instance.onMusic.activeSelf);
        again.NoErrors();
    }

    [Fact]
    public void ProfileSavedToTheCloudAtQuitReadsBackWithNameAndLevel()
    {
        var game = new TestGame();
        var data = GameManager.instance.gameData;
        data.myNickName = "Ace";
        data.expLevel = 7;
        string id = data.gameID;
        // The expected nickname comes from the game's own formatter, so the check does not depend
        // on how a name is laid out.
        string nickName = EventController.instance.FormatName(data.myName);

        // Nothing is saved by hand before the restart. The profile read back for this game ID must
        // still carry the name and level, and its active field must not read "Now".
        var again = game.Restart();
        again.Press("GameManager.GetAPlayerInfoOnCloudWithGameID", id);
        var back = GameManager.instance.tmpPlayerInfo;
        Assert.Equal(id, back.gameId);
        Assert.Equal("Ace", back.name);
        Assert.Equal(nickName, back.nickName);
        Assert.Equal(7, back.expLevel);
        Assert.NotEqual("Now", back.active);
        again.NoErrors();
    }

    [Fact]
    public void NobodySignsInToFacebookAndTheSettingsSaySo()
    {
        var game = new TestGame();
        game.Press("GameManager.LogInWithPermission");
        game.Press("GameManager.FacebookShare");
        game.Press("GameManager.FacebookInvite");
        game.Press("GameManager.FacebookGameRequest");
        Assert.False(GameManager.instance.gameData.LoggedWithFacebook);
        Assert.False(GameManager.instance.facebookLoginPanel.activeSelf);
        Assert.True(EventController3.instance.signInFacebookAvtSetting.activeSelf);
        Assert.Equal("Signed out to facebook", EventController3.instance.signToFacebook.text);
        game.NoErrors();
    }

    [Fact]
    public void OnlyAHighVoteGoesToTheStoreAndEndsTheVoting()
    {
        var game = new TestGame();
        var ec3 = EventController3.instance;
        game.Press("EventController3.InitVotePanel");
        // A low vote leads to the respond panel, and sending a response leaves vote5Star false.
        game.Press("EventController3.StarPress", 1);
        game.Press("EventController3.RateNowPress");
        Assert.True(ec3.sendRespondPanel.activeSelf);
        game.Press("EventController3.SendRespone");
        Assert.False(GameManager.instance.gameData.vote5Star);

        game.Press("EventController3.InitVotePanel");
        // Star 4 counts as a high vote: the store panel appears, and rating on the store opens the
        // store page, closes the vote panel and sets vote5Star.
        game.Press("EventController3.StarPress", 4);
        game.Press("EventController3.RateNowPress");
        Assert.True(ec3.rateOnStorePanel.activeSelf);
        game.Press("EventController3.RateOnStore");
        Assert.Equal("market://details?id=com.fensavo.tennismanager", Application.OpenedUrls.Last());
        Assert.False(ec3.votePanel.activeSelf);
        Assert.True(GameManager.instance.gameData.vote5Star);
        game.NoErrors();
    }

    [Fact]
    public void QuitPanelPausesUntilClosedAndQuitEndsTheGame()
    {
        var game = new TestGame();
        game.Press("EventController3.ActiveQuitPanel");
        // The open quit panel pauses the game by setting Time.timeScale to 0, and closing it sets
        // the scale back to 1.
        Assert.Equal(0, Time.timeScale);
        game.Press("EventController3.DeactiveQuitPanel");
        Assert.Equal(1, Time.timeScale);
        Assert.False(EventController3.instance.quitGamePanel.activeSelf);
        game.Press("EventController3.ActiveQuitPanel");
        game.Press("EventController3.QuitTheGame");
        Assert.True(Engine.QuitWasRequested);
        game.NoErrors();
    }
}
