// Stand-in for MetroLog's LogEventInfo (package MetroLog, not served here): one kept log entry.
namespace MetroLog;

public sealed record LogEventInfo(DateTime TimeStamp, LogLevel Level, string Logger, string Message, Exception Exception)
{
    public override string ToString()
    {
        var text = $"{TimeStamp:yyyy-MM-dd HH:mm:ss.fff} | {Level.ToString().ToUpperInvariant()} | {Logger} | {Message}";
        return Exception is null ? text : $"{text} --> {Exception}";
    }
}
