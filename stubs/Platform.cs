// Stand-in for Unity's platform services (not Unity itself): Application, Debug, Input,
// PlayerPrefs, JsonUtility, WWW, Social and SceneManager, with only the members the scripts call.
// Settings: PLAYERPREFS_FILE (where PlayerPrefs are saved) and WWW_HOSTS (host=base address pairs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android, WebGLPlayer }

    public static class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static bool isMobilePlatform => platform == RuntimePlatform.Android;

        public static bool isEditor => false;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum KeyCode { None, A, D, E, F, P, Q, R, S, W, Space, Tab, Escape, LeftArrow, RightArrow, UpArrow, DownArrow }

    /// <summary>Keys and named buttons share one set of held names; the host sets them each frame.</summary>
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> last = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string[] joysticks = new string[0];

        public static bool anyKey => held.Count > 0;

        public static bool GetKey(KeyCode key) => GetButton(key.ToString());

        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());

        public static bool GetKeyUp(KeyCode key) => GetButtonUp(key.ToString());

        public static bool GetButton(string buttonName) => held.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !last.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => last.Contains(buttonName) && !held.Contains(buttonName);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

        public static string[] GetJoystickNames() => joysticks;
    }

    /// <summary>Whole numbers by key, saved as key=value lines to PLAYERPREFS_FILE (playerprefs.txt by default).</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        private static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        internal static Dictionary<string, int> Values => values ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save() => File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class JsonUtility
    {
        /// <summary>Public fields from the JSON keys of the same name; absent keys stay default.</summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// A real HTTP GET. WWW_HOSTS maps a host that the code names to a base address, as
    /// "news.game.example=http://127.0.0.1:8080"; pairs are separated by ';'.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task download;

        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            var uri = new Uri(url);
            foreach (var pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=', 2);
                if (parts[0] == uri.Host)
                    url = parts[1].TrimEnd('/') + uri.PathAndQuery;
            }
            download = Get(url);
        }

        private async Task Get(string url)
        {
            try
            {
                using var response = await client.GetAsync(url);
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception exception) { error = exception.Message; }
        }

        /// <summary>Waits for the download to end; the frame loop resumes a coroutine yielding this after it.</summary>
        internal bool Wait()
        {
            download.Wait();
            return true;
        }

        public void Dispose() { }
    }

    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser => GooglePlayGames.PlayGamesPlatform.Instance.localUser;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; internal set; }
        public string userName { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Destroys the current scene's objects and has the host build the named scene.</summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Selectable : Behaviour
    {
        public void Select() => Engine.Selected = gameObject;
    }

    public class Button : Selectable { }
}
