// Builds the scenes as the engine would load them: the objects that the scripts look up by name,
// with the components they get from them and their serialized fields set. Sprites and clips are
// blank placeholders.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The Steam build: every scene holds "This is not Steam".</summary>
    public static bool steam;

    /// <summary>
    /// Any name other than Main Menu builds a level, so an unknown scene name still gets the full
    /// level layout.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Main Menu")
            MainMenu();
        else
            Level(scene);
        if (steam)
            new GameObject("This is not Steam", typeof(SteamScriptConverter));
    }

    /// <summary>Reports the blobs touching the ground, as the engine's collision message.</summary>
    public static void Land()
    {
        for (int i = 0; i < 9; i++)
            GameObject.Find("Liquid " + i).SendMessage("OnCollisionEnter2D", new Collision2D());
    }

    /// <summary>
    /// Creates the named object with its components and parents it, so that GetChild on the parent
    /// and lookups by name find it.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name, components);
        child.transform.parent = parent.transform;
        return child;
    }

    private static void Level(string scene)
    {
        // The sound-on and sound-off sprites are blank and differ only by name.
        var controls = new GameObject("Universal Controls").AddComponent<UniversalControls>();
        controls.sOn = new Sprite { name = "Sound On" };
        controls.sOff = new Sprite { name = "Sound Off" };
        // The bomb prefab is kept out of the scene's object list, so only the clones made by
        // Summon appear in the scene.
        var playerBomb = Engine.Prefab("Player Bomb");
        for (int i = 0; i < 9; i++)
        {
            // Each blob gets the components that PlayerLiquidControl and PlayerJump look up, and
            // its name ends in the index PlayerJump parses, so "Liquid 3" uses takeJumpCommand
            // slot 3.
            var blob = new GameObject("Liquid " + i, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PlayerLiquidControl), typeof(PlayerJump));
            // The blobs sit half a unit apart on x, from 0 to 4.
            blob.transform.position = new Vector3(i * 0.5f, 0, 0);
            // Face is each blob's first child, which LerpColors scales.
            Child(blob, "Face");
            // Only Liquid 0 can summon bombs, and it is also the blob the camera follows.
            if (i == 0)
                blob.AddComponent<PlayerBombSummon>().playerBomb = playerBomb;
        }
        new GameObject("Companion", typeof(Rigidbody2D), typeof(Companion));
        // Only scenes whose names begin with LP1L get a Real Companion.
        if (scene.StartsWith("LP1L"))
            new GameObject("Real Companion", typeof(Rigidbody2D), typeof(RealCompanion));
        // Each button gets an Image and a Button, plus a child with a Text, so "Jump Button" holds
        // "Jump Button Text".
        foreach (var button in new[] { "Left", "Right", "Jump", "Liquid", "Steam", "Switch", "Summon" })
            Child(new GameObject(button + " Button", typeof(Image), typeof(Button)), button + " Button Text", typeof(Text));
        // These four are named objects with no components.
        foreach (var name in new[] { "Controls", "Companion Controls", "Pause Button", "Health" })
            new GameObject(name);
        new GameObject("TrophieManager", typeof(TrophieManager));
        new GameObject("Companion Time", typeof(Text));
        new GameObject("Pause Screen", typeof(RectTransform));
        new GameObject("Resume Button", typeof(Button));
        new GameObject("Canvas", typeof(RectTransform), typeof(Selectable));
        Child(new GameObject("Level Pack 1 Primary Panel", typeof(RectTransform)), "Level Pack 1 Primary Button Mobile", typeof(RectTransform), typeof(Button));
        new GameObject("Player Controls Manager", typeof(PlayerControlsManager));
        // The camera is built after the blobs, so the Find call can return Liquid 0.
        new GameObject("Main Camera").AddComponent<FollowPlayer>().player = GameObject.Find("Liquid 0").transform;
        // The music object carries a name with the (Clone) suffix, has the level music already
        // playing, and holds the title clip in MusicControl.
        var music = new GameObject("Music(Clone)", typeof(AudioSource), typeof(MusicControl));
        music.GetComponent<AudioSource>().clip = new AudioClip { name = "Level Music" };
        music.GetComponent<AudioSource>().Play();
        music.GetComponent<MusicControl>().titleScreen = new AudioClip { name = "Title Screen" };
        new GameObject("Mute Button", typeof(Image));
        // AndroidSaveDataWriter finds this object by name to read and write levelUnlock.
        new GameObject("Save Progress", typeof(SaveProgress));
        // Only W4L1 has the Steam Ring collider.
        if (scene == "W4L1")
            new GameObject("Steam Ring", typeof(BoxCollider2D));
    }

    private static void MainMenu()
    {
        new GameObject("Save Progress", typeof(SaveProgress));
        var news = new GameObject("News");
        Child(news, "Title", typeof(Text));
        Child(news, "Text", typeof(Text));
        // The Link child carries ClickableWebLink alongside its Text.
        Child(news, "Link", typeof(Text), typeof(ClickableWebLink));
        Child(news, "News Notification Done Button", typeof(Button));
        var newsNotification = new GameObject("News Notification").AddComponent<NewsNotification>();
        // NewsNotification's private newsParent field is set to the News object through
        // reflection.
        typeof(NewsNotification).GetField("newsParent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(newsNotification, news);
        new GameObject("Start Button", typeof(Button));
        var signIn = new GameObject("Sign In Google Play");
        Child(signIn, "Sign In Google Play Logo", typeof(Image));
        Child(signIn, "Sign In Google Play Text", typeof(Text));
        new GameObject("GPGS Loading Screen");
        new GameObject("GPGS Cloud Loading Screen");
        // GooglePlayLogInButton is added last, after its logo, text and both loading screens
        // exist, and its achievementCheck is a prefab kept out of the scene.
        signIn.AddComponent<GooglePlayLogInButton>().achievementCheck = Engine.Prefab("Achievement Check");
        new GameObject("Advertisemental Activation", typeof(AdvertisementalActivation));
    }
}
