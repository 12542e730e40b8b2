// Stand-in for Swan.Lite's dictionary extensions (package Swan.Lite, not served here): ForEach over key/value pairs.
namespace Swan;

public static class DictionaryExtensions
{
    public static void ForEach<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Action<TKey, TValue> itemAction)
    {
        foreach (var pair in dictionary)
            itemAction(pair.Key, pair.Value);
    }
}
