using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, a fresh PlayerPrefs folder and the game's and stand-ins'
/// static state as at start-up.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        ResetStatics();
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dataPath, true);
    }

    static Dictionary<FieldInfo, object> initialStatics;

    // The statics as the type initializers left them, taken once; each test gets copies of them back.
    static void ResetStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in new[] { typeof(Device).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes())
                .SelectMany(t => t.BaseType != null && t.BaseType.IsConstructedGenericType ? new[] { t, t.BaseType } : new[] { t }).Distinct())
            {
                if (type.IsGenericTypeDefinition)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral)
                    {
                        initialStatics[f] = Copy(f.GetValue(null));
                    }
                }
            }
        }
        foreach (var pair in initialStatics)
        {
            if (!pair.Key.IsInitOnly)
            {
                pair.Key.SetValue(null, Copy(pair.Value));
            }
            else if (pair.Key.GetValue(null) is Array array)
            {
                Array.Copy((Array)pair.Value, array, array.Length);
            }
            else if (pair.Key.GetValue(null) is IList list)
            {
                list.Clear();
                foreach (object item in (IList)pair.Value)
                {
                    list.Add(item);
                }
            }
            else if (pair.Key.GetValue(null) is IDictionary dictionary)
            {
                dictionary.Clear();
                foreach (DictionaryEntry entry in (IDictionary)pair.Value)
                {
                    dictionary.Add(entry.Key, entry.Value);
                }
            }
        }
    }

    static object Copy(object value)
    {
        if (value is Array array)
        {
            return array.Clone();
        }
        if (value != null && value.GetType().IsGenericType && value.GetType().Namespace == "System.Collections.Generic")
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }

    protected static void RunFrames(int count, float deltaTime = 1f / 30f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(deltaTime);
        }
    }
}
