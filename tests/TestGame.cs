// Test helpers: every test runs the game from a fresh engine, with its own saved-state folder.
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestGame : IDisposable
{
    protected TestGame()
    {
        Environment.SetEnvironmentVariable("FARM_DATA_DIR", Path.Combine(Path.GetTempPath(), "farmtest-" + Guid.NewGuid().ToString("N")));
        Player.Reset();
        ResetStatics();
        Vuforia.CameraDevice.Instance.Deinit();
        Logged = new List<string>();
        Player.Log = line => Logged.Add(line);
    }

    protected List<string> Logged;

    // Before any test first reads ServerTool (whose URLs are kept from then on): the licence stand-in, served in this process.
    [ModuleInitializer]
    internal static void ServeLicence() => Environment.SetEnvironmentVariable("FARM_SERVER_URL", LicenceServer.Start(0));

    // A new process: the game's static state as it was before the first test.
    static List<(FieldInfo field, object value)> statics;

    static void ResetStatics()
    {
        if (statics == null)
        {
            var types = typeof(FarmInfo).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
            types.AddRange(types.Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>)).Select(t => t.BaseType).ToList());
            types.ForEach(t => RuntimeHelpers.RunClassConstructor(t.TypeHandle));
            statics = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToList();
        }
        foreach (var (field, value) in statics) field.SetValue(null, Copy(value));
    }

    // Collections are copied, so that what a test adds is gone for the next.
    static object Copy(object value)
    {
        if (value is IDictionary d) { var c = (IDictionary)Activator.CreateInstance(value.GetType()); foreach (DictionaryEntry e in d) c.Add(e.Key, e.Value); return c; }
        if (value is IList l && !value.GetType().IsArray) { var c = (IList)Activator.CreateInstance(value.GetType()); foreach (var e in l) c.Add(e); return c; }
        return value;
    }

    // A save time, seconds ago, as FarmStoreInfo writes it.
    protected static string Saved(int seconds) => DateTime.Now.AddSeconds(-seconds).ToString("yyyy.MM.dd.HH.mm.ss");

    // The game as a person starts it, run until the main menu shows.
    protected void StartGame()
    {
        GameStart.Boot();
        Player.Run(3);
    }

    // Activated as a test may: by test code, as the saved state of an activated phone.
    protected static void Activate()
    {
        FarmStoreInfo.SetActive();
    }

    // Main menu -> farm overview.
    protected void EnterOverview()
    {
        StartGame();
        Do("click EnterFarm", "wait 8");
    }

    protected void Do(params string[] lines)
    {
        foreach (var line in lines) GameStart.Command(line);
    }

    protected static GameObject Active(string name)
    {
        return Player.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public virtual void Dispose()
    {
        Player.Reset();
        try { Directory.Delete(Application.persistentDataPath, true); } catch (IOException) { }
    }
}
