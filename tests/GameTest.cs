using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the game through the player host, on a temporary saved-data file.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly Host host = new Host();
    protected readonly string prefsFile = Path.GetTempFileName();

    protected GameTest() { File.Delete(prefsFile); }

    public void Dispose() { File.Delete(prefsFile); }

    bool started;

    protected void Start(string scene, int width = 1280, int height = 720)
    {
        started = true;
        host.Start(scene, prefsFile, width, height);
    }

    /// <summary>Saves and starts the scene again, as a new launch would.</summary>
    protected void Relaunch(string scene)
    {
        PlayerPrefs.Save();
        Start(scene);
    }

    protected string Text(string name) { return host.Text(name); }
    protected GameObject Obj(string name) { return Host.FindAny(name); }
    protected bool Printed(string text) { return host.Lines.Any(l => l.Contains(text)); }

    /// <summary>The main menu past its start message (1000 cash given).</summary>
    protected void StartMenu()
    {
        Start("MainMenu");
        host.Tap("btnOkStartMessage");
        host.Wait(1.2f);
    }

    /// <summary>Saved data written before a launch, as an earlier session would have left it.</summary>
    protected void Saved(params (string key, object value)[] values)
    {
        if (started) PlayerPrefs.Save();
        PlayerPrefs.Load(prefsFile);
        foreach (var (key, value) in values)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else if (value is float f) PlayerPrefs.SetFloat(key, f);
            else PlayerPrefs.SetString(key, (string)value);
        }
        PlayerPrefs.Save();
    }

    /// <summary>The truck chosen in truck selection as a player would, and Go: the run's first frame.</summary>
    protected void Go(int truck, params (string key, object value)[] saved)
    {
        Saved(saved.Concat(new (string, object)[] { ("gameLevel", truck / 3 + 1), ("playertruck_" + truck + "locked", "no"), ("StartMessageTruck", 1) }).ToArray());
        Start("TruckSelection");
        for (int i = 0; i < truck % 3; i++) host.Tap("btnNext");
        host.Tap("btnGo");
        host.Wait(0.12f);
        Assert.Equal("GamePlay", host.Scene);
    }

    /// <summary>A run past its intro.</summary>
    protected void Run(int truck, params (string key, object value)[] saved)
    {
        Go(truck, saved);
        host.Wait(4.3f);
    }

    /// <summary>An enemy shot of that name striking the truck.</summary>
    protected void Hit(string shot)
    {
        var go = new GameObject(shot);
        go.AddComponent<BoxCollider>();
        host.Physics("OnCollisionEnter", shot);
        UnityEngine.Object.Destroy(go);
    }

    protected Vector3 Position(string name) { return Obj(name).transform.position; }

    protected int Pref(string key) { return PlayerPrefs.GetInt(key); }

    protected void NoErrors() { Assert.DoesNotContain(host.Lines, l => l.StartsWith("Error")); }
}
