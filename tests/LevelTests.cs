/*
 * Drives the UniversalControls object of a built level through held keys, axis entries and direct
 * handler calls. Each test starts a fresh world and save file, runs one frame so the scene's start
 * code has run, and then asserts on the nine blobs, the companion, the camera, the UI and the
 * static UniversalControls fields. Those static fields outlive a scene, so every test reloads
 * before it reads them. Tests run one at a time because all of them share one static engine world.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The level jobs of UniversalControls, played through keys and handlers on a built level scene.</summary>
public class LevelTests
{
    /// <summary>
    /// Play.Scene runs no frame, so this single frame is what lets the start code read bindings and
    /// trim the scene before anything is checked.
    /// </summary>
    private static UniversalControls Start(string scene, bool steam = false)
    {
        Play.Scene(scene, steam);
        Play.Frames(1);
        return Play.Get<UniversalControls>("Universal Controls");
    }

    [Fact]
    public void LevelStartReadsTheBindingsHidesThePauseScreenAndRemovesWhatTheDesktopDoesNotUse()
    {
        var controls = Start("W1L1");
        Assert.Equal(KeyCode.A, controls.leftKeyboardKeyCode);
        Assert.Equal(KeyCode.P, controls.pauseKeyboardKeyCodeSecondary);
        Assert.Equal("Jump", controls.jumpButtonController);
        // The pause screen starts hidden by a zero scale rather than by deactivation; pausing sets
        // the scale back to one.
        Assert.Equal(Vector3.zero, Play.Get<RectTransform>("Pause Screen").localScale);
        // GameObject.Find also skips inactive objects, so null here holds whether the object was
        // destroyed or only deactivated.
        Assert.Null(GameObject.Find("Controls"));
        Assert.Null(GameObject.Find("Level Pack 1 Primary Button Mobile"));
        // The static liquid8PLC must be the very component on the blob named "Liquid 8".
        Assert.Same(Play.Get<PlayerLiquidControl>("Liquid 8"), UniversalControls.liquid8PLC);
        Assert.True(controls.catIsPlayer);
        Assert.False(UniversalControls.steamAllowed);
    }

    [Fact]
    public void MoveKeysAndTheMoveAxisPushAllNineBlobsAndReleaseStopsThem()
    {
        Start("W1L1");
        // Each entry in the held list is a key, or an axis in the form name=value, held for every
        // frame of the call.
        Play.Frames(5, "A");
        Assert.All(Play.Blobs<PlayerLiquidControl>(), blob => Assert.True(blob.goLeft));
        Assert.All(Play.Blobs<Rigidbody2D>(), body => Assert.True(body.velocity.x < 0));
        // One frame with nothing held must clear goLeft and bring the x velocity to exactly 0, not
        // merely reduce it.
        Play.Frames(1);
        Assert.All(Play.Blobs<PlayerLiquidControl>(), blob => Assert.False(blob.goLeft));
        Assert.All(Play.Blobs<Rigidbody2D>(), body => Assert.Equal(0, body.velocity.x));
        Play.Frames(5, "Move=1");
        Assert.All(Play.Blobs<Rigidbody2D>(), body => Assert.True(body.velocity.x > 0));
        // Setting the axis back to 0 has to stop the blobs just as releasing a key does.
        Play.Frames(1, "Move=0");
        Assert.All(Play.Blobs<PlayerLiquidControl>(), blob => Assert.False(blob.goRight));
        Assert.All(Play.Blobs<Rigidbody2D>(), body => Assert.Equal(0, body.velocity.x));
    }

    [Fact]
    public void LiquidKeyLerpsAllNineBlobsIntoLiquidAndBack()
    {
        Start("W1L1");
        // Fifteen frames are enough for the lerp to finish. The exact colour match relies on
        // Mathf.Lerp clamping t: a step that passes t = 1.2 becomes t = 1, so a*0 + b*1 gives the
        // target colour exactly.
        Play.Frames(15, "S");
        var blobs = Play.Blobs<PlayerLiquidControl>();
        Assert.All(blobs, blob => Assert.True(blob.isLiquid));
        Assert.All(blobs, blob => Assert.Equal(blob.liquidColor, blob.GetComponent<SpriteRenderer>().color));
        // In liquid form, child 0 of each blob is shrunk to zero scale.
        Assert.All(blobs, blob => Assert.Equal(Vector3.zero, blob.transform.GetChild(0).localScale));
        // Fifteen idle frames must undo all three changes: the form, the colour and the child
        // scale.
        Play.Frames(15);
        Assert.All(blobs, blob => Assert.False(blob.isLiquid));
        Assert.All(blobs, blob => Assert.Equal(PlayerLiquidControl.defaultColor, blob.GetComponent<SpriteRenderer>().color));
        Assert.All(blobs, blob => Assert.Equal(Vector3.one, blob.transform.GetChild(0).localScale));
    }

    [Fact]
    public void SteamKeyTurnsAllNineBlobsToSteamWhereTheSceneAllowsIt()
    {
        // W2L2 is a scene that allows steam (see the theory rows below).
        Start("W2L2");
        Play.Frames(15, "E");
        Assert.All(Play.Blobs<PlayerLiquidControl>(), blob => Assert.True(blob.isSteam));
        Assert.All(Play.Blobs<PlayerLiquidControl>(), blob => Assert.Equal(blob.steamColor, blob.GetComponent<SpriteRenderer>().color));
        // Steam ends on the first frame that E is no longer held.
        Play.Frames(1);
        Assert.All(Play.Blobs<PlayerLiquidControl>(), blob => Assert.False(blob.isSteam));
    }

    [Fact]
    public void FormsExcludeEachOtherAndSteamIsRefusedWhilePaused()
    {
        var controls = Start("W2L2");
        // These handlers are called without running frames. While steam is held, the liquid press
        // is refused.
        controls.SteamButton();
        controls.LiquidButton();
        Assert.False(UniversalControls.liquid0PLC.isLiquid);
        // Steam is released first, so the next liquid press succeeds, and steam is then refused
        // while liquid is held.
        controls.SteamButtonUp();
        controls.LiquidButton();
        controls.SteamButton();
        Assert.False(UniversalControls.liquid0PLC.isSteam);
        controls.LiquidButtonUp();
        // The paused field is set directly, with no pause screen shown; steam is still refused.
        controls.paused = true;
        controls.SteamButton();
        Assert.False(UniversalControls.liquid0PLC.isSteam);
    }

    [Fact]
    public void JumpNeedsABlobOnTheGround()
    {
        Start("W1L1");
        Play.Frames(2);
        // No ground contact has been given yet, so Space leaves every vertical velocity at exactly
        // 0.
        Play.Frames(1, "Space");
        Assert.All(Play.Blobs<Rigidbody2D>(), body => Assert.Equal(0, body.velocity.y));
        // An idle frame separates the two Space presses.
        Play.Frames(1);
        // After Scenes.Land, the same press lifts every blob and sets climbing.
        Scenes.Land();
        Play.Frames(1, "Space");
        Assert.All(Play.Blobs<Rigidbody2D>(), body => Assert.True(body.velocity.y > 0));
        Assert.All(Play.Blobs<PlayerJump>(), jump => Assert.True(jump.climbing));
    }

    [Fact]
    public void TheStartClearsTheJumpFlagOfEveryBlob()
    {
        var controls = Start("W1L1");
        Scenes.Land();
        Play.Frames(2);
        // takeJumpCommand holds one flag per blob, and all of them must be false after the start
        // frames.
        Assert.All(controls.takeJumpCommand, Assert.False);
        // JumpButton called on its own, with no frame run after it, still leaves the vertical
        // velocity at 0.
        controls.JumpButton();
        Assert.All(Play.Blobs<Rigidbody2D>(), body => Assert.Equal(0, body.velocity.y));
    }

    [Fact]
    public void SummonMakesOnePlayerBombAtLiquid0()
    {
        Start("W6L2");
        // Two separate presses of R with an idle frame between them must still leave exactly one
        // bomb.
        Play.Frames(1, "R");
        Play.Frames(1);
        Play.Frames(1, "R");
        // The bomb is found through its "(Clone)" name, which comes from Instantiate; it must sit
        // exactly on Liquid 0.
        var bomb = Assert.Single(Engine.Objects, g => g.name == "Player Bomb(Clone)");
        Assert.Equal(GameObject.Find("Liquid 0").transform.position, bomb.transform.position);
    }

    [Fact]
    public void SwitchHandsControlAndTheCameraToTheCompanionAndBack()
    {
        Start("W4L2");
        var camera = Play.Get<FollowPlayer>("Main Camera");
        // Q hands the camera to the companion and disables the jump button's image and text.
        Play.Frames(1, "Q");
        Assert.Same(GameObject.Find("Companion").transform, camera.player);
        Assert.False(Play.Get<Image>("Jump Button").enabled);
        Assert.False(Play.Get<Text>("Jump Button Text").enabled);
        Play.Frames(3, "D");
        Assert.True(Play.Get<Rigidbody2D>("Companion").velocity.x > 0);
        // After three frames of D, the camera's x must equal the companion's x exactly.
        Assert.Equal(GameObject.Find("Companion").transform.position.x, camera.transform.position.x);
        Play.Frames(1);
        // An idle frame and a second Q press return the camera to Liquid 0 and block the
        // companion's movement. The summon button stays disabled on this scene.
        Play.Frames(1, "Q");
        Assert.Same(GameObject.Find("Liquid 0").transform, camera.player);
        Assert.False(Play.Get<Companion>("Companion").movementAllowed);
        Assert.True(Play.Get<Image>("Jump Button").enabled);
        Assert.False(Play.Get<Image>("Summon Button").enabled);
    }

    /// <summary>
    /// Each row gives a scene and whether it allows steam, switching and summoning. For example,
    /// W8L1 allows switching and summoning but not steam. Both the three static flags and the
    /// enabled state of the images named "&lt;ability&gt; Button" must match the row.
    /// </summary>
    [Theory]
    [InlineData("W1L1", false, false, false)]
    [InlineData("W2L2", true, false, false)]
    [InlineData("W5L1", true, true, false)]
    [InlineData("W6L2", true, true, true)]
    [InlineData("W8L1", false, true, true)]
    [InlineData("W9L1", false, false, true)]
    public void TheSceneDecidesWhichAbilitiesAndButtonsThereAre(string scene, bool steam, bool switching, bool summon)
    {
        Start(scene);
        Assert.Equal(new[] { steam, switching, summon }, new[] { UniversalControls.steamAllowed, UniversalControls.switchAllowed, UniversalControls.summonAllowed });
        Assert.Equal(new[] { steam, switching, summon }, new[] { "Steam", "Switch", "Summon" }.Select(b => Play.Get<Image>(b + " Button").enabled));
    }

    [Fact]
    public void W4L1AllowsSwitchOnlyOnceTheSteamRingHasLostItsCollider()
    {
        var controls = Start("W4L1");
        Assert.False(UniversalControls.switchAllowed);
        // On W4L1 the "Companion Time" text starts fully transparent.
        Assert.Equal(0, Play.Get<Text>("Companion Time").color.a);
        // The stub destroys at once, so AbilitiesCheck, called right after and with no frame
        // between, already sees the Steam Ring without its collider.
        Object.Destroy(Play.Get<BoxCollider2D>("Steam Ring"));
        controls.AbilitiesCheck();
        Assert.True(UniversalControls.switchAllowed);
    }

    [Fact]
    public void LevelPack1MovesTheRealCompanionAndItsPrimaryActionBoostsJumpsOrHoldsZeta()
    {
        // In Level Pack 1 the player is the real companion, not the cat.
        var controls = Start("LP1L1");
        var body = Play.Get<Rigidbody2D>("Real Companion");
        Assert.False(controls.catIsPlayer);
        // Holding D gives an x velocity of exactly 3.
        Play.Frames(3, "D");
        Assert.Equal(3f, body.velocity.x);
        // Adding Space for two frames doubles the velocity to 6.
        Play.Frames(2, "D", "Space");
        Assert.Equal(6f, body.velocity.x);
        // After forty more frames of D alone, the boost has worn off and the velocity is back to
        // 3.
        Play.Frames(40, "D");
        Assert.Equal(3f, body.velocity.x);
        // Two idle frames stop the companion completely.
        Play.Frames(2);
        Assert.Equal(0f, body.velocity.x);

        // Each Start reloads with a new save file. On LP1L11 the primary action jumps.
        Start("LP1L11");
        Play.Frames(1, "Space");
        Assert.True(Play.Get<Rigidbody2D>("Real Companion").velocity.y > 0);

        // On LP1L21 the primary action sets zeta to 1 while Space is held, and it drops back to 0
        // on the next idle frame.
        Start("LP1L21");
        Play.Frames(1, "Space");
        Assert.Equal(1, Play.Get<RealCompanion>("Real Companion").zeta);
        Play.Frames(1);
        Assert.Equal(0, Play.Get<RealCompanion>("Real Companion").zeta);
    }

    [Fact]
    public void PauseStopsTimeAndMusicAndResumeRestoresThemWithTheSavedVolume()
    {
        var controls = Start("W1L1");
        var music = Play.Get<AudioSource>("Music(Clone)");
        // A volume setting of 75 must come back as an AudioListener volume of 75 / 100 = 0.75 on
        // resume.
        PlayerPrefs.SetInt("MainVolumeSetting", 75);
        // With a joystick present, pausing must select the Resume Button.
        Engine.Joysticks = new[] { "Controller" };
        Play.Frames(1, "Escape");
        Assert.True(controls.paused);
        Assert.Same(GameObject.Find("Resume Button"), Engine.Selected);
        Assert.False(controls.controlAllowed);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.False(music.isPlaying);
        Assert.Equal(Vector3.one, Play.Get<RectTransform>("Pause Screen").localScale);
        Assert.True(Cursor.visible);
        // Resuming takes the handler call plus one frame before the unpaused state is checked.
        controls.CanvasResumeButton();
        Play.Frames(1);
        Assert.False(controls.paused);
        Assert.True(controls.controlAllowed);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.75f, AudioListener.volume);
        Assert.True(music.isPlaying);
        Assert.False(Cursor.visible);
        // After resuming, the selection moves to the Canvas.
        Assert.Same(GameObject.Find("Canvas"), Engine.Selected);
    }

    [Fact]
    public void TheSteamOverlayPausesTheSteamBuildAndDelayedAudioStartResumesWithoutMusic()
    {
        // The steam flag makes Scenes build the Steam version of the level.
        var controls = Start("W1L1", steam: true);
        // An open overlay pauses the game within one frame.
        SteamOverlay.Set(true);
        Play.Frames(1);
        Assert.True(controls.paused);
        SteamOverlay.Set(false);
        // DelayedAudioStart unpauses and gives back control, but it leaves the music stopped.
        controls.DelayedAudioStart();
        Play.Frames(1);
        Assert.False(controls.paused);
        Assert.True(controls.controlAllowed);
        Assert.False(Play.Get<AudioSource>("Music(Clone)").isPlaying);
    }

    [Fact]
    public void ResumeLeavesControlOffWhenItWasOffAtThePause()
    {
        var controls = Start("W1L1");
        // Control that is off before the pause stays off after resume, instead of being forced on.
        controls.controlAllowed = false;
        controls.PauseButton();
        controls.CanvasResumeButton();
        Play.Frames(1);
        Assert.False(controls.controlAllowed);
    }

    [Fact]
    public void MuteButtonFlipsMuteSettingSoResumingKeepsTheVolumeOff()
    {
        var controls = Start("W1L1");
        // The volume setting of 75 is stored, but because mute is on, resuming must still give a
        // volume of 0.
        PlayerPrefs.SetInt("MainVolumeSetting", 75);
        controls.MuteButton();
        Assert.Equal(1, PlayerPrefs.GetInt("MuteSetting"));
        // The mute button's sprite switches to sOff, and back to sOn on the second press.
        Assert.Same(controls.sOff, Play.Get<Image>("Mute Button").sprite);
        controls.PauseButton();
        controls.CanvasResumeButton();
        Assert.Equal(0, AudioListener.volume);
        controls.MuteButton();
        Assert.Equal(0, PlayerPrefs.GetInt("MuteSetting"));
        Assert.Same(controls.sOn, Play.Get<Image>("Mute Button").sprite);
    }

    [Fact]
    public void RestartReloadsTheLevelUnpausedFromItsBeginning()
    {
        var controls = Start("W3L5");
        // A saved checkpoint must be cleared so that the restarted level begins from its start.
        PlayerPrefs.SetInt("CheckPointGet", 1);
        controls.PauseButton();
        controls.RestartButton();
        Play.Frames(1);
        // The old controls object tests false because it was destroyed with the old scene.
        Assert.False(controls);
        Assert.Equal("W3L5", SceneManager.GetActiveScene().name);
        // The object found by name here is the new scene's controls object, and it starts
        // unpaused.
        Assert.False(Play.Get<UniversalControls>("Universal Controls").paused);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("CheckPointGet"));
    }

    [Fact]
    public void ExitSetsTheTitleMusicAndLoadsTheMainMenu()
    {
        var controls = Start("W1L1");
        var music = Play.Get<AudioSource>("Music(Clone)");
        var titleScreen = Play.Get<MusicControl>("Music(Clone)").titleScreen;
        var trophies = Play.Get<TrophieManager>("TrophieManager");
        // ExitButton switches the active scene to the main menu at once, with no frame run.
        controls.ExitButton();
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.Same(titleScreen, music.clip);
        // Exiting leaves the volume at 0, sets the music clip to the title screen track and clears
        // noEnemiesKilled.
        Assert.Equal(0, AudioListener.volume);
        Assert.False(trophies.noEnemiesKilled);
    }

    [Fact]
    public void QuitClearsTheSavedCheckpoint()
    {
        Start("W1L1");
        PlayerPrefs.SetInt("CheckPointGet", 1);
        // Quit and then Reset; Play.Scene's save file setting is still in place, so the value is
        // read back from the same file.
        Engine.Quit();
        Engine.Reset();
        Assert.Equal(0, PlayerPrefs.GetInt("CheckPointGet"));
        // HasKey tells a stored 0 apart from a missing key, for which GetInt would also give 0.
        Assert.True(PlayerPrefs.HasKey("CheckPointGet"));
    }
}
