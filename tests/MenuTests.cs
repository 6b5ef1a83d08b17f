/*
 * Checks the menu and progress jobs: ad setup, saving and loading the next world, cloud sign-in
 * with load and save, and fetching news. Each test gets its own NewsServer, which answers on a
 * loopback port that the WWW_HOSTS setting points to. The test sets the server's version and news
 * bodies before loading the Main Menu, so the first frames fetch them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu and progress jobs, with the news served from this machine.</summary>
public sealed class MenuTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so every test gets its
    /// own listener and port.
    /// </summary>
    private readonly NewsServer server = new NewsServer();

    public void Dispose() => server.Dispose();

    [Fact]
    public void AdsStartUpInitialisesAdsAndRemovesItself()
    {
        // The game id is cleared first, so the assertion sees the value set by this load.
        Advertisement.gameId = null;
        Play.Scene("Main Menu");
        Assert.Equal("YOUR_GAME_ID", Advertisement.gameId);
        Assert.Null(GameObject.Find("Advertisemental Activation"));
    }

    /// <summary>
    /// W3L10 ends world 3, so it saves 30 and loads W4L1. W9L10 saves nothing (0) and stays where
    /// it is.
    /// </summary>
    [Theory]
    [InlineData("W3L10", "W4L1", 30)]
    [InlineData("W9L10", "W9L10", 0)]
    public void OnlyTheEndOfWorlds1To8SavesTheNextWorldAndLoadsIt(string scene, string next, int levelUnlock)
    {
        Play.Scene(scene);
        Play.Frames(1);
        // The object is in the world and active, so its script gets Awake as soon as it is built;
        // the next frame completes the end of the world.
        new GameObject("World End", typeof(AdvertisementFinalThings));
        Play.Frames(1);
        Assert.Equal(next, SceneManager.GetActiveScene().name);
        Assert.Equal(levelUnlock, PlayerPrefs.GetInt("LevelUnlock"));
        Assert.Equal(levelUnlock, Play.Get<SaveProgress>("Save Progress").levelUnlock);
    }

    [Fact]
    public void SignInShowsTheUserLoadsTheCloudSaveAndSavesToItAfterwards()
    {
        // Sign-in reads its cloud save folder and account from environment variables; the file
        // "Progress" holds 40.
        string saves = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(saves, "Progress"), "40");
        Environment.SetEnvironmentVariable("GPGS_SAVES", saves);
        Environment.SetEnvironmentVariable("GPGS_ACCOUNT", "Player One");
        // loadedData is static and survives between tests, so it is reset before the load.
        AndroidSaveDataWriter.loadedData = false;
        Play.Scene("Main Menu");
        Play.Frames(1);
        Assert.Equal("Log in", Play.Get<Text>("Sign In Google Play Text").text);
        var button = Play.Get<GooglePlayLogInButton>("Sign In Google Play");
        button.LogInGoogleGames();
        Assert.True(button.GPGSloadingScreen.activeSelf);
        // After three frames the sign-in has finished, with both loading screens hidden.
        Play.Frames(3);
        Assert.False(button.GPGSloadingScreen.activeSelf);
        Assert.False(GooglePlayLogInButton.GPGScloudLoadingScreen.activeSelf);
        Assert.Equal(Color.green, Play.Get<Image>("Sign In Google Play Logo").color);
        Assert.Equal("Player One", Play.Get<Text>("Sign In Google Play Text").text);
        Assert.Equal(40, Play.Get<SaveProgress>("Save Progress").levelUnlock);
        Assert.Equal(40, PlayerPrefs.GetInt("LevelUnlock"));
        Assert.NotNull(GameObject.Find("Achievement Check(Clone)"));

        Play.Get<SaveProgress>("Save Progress").levelUnlock = 50;
        // SaveProgress writes the new levelUnlock as text into the same "Progress" file.
        AndroidSaveDataWriter.SaveProgress();
        Assert.Equal("50", File.ReadAllText(Path.Combine(saves, "Progress")));
    }

    [Fact]
    public void SignInWithoutAnAccountFails()
    {
        // With no account set, the sign-in fails.
        Environment.SetEnvironmentVariable("GPGS_ACCOUNT", null);
        Play.Scene("Main Menu");
        Play.Frames(1);
        var button = Play.Get<GooglePlayLogInButton>("Sign In Google Play");
        button.LogInGoogleGames();
        Play.Frames(1);
        Assert.False(button.GPGSloadingScreen.activeSelf);
        Assert.Equal(Color.red, Play.Get<Image>("Sign In Google Play Logo").color);
        Assert.Equal("Login failed", Play.Get<Text>("Sign In Google Play Text").text);
    }

    [Fact]
    public void ANewNewsVersionIsStoredAndItsNewsShownUntilDismissed()
    {
        // Version 3 is newer than the stored default of 0, so it is stored and its news is shown.
        server.version = "3";
        server.news = "{\"title\":\"Update\",\"text\":\"New levels\",\"link\":\"https://news.game.example/more\",\"linkText\":\"More\"}";
        Play.Scene("Main Menu");
        Play.Frames(3);
        Assert.Equal(3, PlayerPrefs.GetInt("NewsVersion"));
        Assert.Equal("Update", Play.Get<Text>("Title").text);
        Assert.Equal("New levels", Play.Get<Text>("Text").text);
        Assert.Equal("More", Play.Get<Text>("Link").text);
        Assert.Same(GameObject.Find("News Notification Done Button"), Engine.Selected);
        // Play.Log captures what OpenWebLink writes to the console.
        Assert.Contains("OpenURL: https://news.game.example/more", Play.Log(Play.Get<ClickableWebLink>("Link").OpenWebLink));
        Play.Get<NewsNotification>("News Notification").DestroyNewsNotification();
        Assert.Null(GameObject.Find("News"));
    }

    /// <summary>
    /// Rows: version "0" matches the stored 0, so nothing happens. A missing version is answered
    /// with 404 and logs "Error: 404". Version "5" with a body that is not JSON stores 5 and shows
    /// the panel, but leaves its title empty.
    /// </summary>
    [Theory]
    [InlineData("0", "{}", 0, false, "")]
    [InlineData(null, "{}", 0, false, "Error: 404")]
    [InlineData("5", "not json", 5, true, "Couldn't update news")]
    public void UnchangedFailedOrBadNewsShowsNothing(string version, string news, int storedVersion, bool panelShown, string logged)
    {
        server.version = version;
        server.news = news;
        Play.Scene("Main Menu");
        string log = Play.Log(() => Play.Frames(3));
        Assert.Equal(storedVersion, PlayerPrefs.GetInt("NewsVersion"));
        Assert.Equal(panelShown, GameObject.Find("News") != null);
        // The title is null whether the object is missing or its text was never set.
        Assert.Null(GameObject.Find("Title")?.GetComponent<Text>().text);
        Assert.Contains(logged, log);
    }
}
