// Stand-in for MetroLog's LoggerFactory (package MetroLog, not served here): hands out named loggers, keeps the
// latest entries in memory for a logs page and appends every entry to a daily file under the temp folder.
using System.Collections.Concurrent;

namespace MetroLog;

public static class LoggerFactory
{
    public const int MaxKeptEntries = 2000;

    private static readonly ConcurrentDictionary<string, ILogger> Loggers = new();
    private static readonly Queue<LogEventInfo> Entries = new();
    private static readonly object Gate = new();

    public static string LogFolder { get; } = Path.Combine(Path.GetTempPath(), "MetroLogs");

    public static ILogger GetLogger(string name) => Loggers.GetOrAdd(name ?? string.Empty, n => new Logger(n));

    /// <summary>The kept entries, oldest first.</summary>
    public static IReadOnlyList<LogEventInfo> GetEntries()
    {
        lock (Gate)
            return Entries.ToArray();
    }

    internal static void Write(LogEventInfo entry)
    {
        lock (Gate)
        {
            Entries.Enqueue(entry);
            while (Entries.Count > MaxKeptEntries)
                Entries.Dequeue();

            try
            {
                Directory.CreateDirectory(LogFolder);
                File.AppendAllText(Path.Combine(LogFolder, $"Log - {entry.TimeStamp:yyyyMMdd}.log"), entry + Environment.NewLine);
            }
            catch (IOException)
            {
                // Logging never stops the app: the entry stays in memory.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
