using System;
using System.Reflection;
using System.Reflection.Emit;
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
            if (t.TypeInitializer == null) continue;
            // Reflection won't run a static constructor twice; a call from emitted code does.
            var cctor = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
            var il = cctor.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)cctor.CreateDelegate(typeof(Action)))();
        }
    }

    public virtual void Dispose()
    {
        Assert.Empty(Host.errors);
    }
}
