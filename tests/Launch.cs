// Each test starts the game as a player does: a fresh program (every static put back as at start),
// its own saved values, the scene that host/ builds, and what the program prints kept to read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Launch : IDisposable
{
    protected string prefs = Path.GetTempFileName();
    protected StringWriter output = new StringWriter();
    protected Scene scene;
    static Dictionary<FieldInfo, object> initial;

    protected Launch()
    {
        Start();
    }

    /// <summary>Starts the program again, as a player does, keeping the saved values: every static field
    /// of the game goes back to its value at the first start (an empty collection to a new one).</summary>
    protected void Start()
    {
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(Scene).Assembly.GetTypes())
                if (!type.ContainsGenericParameters)
                {
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!field.IsLiteral && !field.IsInitOnly) initial[field] = field.GetValue(null);
                }
        }
        foreach (KeyValuePair<FieldInfo, object> field in initial)
        {
            bool emptyCollection = field.Value is IEnumerable items && !(field.Value is string) && !items.GetEnumerator().MoveNext();
            field.Key.SetValue(null, emptyCollection ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
        }
        ZPlayerPrefs.file = prefs;
        Console.SetOut(output);
        scene = new Scene();
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    protected string Screen
    {
        get { return scene.Screen(); }
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(scene.Do(command));
    }
}
