/*
 * Key/value pair for a Sentry tag. Callers apply it only when IsValid finds both parts non-blank,
 * so ("screen", " ") is skipped.
 */
namespace QUAVOVIK.MAUI.Logging.Sentry
{
    public class SentryTag
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public SentryTag(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }
        
        public bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(this.Key) && !string.IsNullOrWhiteSpace(this.Value);
        }
    }
}
