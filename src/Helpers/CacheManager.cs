/*
 * Keeps per-user cached values in MAUI Preferences as JSON, prefixing every key with the signed-in
 * user's id so users on one device keep separate entries. A key holds one of two shapes: a single
 * serialized value (SetValue<T>, GetValue<T>), or a JSON dictionary whose field values are
 * themselves JSON strings (the key-and-field methods). The two shapes should not share a key. Each
 * field write reads, changes and rewrites the whole dictionary.
 */
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using OfficerReports.Models.Authentication;
using OfficerReports.ViewModels;

namespace OfficerReports.Helpers;

public static class CacheManager
{
    /// <summary>
    /// With nobody signed in the prefix is empty, so a key "Drafts" is stored as "_Drafts".
    /// </summary>
    private static string UserSignInId => MenuViewModel.LoggedInUser?.UserId.ToString() ?? string.Empty;

    public static void SetValue(string key, string field, object value)
    {
        var k = KeyInternal(key);

        var json = Preferences.Get(k, string.Empty);
        // A missing key reads as an empty string, which deserializes to null, so the code starts
        // from an empty dictionary.
        var keyValuePairs = JsonConvert.DeserializeObject<IDictionary<string, string>>(json) ?? new Dictionary<string, string>();

        // The value is serialized before it goes into the dictionary, so 5 is kept as "5" and the
        // string x as "\"x\"" inside the outer JSON.
        keyValuePairs[field] = JsonConvert.SerializeObject(value);

        Preferences.Set(k, JsonConvert.SerializeObject(keyValuePairs));
    }

    public static void SetValue<T>(string key, T value)
    {
        var k = KeyInternal(key);

        Preferences.Set(k, JsonConvert.SerializeObject(value));
    }

    public static T? GetValue<T>(string key)
    {
        var k = KeyInternal(key);

        var dataString = Preferences.Get(k, null);

        try
        {
            return !string.IsNullOrEmpty(dataString) ? JsonConvert.DeserializeObject<T>(dataString) : default;
        }
        catch (JsonReaderException e)
        {
            // Unreadable JSON is removed, so later reads return default instead of failing again.
            ClearData(key);
            return default;
        }
    }

    public static string GetValue(string key, string field)
    {
        var k = KeyInternal(key);

        var json = Preferences.Get(k, string.Empty);
        var keyValuePairs = JsonConvert.DeserializeObject<IDictionary<string, string>>(json) ?? new Dictionary<string, string>();

        // Returns the field's raw JSON rather than the object, and callers must deserialize it. A
        // missing field gives an empty string.
        return keyValuePairs.TryGetValue(field, out var fieldValue) ? fieldValue : string.Empty;
    }

    public static void DeleteValue(string key, string field)
    {
        var k = KeyInternal(key);

        var json = Preferences.Get(k, string.Empty);
        var keyValuePairs = JsonConvert.DeserializeObject<IDictionary<string, string>>(json) ?? new Dictionary<string, string>();
        keyValuePairs.Remove(field);

        Preferences.Set(k, JsonConvert.SerializeObject(keyValuePairs));
    }

    public static IDictionary<string, string> GetData(string key)
    {
        var k = KeyInternal(key);

        var json = Preferences.Get(k, string.Empty);
        return JsonConvert.DeserializeObject<IDictionary<string, string>>(json) ?? new Dictionary<string, string>();
    }

    public static void ClearData(string key)
    {
        var k = KeyInternal(key);

        Preferences.Remove(k);
    }

    private static string KeyInternal(string key)
    {
        return $"{UserSignInId}_{key}";
    }
}
