using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine stand-in (no objects, empty PlayerPrefs, time 0) with the
/// game's static state as at start-up, and fails if a script threw while it ran.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        foreach (var t in typeof(SceneScript).Assembly.GetTypes())
        {
            if (t.IsGenericTypeDefinition) continue;
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
            t.TypeInitializer?.Invoke(null, null);
        }
    }

    public virtual void Dispose()
    {
        Assert.Empty(Host.errors);
    }
}
