using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads scenes through the start program's scene code and runs their frames.</summary>
static class Play
{
    /// <summary>A fresh start with its own PlayerPrefs file, then the scene loaded (no frame run yet).</summary>
    public static void Scene(string scene, bool steam = false)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs"));
        Engine.Reset();
        Scenes.steam = steam;
        Engine.SceneBuilder = Scenes.Build;
        Engine.Load(scene);
    }

    public static void Frames(int count, params string[] held)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame(held);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static T[] Blobs<T>() => Enumerable.Range(0, 9).Select(i => Get<T>("Liquid " + i)).ToArray();

    /// <summary>What the action writes to the console, Debug output included.</summary>
    public static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}

/// <summary>Serves the news files on the loopback address, reached through the WWW_HOSTS setting; null answers 404.</summary>
sealed class NewsServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    public string version;
    public string news;

    public NewsServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add(address + "/");
        listener.Start();
        Environment.SetEnvironmentVariable("WWW_HOSTS", "news.game.example=" + address);
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                string body = context.Request.Url.AbsolutePath.EndsWith("/newsVersion.txt") ? version : news;
                if (body == null)
                    context.Response.StatusCode = 404;
                else
                    await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
                context.Response.Close();
            }
        });
    }

    public void Dispose() => listener.Close();
}
