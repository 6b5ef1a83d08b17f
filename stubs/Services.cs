// Plain stand-ins for the outside services and language runtimes that the scripts call; none of
// them is the real service. GPGS_ACCOUNT names the signed-in Google Play Games account (none set:
// sign-in fails) and GPGS_SAVES the folder that keeps each saved game as a file.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Ad service: every advert finishes at once.</summary>
    public static class Advertisement
    {
        public static string gameId;

        public static bool isSupported => true;

        public static bool isShowing => false;

        public static void Initialize(string gameId, bool testMode) => Advertisement.gameId = gameId;

        public static void Show(string placementId, ShowOptions options) => options.resultCallback(ShowResult.Finished);
    }
}

namespace GooglePlayGames
{
    /// <summary>Sign-in and saved games; callbacks come on the main thread at the next frame.</summary>
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; internal set; } = new PlayGamesPlatform();

        public LocalUser localUser { get; } = new LocalUser();

        public void Authenticate(Action<bool> callback)
        {
            string account = Environment.GetEnvironmentVariable("GPGS_ACCOUNT");
            Engine.Post(() =>
            {
                localUser.authenticated = !string.IsNullOrEmpty(account);
                localUser.userName = account;
                callback(localUser.authenticated);
            });
        }

        private static string SavedGamePath(string name) => Path.Combine(Environment.GetEnvironmentVariable("GPGS_SAVES") ?? "saved-games", name);

        /// <summary>Hands the saved game's data to the callback, or null when there is none yet.</summary>
        public void ReadSavedGame(string name, Action<string> callback)
        {
            string path = SavedGamePath(name);
            Engine.Post(() => callback(File.Exists(path) ? File.ReadAllText(path) : null));
        }

        public void WriteSavedGame(string name, string data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(SavedGamePath(name))));
            File.WriteAllText(SavedGamePath(name), data);
        }
    }
}

namespace Steamworks
{
    /// <summary>The overlay's opened and closed notification; the host opens and closes it.</summary>
    public static class SteamOverlay
    {
        public static event Action<bool> Changed;

        public static void Set(bool open) => Changed?.Invoke(open);
    }
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static float parseFloat(int value) => value;
    }
}

namespace Boo.Lang
{
    /// <summary>Lets `using Boo.Lang;` resolve; the scripts use nothing from it.</summary>
    internal static class Placeholder { }
}
