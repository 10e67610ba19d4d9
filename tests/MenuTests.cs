/*
 * Checks the "Main" scene's scripts (AdmobHelper, ChatHelper, LoadingHelper), starting from the
 * base class's fresh scene with empty PlayerPrefs. Sign-in and ad fill are steered by the
 * PLAY_GAMES_USER and ADMOB_NO_FILL variables that the stubs read, and coins are read from the
 * "Icons" pref.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    AdmobHelper Admob => Script<AdmobHelper>();

    [Fact]
    public void StartUnlocksWithAStoredNameOnly()
    {
        Assert.True(Admob.LoginPopUp.activeInHierarchy && Admob.FBButton.activeInHierarchy);
        Assert.False(Find<Button>("_obj1").interactable || Find<Button>("_obj2").interactable || Find<Button>("_obj3").interactable);

        PlayerPrefs.SetString("FBName", "Ann");
        // Reloading runs Start again, now with a stored name.
        Load("Main");
        Assert.Equal("Ann", Find<InputField>("NameInputFailed").text);
        Assert.True(Unlocked);
        Assert.False(Admob.LoginPopUp.activeInHierarchy || Admob.FBButton.activeInHierarchy);
    }

    [Fact]
    public void LoginGoogleUnlocksOnlyOnSuccess()
    {
        // The base constructor cleared PLAY_GAMES_USER, so the stub's sign-in gets an empty name
        // and reports failure.
        Admob.LoginGoogle();
        Assert.False(PlayerPrefs.HasKey("FBName") || Find<Button>("_obj1").interactable);
        Assert.False(Admob.LoadingMain.activeInHierarchy);

        Environment.SetEnvironmentVariable("PLAY_GAMES_USER", "Ann");
        Admob.LoginGoogle();
        Assert.Equal("Ann", PlayerPrefs.GetString("FBName"));
        Assert.Equal("Ann", Find<InputField>("NameInputFailed").text);
        Assert.True(Unlocked);
        Assert.False(Admob.LoginPopUp.activeInHierarchy || Admob.FBButton.activeInHierarchy || Admob.LoadingMain.activeInHierarchy);
    }

    [Fact]
    public void ShowVideoGrants250AVideoAndLoadsWhenUsedUp()
    {
        // Each video should add 250 (1000 to 1250 to 1500). The second call works only if a new ad
        // was loaded once the first was used up.
        PlayerPrefs.SetInt("Icons", 1000);
        Admob.ShowVideo();
        Assert.Equal(1250, Coins);
        Assert.True(Admob.Reward.activeInHierarchy);
        Assert.Equal("1250", Find<Text>("icon text").text);
        Assert.False(Admob.Loading.activeInHierarchy);

        Admob.ShowVideo();
        Assert.Equal(1500, Coins);
        Assert.False(Admob.Loading.activeInHierarchy);

        Admob.Hide();
        Assert.False(Admob.Reward.activeInHierarchy);
    }

    [Fact]
    public void NoFillHidesLoadingAndGrantsNothing()
    {
        // The variable is set after Start loaded its ad, so the first call still grants 250; the
        // second finds no ad loaded and grants nothing.
        Environment.SetEnvironmentVariable("ADMOB_NO_FILL", "1");
        Admob.ShowVideo(); // the ad that Start preloaded
        Admob.ShowVideo();
        Assert.False(Admob.Loading.activeInHierarchy);
        Assert.Equal(250, Coins);
    }

    [Fact]
    public void EscapeHidesLoading()
    {
        Admob.Loading.SetActive(true);
        // A pressed key lasts one frame, and Run(0) runs exactly that frame.
        PlayerLoop.Press(KeyCode.Escape);
        PlayerLoop.Run(0);
        Assert.False(Admob.Loading.activeInHierarchy);
    }

    [Fact]
    public void BlockUserStoresAtTheFirstFreeIndex()
    {
        // With no name typed, nothing is stored. With "User 0" to "User 2" taken, "Bob" is
        // expected at index 3 and the field is expected to be cleared.
        Script<ChatHelper>().BlockUser();
        Assert.False(PlayerPrefs.HasKey("User 0"));

        for (int n = 0; n < 3; n++)
            PlayerPrefs.SetString("User " + n, "Someone");
        Find<InputField>("Name block").text = "Bob";
        Script<ChatHelper>().BlockUser();
        Assert.Equal("Bob", PlayerPrefs.GetString("User 3"));
        Assert.Equal("", Find<InputField>("Name block").text);
    }

    [Fact]
    public void ReportEmailOpensTheMailtoLink()
    {
        Script<ChatHelper>().ReportEmail();
        // The whole link is compared, so any change to its subject, body or encoding fails the
        // test.
        Assert.Equal("mailto:report@support.example?subject=Objectionable%20Content&body=Hi%2C%0D%0APlease%20noted%20that%20there%20is%20Objectionable%20Content%20from%20user%20%3A", Application.openedURLs[^1]);
    }

    [Fact]
    public void ToMainLoadSceneRebuildsMainWhereOneVideoGrantsOnce()
    {
        var chat = Script<ChatHelper>();
        // Run(0) lets the rebuilt scene's scripts start. The stub's ad is one static instance that
        // outlives the scene, so one video must add 250 once, from 0 to 250.
        chat.ToMainLoadScene();
        PlayerLoop.Run(0);
        Assert.Equal("Main", Scene);
        Assert.NotSame(chat, Script<ChatHelper>());

        Script<AdmobHelper>().ShowVideo();
        Assert.Equal(250, Coins);
    }

    [Theory]
    [InlineData(false, "Game")]
    [InlineData(true, "Game Online")]
    public void StartCallerLoadsTheGameOnceTheBarIsFull(bool online, string scene)
    {
        Menue.IsOnline = online;
        Script<LoadingHelper>().StartCaller();
        // 2.5 seconds is not enough to leave "Main"; one more second is.
        PlayerLoop.Run(2.5);
        Assert.Equal("Main", Scene);
        PlayerLoop.Run(1);
        Assert.Equal(scene, Scene);
    }
}
