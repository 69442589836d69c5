// Stand-in for the iCloud key-value store plug-in (Prime31): the cloud store is the file iCloud/cloud.json
// under persistentDataPath, and iCloud/device.json is what this device last synchronized. Init synchronizes:
// keys that another device changed in the cloud file come through changedKeysEvent (a JSON object of their
// new values, null when removed). UseICloudPrompt answers with iCloudStandIn.AllowICloud. Events come on a
// later frame, as the plug-in's messages do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

public static class iCloudEvents
{
    public static event Action<string> changedKeysEvent;
    public static event Action<bool> useICloudResponse;

    internal static void RaiseChangedKeys(string json)
    {
        changedKeysEvent?.Invoke(json);
    }

    internal static void RaiseUseICloudResponse(bool useICloud)
    {
        useICloudResponse?.Invoke(useICloud);
    }
}

/// <summary>The stand-in's setting and files. ICLOUD_ALLOWED=0 makes the prompt answer no.</summary>
static class iCloudStandIn
{
    internal static readonly bool AllowICloud = Environment.GetEnvironmentVariable("ICLOUD_ALLOWED") != "0";

    internal static string CloudPath
    {
        get { return Path.Combine(Application.persistentDataPath, "iCloud", "cloud.json"); }
    }

    internal static string DevicePath
    {
        get { return Path.Combine(Application.persistentDataPath, "iCloud", "device.json"); }
    }
}

public static class iCloudBinding
{
    static JsonObject Read(string path)
    {
        return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
    }

    static void Write(string path, JsonObject store)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, store.ToJsonString());
    }

    static void Change(Action<JsonObject> edit)
    {
        foreach (string path in new[] { iCloudStandIn.CloudPath, iCloudStandIn.DevicePath })
        {
            JsonObject store = Read(path);
            edit(store);
            Write(path, store);
        }
    }

    public static void Init()
    {
        JsonObject cloud = Read(iCloudStandIn.CloudPath);
        JsonObject seen = Read(iCloudStandIn.DevicePath);
        var changed = new JsonObject();
        foreach (string key in cloud.Select(p => p.Key).Union(seen.Select(p => p.Key)).ToList())
        {
            if (!JsonNode.DeepEquals(cloud[key], seen[key]))
            {
                changed[key] = cloud[key]?.DeepClone();
            }
        }
        Write(iCloudStandIn.DevicePath, cloud);
        if (changed.Count > 0)
        {
            Engine.Later(() => iCloudEvents.RaiseChangedKeys(changed.ToJsonString()));
        }
    }

    public static void UseICloudPrompt()
    {
        bool answer = iCloudStandIn.AllowICloud;
        Engine.Later(() => iCloudEvents.RaiseUseICloudResponse(answer));
    }

    public static void SetInt(string key, int value)
    {
        Change(store => store[key] = value);
    }

    public static void SetFloat(string key, float value)
    {
        Change(store => store[key] = value);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return Read(iCloudStandIn.CloudPath)[key] is JsonValue v && v.TryGetValue(out int i) ? i : defaultValue;
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return Read(iCloudStandIn.CloudPath)[key] is JsonValue v && v.TryGetValue(out float f) ? f : defaultValue;
    }

    public static bool HasKey(string key)
    {
        return Read(iCloudStandIn.CloudPath).ContainsKey(key);
    }

    public static void DeleteKey(string key)
    {
        Change(store => store.Remove(key));
    }

    public static void DeleteAll()
    {
        Change(store => store.Clear());
    }
}

namespace Prime31
{
    public static class DateTimeExtensions
    {
        /// <summary>Seconds since 1970-01-01 UTC.</summary>
        public static long toEpochTime(this DateTime self)
        {
            return new DateTimeOffset(self.ToUniversalTime()).ToUnixTimeSeconds();
        }
    }
}
