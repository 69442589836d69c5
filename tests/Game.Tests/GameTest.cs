/*
 * Base for every test class. Each test gets a temporary folder of its own for saved data, the
 * statics of the game's and engine's assemblies put back to their start-up values, and a reset
 * Engine that RunFrames then steps. ResetStatics takes its snapshot of every static field on first
 * use, and on each later call writes deep copies of it back, so objects a test changes don't carry
 * into the next. Since all tests share these statics, the assembly attribute turns off parallel
 * runs.
 */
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
    /// <summary>
    /// A new Guid per instance gives each test its own folder.
    /// </summary>
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        // The variable is set before Restart, so the engine reset happens with this test's folder
        // in place.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Restart();
    }

    /// <summary>As a new run of the program: start-up statics and a fresh engine, over the same saves.</summary>
    protected static void Restart()
    {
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
            // Adds each class's closed generic base type, since a class deriving from Base<Foo>
            // keeps those statics on Base<Foo>, which GetTypes doesn't list; Distinct drops the
            // repeats when several classes share one.
            foreach (Type type in new[] { typeof(Device).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes())
                .SelectMany(t => t.BaseType != null && t.BaseType.IsConstructedGenericType ? new[] { t, t.BaseType } : new[] { t }).Distinct())
            {
                // An open generic definition has no static storage of its own to read.
                if (type.IsGenericTypeDefinition)
                {
                    continue;
                }
                // Runs the type initializer first, so the snapshot holds initialized values rather
                // than defaults.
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
            // Writable fields get a fresh copy. Readonly fields can't be reassigned, so their
            // contents are restored in place, and readonly fields of any other kind are left as
            // they are.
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
                // A readonly list or dictionary is emptied and refilled from the snapshot.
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

    /// <summary>
    /// MemberwiseClone is protected, so it is reached through reflection to shallow-copy any
    /// object.
    /// </summary>
    static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    // A copy deep enough that what a test changes inside a static's object never reaches the next test.
    static object Copy(object value, int depth = 0)
    {
        // Null, anything past depth 4, strings, delegates, Types, Unity objects, primitives and
        // enums are returned as they are. The depth cap also ends reference cycles.
        if (value == null || depth > 4 || value is string || value is Delegate || value is Type || value is UnityEngine.Object
            || value.GetType().IsPrimitive || value.GetType().IsEnum)
        {
            return value;
        }
        if (value is Array array)
        {
            // The array is cloned and each element is then copied one level deeper.
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++)
            {
                copy.SetValue(Copy(array.GetValue(i), depth + 1), i);
            }
            return copy;
        }
        if (value.GetType().IsGenericType && value.GetType().Namespace == "System.Collections.Generic")
        {
            // Generic collections are rebuilt through their copy constructor: the collection is
            // new, but its elements are shared.
            return Activator.CreateInstance(value.GetType(), value);
        }
        if (value.GetType().Namespace?.StartsWith("System") == true)
        {
            return value;
        }
        // Shallow-clones the object, then walks up its base classes, because DeclaredOnly lists
        // only each class's own fields, and replaces every instance field with a deeper copy.
        object clone = memberwiseClone.Invoke(value, null);
        for (Type t = value.GetType(); t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                f.SetValue(clone, Copy(f.GetValue(value), depth + 1));
            }
        }
        return clone;
    }

    protected static void RunFrames(int count, float deltaTime = 1f / 30f)
    {
        // At the default 1/30 s, 30 frames make one second of game time.
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(deltaTime);
        }
    }
}
