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
    List<Vector3> lanes;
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
        lanes = scene.spawn.spawnLoc;
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    protected string Log
    {
        get { return output.ToString(); }
    }

    protected string Screen
    {
        get { return scene.Screen(); }
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(scene.Do(command));
    }

    protected float CarX
    {
        get { return scene.gm.car.position.x; }
    }

    /// <summary>The closest active object with the tag that has not reached the car yet.</summary>
    protected Transform Ahead(string tag)
    {
        Transform closest = null;
        foreach (GameObject go in GameObject.all)
            if (go.activeInHierarchy && go.CompareTag(tag) && go.transform.position.z < -29
                && (closest == null || go.transform.position.z > closest.position.z)) closest = go.transform;
        return closest;
    }

    /// <summary>The x of the object, or the car's own where there is none.</summary>
    protected float X(Transform target)
    {
        return target == null ? CarX : target.position.x;
    }

    /// <summary>One frame, steering toward x as the player does.</summary>
    protected void Toward(float x)
    {
        float dx = x - CarX;
        Do(Math.Abs(dx) < 0.2f ? "wait 1" : (dx > 0 == gamemanager.SwipControl ? "left 1" : "right 1"));
    }

    /// <summary>Frames, steering toward the x that aim gives (else holding no key), until done; fails
    /// after 1000.</summary>
    protected void Until(Func<bool> done, Func<float> aim = null)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 1000, "not reached: " + Screen);
            Toward(aim == null ? CarX : aim());
        }
    }

    /// <summary>Enemy cars then spawn behind the car and leave at once.</summary>
    protected void NoTraffic()
    {
        scene.spawn.spawnLoc = new List<Vector3> { new Vector3(0, 0, 50) };
    }

    /// <summary>Drives to the slices until count are taken: a slice adds at least 100 in its frame.</summary>
    protected void TakeSlices(int count)
    {
        for (; count > 0; count--)
        {
            int score = scene.gm.score;
            Until(() =>
            {
                bool taken = scene.gm.score - score >= 100;
                score = scene.gm.score;
                return taken;
            }, () => X(Ahead("pizza")));
        }
    }

    protected void MissSlice()
    {
        Until(() => scene.car.UIslicemissed.activeSelf, () => 4);
    }

    protected void Crash()
    {
        scene.spawn.spawnLoc = lanes;
        Until(() => gamemanager.gameOver, () => X(Ahead("enemycar")));
    }
}
