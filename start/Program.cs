// The start: does the engine's part on the stand-in. Builds the scene named on the command line
// (default "Main Menu"; --steam for the Steam build), then reads one command a line (README).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// This must be set before Load, because Scenes.Build reads it while building the first scene.
Scenes.steam = args.Contains("--steam");
Engine.SceneBuilder = Scenes.Build;
// The first argument other than --steam names the scene, so "W4L1 --steam" loads W4L1 with the
// Steam object, and no arguments load Main Menu.
Engine.Load(args.FirstOrDefault(a => a != "--steam") ?? "Main Menu");
string line;
// The loop ends when input ends; the Engine.Quit after the loop then still runs OnApplicationQuit
// and saves PlayerPrefs.
while ((line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so a blank line gives no words; FirstOrDefault then yields null
    // and falls to the null case.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // The words after the command are rejoined with single spaces, so object and type names that
    // contain spaces still match.
    string rest = string.Join(" ", words.Skip(1));
    switch (words.FirstOrDefault())
    {
        case "frame":
            // A leading number is a repeat count and the remaining words are held names, so "frame
            // 3 Space" runs three frames holding Space, while "frame Space" runs one frame; a
            // count of zero runs none.
            bool counted = int.TryParse(words.ElementAtOrDefault(1), out int count);
            for (int i = 0; i < (counted ? count : 1); i++)
                Engine.Frame(words.Skip(counted ? 2 : 1).ToArray());
            break;
        case "call":
            Call(words[1], words.ElementAtOrDefault(2));
            // One frame follows the call, so posted service callbacks and the Start of any new
            // objects run.
            Engine.Frame();
            break;
        case "add":
            // The full type name is looked up in the assembly that holds UniversalControls; with
            // the throw flag set, an unknown name throws instead of returning null.
            new GameObject(rest).AddComponent(typeof(UniversalControls).Assembly.GetType(rest, true));
            break;
        case "land":
            Scenes.Land();
            break;
        case "overlay":
            // Any word other than "on" closes the overlay.
            Steamworks.SteamOverlay.Set(rest == "on");
            break;
        case "show":
            Show(rest);
            break;
        case "quit":
            Engine.Quit();
            // Returning here skips the Quit after the loop, so Quit runs only once.
            return;
        case null:
            break;
        default:
            Console.WriteLine("Commands: frame [N] [held...], call Method [arg], add Type, land, overlay on|off, show [Name], quit");
            break;
    }
}
Engine.Quit();

// Calls the public method on the scene's component that has it, as a UI button's click would.
static void Call(string method, string arg)
{
    // The first active component, in scene order, whose type has a public method of that name is
    // the one called.
    var script = Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
        .FirstOrDefault(s => s.GetType().GetMethod(method) != null);
    if (script == null)
    {
        Console.WriteLine("No component has " + method);
        return;
    }
    var info = script.GetType().GetMethod(method);
    // With no argument, each parameter takes its default value; otherwise the single argument is
    // converted to every parameter's type using the invariant culture.
    var values = info.GetParameters().Select(p => arg == null ? p.DefaultValue : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture));
    try
    {
        info.Invoke(script, values.ToArray());
    }
    catch (TargetInvocationException exception)
    {
        // An exception thrown by the called method is logged through its inner exception, and the
        // command loop carries on.
        Debug.LogError(exception.InnerException);
    }
}

// Prints an object's state, or with no name the engine's: scene, time, volume, cursor, selection, PlayerPrefs.
static void Show(string name)
{
    // A plain "show" with no name arrives here as an empty string.
    if (name == "")
    {
        Console.WriteLine($"scene={UnityEngine.SceneManagement.SceneManager.GetActiveScene().name} timeScale={Time.timeScale} volume={AudioListener.volume} cursor={Cursor.visible} selected={Engine.Selected}");
        Console.WriteLine("PlayerPrefs: " + string.Join(", ", Engine.Prefs.Select(p => p.Key + "=" + p.Value)));
        return;
    }
    // When several objects share a name, only the first one is printed.
    var gameObject = Engine.Objects.FirstOrDefault(g => g.name == name);
    if (gameObject == null)
    {
        Console.WriteLine(name + " is not in the scene");
        return;
    }
    Console.WriteLine($"{name}: active={gameObject.activeInHierarchy} position={gameObject.transform.position}");
    foreach (var component in gameObject.GetComponents<Component>())
    {
        // Static public fields are listed too, so PlayerLiquidControl.defaultColor appears on
        // every blob.
        var fields = component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Select(f => f.Name + "=" + Format(f.GetValue(component)));
        Console.WriteLine($"  {component.GetType().Name}: {string.Join(", ", fields)}");
    }
}

// Strings are excluded because they are also enumerable; other collections print as bracketed item
// lists, and null prints as "null".
static string Format(object value) => value is IEnumerable items && !(value is string)
    ? "[" + string.Join(", ", items.Cast<object>()) + "]"
    : value?.ToString() ?? "null";
