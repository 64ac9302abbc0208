using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new play session: the game's statics as a fresh run has them, a prefs file of its
// own, the default frame rate and platform, a new scene, and the console captured.
public abstract class Session
{
    protected readonly StringWriter log = new StringWriter();
    protected Scene scene;

    protected Session()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        NewRun();
        System.Console.SetOut(log);
    }

    protected void NewRun()
    {
        foreach (System.Type type in typeof(SampleAdManager).Assembly.GetTypes())
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly && !f.IsLiteral && !type.ContainsGenericParameters)
                    f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
        Application.targetFrameRate = -1;
        Application.platform = RuntimePlatform.LinuxPlayer;
        scene = new Scene();
    }

    protected static T Add<T>(string name = "object") where T : Component, new() => new GameObject(name).AddComponent<T>();
}
