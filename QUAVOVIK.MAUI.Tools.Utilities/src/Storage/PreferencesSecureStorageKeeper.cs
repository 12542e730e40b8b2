/*
 * Keeps objects on the phone as JSON under a key: in SecureStorage (encrypted, for data such as the
 * user's account) or in Preferences, as the caller chooses. The methods are synchronous for their
 * callers; SecureStorage's asynchronous calls are waited for on a pool thread.
 */
using Newtonsoft.Json;

namespace QUAVOVIK.MAUI.Tools.Utilities.Storage;

public static class PreferencesSecureStorageKeeper
{
    /// <summary>
    /// Stores data as JSON under key; returns false when it could not be stored.
    /// </summary>
    public static bool StoreDataAsJson<T>(string key, T data, bool useSecureStorage)
    {
        try
        {
            var json = JsonConvert.SerializeObject(data);
            if (useSecureStorage)
            {
                Task.Run(() => SecureStorage.Default.SetAsync(key, json)).GetAwaiter().GetResult();
            }
            else
            {
                Preferences.Default.Set(key, json);
            }

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Reads back what StoreDataAsJson stored under key with the same choice of storage, or default when nothing is stored.
    /// </summary>
    public static T GetDataFromJson<T>(string key, bool useSecureStorage)
    {
        var json = useSecureStorage
            ? Task.Run(() => SecureStorage.Default.GetAsync(key)).GetAwaiter().GetResult()
            : Preferences.Default.Get(key, (string)null);

        return string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json);
    }

    /// <summary>
    /// Removes what is stored under key from both storages; returns false when it could not be removed.
    /// </summary>
    public static bool RemoveData(string key)
    {
        try
        {
            SecureStorage.Default.Remove(key);
            Preferences.Default.Remove(key);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
